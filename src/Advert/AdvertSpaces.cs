using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Domain.Shared.Localization;
using QuaviNia.XTime.Site.Exceptions;
using AdvertSpaceType = QuaviNia.XTime.Site.Enum.AdvertSpaceType;

namespace QuaviNia.XTime.Site.Advert;

/// <summary>
/// 广告位
/// </summary>
public class AdvertSpaces : FullAuditedAggregateRoot<Guid>, IMultiTenant
{

    /// <summary>
    /// Advert space aggregate, tenant scoped; Code is unique per application client,
    /// case-insensitively, as checked in AdvertSpacesManager.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// 应用ID
    /// </summary>
    public Guid ApplicationId { get; internal set; }

    /// <summary>
    /// 客户端ID
    /// </summary>
    public Guid ApplicationClientId { get; internal set; }

    /// <summary>
    /// 广告位标题
    /// </summary>
    [MaxLength(200, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    public string Title { get; private set; }

    /// <summary>
    /// 广告位类型
    /// </summary>
    public AdvertSpaceType AdvertSpaceType { get; private set; }

    /// <summary>
    /// 广告位状态
    /// </summary>
    public Enum.AdvertStatus Status { get; private set; }


    /// <summary>
    /// 广告位编码
    /// </summary>
    [MaxLength(50, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    [MinLength(3, ErrorMessage = "{0}" + ErrorCode.LengthAdequacy)]
    public string Code { get; internal set; }

    /// <summary>
    /// 广告位高
    /// </summary>
    public int Height { get; private set; }

    /// <summary>
    /// 广告位宽
    /// </summary>
    public int Width { get; private set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; private set; }

    /// <summary>
    /// 构造方法
    /// </summary>

    protected AdvertSpaces() { }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="id"></param>
    /// <param name="title">广告位标题</param>
    /// <param name="advertSpaceType">广告位类型</param>
    /// <param name="status">状态</param>
    /// <param name="code">编码</param>
    /// <param name="height"></param>
    /// <param name="width"></param>
    /// <param name="sort">排序</param>
    internal AdvertSpaces(Guid id,
        Guid applicationId,
        Guid applicationClientId,
        string title,

        AdvertSpaceType advertSpaceType,
        Enum.AdvertStatus status,
        string code,
        int height,
        int width,
        int sort
        )
        : base(id)
    {
        // Code is assigned raw; AdvertSpacesManager passes an empty string here and sets the real
        // code after its uniqueness check.
        ApplicationClientId = applicationClientId;
        ApplicationId = applicationId;
        // Goes through SetTitle, so a blank title throws during construction.
        SetTitle(title);
        SetAdvertSpaceType(advertSpaceType);
        SetStatus(status);
        Code = code;
        SetHeight(height);
        SetWidth(width);
        SetSort(sort);
    }

    /// <summary>
    /// 设置广告位标题
    /// </summary>
    /// <param name="title">广告位标题</param>
    /// <returns>广告位</returns>
    public AdvertSpaces SetTitle(
        [Required]
        [MaxLength(200)]
        string? title)
    {
        Check.NotNullOrWhiteSpace(title, nameof(title));
        Title = title;
        return this;
    }

    /// <summary>
    /// 设置广告位状态
    /// </summary>
    /// <param name="status">广告位状态</param>
    /// <returns>广告位</returns>
    public AdvertSpaces SetStatus(Enum.AdvertStatus status)
    {
        // Rejects undefined numeric values of AdvertStatus.
        bool s = System.Enum.IsDefined(typeof(Enum.AdvertStatus), status);
        if (!s)
        {
            throw new ParameterValueErrorException("status");
        }
        Status = status;
        return this;
    }

    /// <summary>
    /// 设置广告位类型
    /// </summary>
    /// <param name="advertSpaceType">广告位类型</param>
    /// <returns></returns>
    public AdvertSpaces SetAdvertSpaceType(AdvertSpaceType advertSpaceType)
    {
        bool s = System.Enum.IsDefined(typeof(AdvertSpaceType), advertSpaceType);
        if (!s)
        {
            throw new ParameterValueErrorException("advertSpaceType");
        }
        AdvertSpaceType = advertSpaceType;
        return this;
    }

    /// <summary>
    /// 设置广告位排序
    /// </summary>
    /// <param name="sort">排序</param>
    /// <returns></returns>
    public AdvertSpaces SetSort(int sort)
    {
        Sort = sort;
        return this;
    }

    /// <summary>
    /// 设置广告位高
    /// </summary>
    /// <param name="height">广告位高</param>
    /// <returns></returns>
    public AdvertSpaces SetHeight(int height)
    {
        // Height and width are stored without range checks; zero and negative values are accepted.
        Height = height;
        return this;
    }

    /// <summary>
    /// 设置广告位宽
    /// </summary>
    /// <param name="width">广告位宽</param>
    /// <returns></returns>
    public AdvertSpaces SetWidth(int width)
    {
        Width = width;
        return this;
    }
}
