/*
 * Models an advert that belongs to one advert space: its text, link target, display window, image,
 * status, order and visibility. The constructor stores its arguments as given. The Set methods
 * return the same instance so calls can chain, and SetTitle, SetStatus, SetTargetType and SetDate
 * check their input and throw before changing anything. ApplicationId and ApplicationClientId have
 * internal setters and are filled from the owning space by AdvertsManager, which builds each
 * advert by calling the constructor and then every Set method in turn.
 */
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using System;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Domain.Shared.Localization;
using QuaviNia.XTime.Site.Exceptions;

using QuaviNia.XTime.Site.Enum;

namespace QuaviNia.XTime.Site.Advert;

/// <summary>
/// 广告
/// </summary>
public class Adverts : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    /// <summary>
    /// Tenant of the advert; through IMultiTenant the ABP data filter limits queries to the current
    /// tenant.
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Not passed to the constructor; AdvertsManager.SetAdvertSpaceID copies it from the owning
    /// advert space.
    /// </summary>
    public Guid ApplicationId { get; internal set; }

    /// <summary>
    /// Also copied from the owning space, so an advert created through AdvertsManager sits under
    /// the same client as its space.
    /// </summary>
    public Guid ApplicationClientId { get; internal set; }

    /// <summary>
    ///广告位ID
    /// </summary>
    public Guid AdvertSpaceID { get; set; }

    /// <summary>
    /// 广告位编码
    /// </summary>
    [MaxLength(50, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    public string AdvertSpaceCode { get; set; }

    /// <summary>
    /// 广告标题
    /// </summary>
    [MaxLength(200, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    public string Title { get; set; }

    /// <summary>
    /// 副标题
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    public string SubTitle { get; set; }

    /// <summary>
    /// The public setter stores any value; only SetTargetType rejects values that are not named
    /// members of TargetType.
    /// </summary>
    public TargetType TargetType { get; set; }

    /// <summary>
    /// 链接目标URL
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    public string TargetUrl { get; set; }

    /// <summary>
    /// 链接目标内容小程序ID
    /// </summary>
    [MaxLength(200, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    public string TargetAppId { get; set; }

    /// <summary>
    /// 内容
    /// </summary>
    public string Content { get; set; }


    /// <summary>
    /// 背景色
    /// </summary>
    [MaxLength(50, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    public string BackgroundColor { get; set; }

    /// <summary>
    /// 有效期开始时间
    /// </summary>
    public DateTime StartDate { get; set; }

    /// <summary>
    /// 有效期结束时间
    /// </summary>
    public DateTime EndDate { get; set; }

    /// <summary>
    /// 图片地址
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
    public string Image { get; set; }

    /// <summary>
    /// As with TargetType, the property setter checks nothing and SetStatus does the enum check.
    /// </summary>
    public AdvertStatus Status { get; set; }

    public int Sort { get; set; }

    /// <summary>
    /// Stored by the constructor and by SetIsPublic without any check.
    /// </summary>
    public bool IsPublic { get; set; }

    /// <summary>
    /// 构造方法
    /// </summary>
    protected Adverts()
    {
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="id"></param>
    /// <param name="advertSpaceID">广告位ID</param>
    /// <param name="advertSpaceCode">广告位编码</param>
    /// <param name="title">广告标题</param>
    /// <param name="subTitle">副标题</param>
    /// <param name="targetType">目标类型</param>
    /// <param name="targetUrl">链接目标URL</param>
    /// <param name="targetAppId">链接目标内容小程序ID</param>
    /// <param name="content">内容</param>
    /// <param name="backgroundColor">背景色</param>
    /// <param name="startDate">有效期开始时间</param>
    /// <param name="endDate">有效期结束时间</param>
    /// <param name="image">图片地址</param>
    /// <param name="status">状态</param>
    /// <param name="sort">排序</param>
    /// <param name="isPublic">是否公开</param>
    internal Adverts(
        Guid id,
        Guid advertSpaceID,
        string? advertSpaceCode,
        string? title,
        string? subTitle,
        TargetType targetType,
        string? targetUrl,
        string? targetAppId,
        string? content,
        string? backgroundColor,
        DateTime startDate,
        DateTime endDate,
        string? image,
        AdvertStatus status,
        int sort,
        bool isPublic
        )
        : base(id)
    {
        // Every argument is copied straight to its property with no validation, so null strings,
        // undefined enum values and a start after the end are all accepted here. Callers that need
        // the checks go through the Set methods afterwards.
        AdvertSpaceID = advertSpaceID;
        AdvertSpaceCode = advertSpaceCode;
        Title = title;
        SubTitle = subTitle;
        TargetType = targetType;
        TargetUrl = targetUrl;
        TargetAppId = targetAppId;
        Content = content;
        BackgroundColor = backgroundColor;
        StartDate = startDate;
        EndDate = endDate;
        Image = image;
        Status = status;
        Sort = sort;
        IsPublic = isPublic;
    }

    /// <summary>
    /// 设置广告标题
    /// </summary>
    /// <param name="title">广告标题</param>
    /// <returns>广告</returns>
    public Adverts SetTitle(
        [Required]
        [MaxLength(200, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
        string title)
    {
        // ABP's Check.NotNullOrWhiteSpace throws for null, empty or whitespace-only input, so
        // Title keeps its old value when the call fails.
        Check.NotNullOrWhiteSpace(title, nameof(title));
        Title = title;
        return this;
    }

    /// <summary>
    /// 设置副标题
    /// </summary>
    /// <param name="subTitle">副标题</param>
    /// <returns></returns>
    public Adverts SetSubTitle(
        [MaxLength(500, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
        string subTitle)
    {
        // The body runs no check, so null is stored as given.
        SubTitle = subTitle;
        return this;
    }

    /// <summary>
    /// 设置广告状态
    /// </summary>
    /// <param name="status">广告状态</param>
    /// <returns>广告</returns>
    public Adverts SetStatus(AdvertStatus status)
    {
        // Enum.IsDefined is false for a value cast from an integer that matches no named member,
        // and the method throws before Status changes.
        bool s = System.Enum.IsDefined(typeof(AdvertStatus), status);
        if (!s)
        {
            throw new ParameterValueErrorException("status");
        }
        Status = status;
        return this;
    }


    /// <summary>
    /// 设置广告目标类型
    /// </summary>
    /// <param name="targetType">目标类型</param>
    /// <returns></returns>
    public Adverts SetTargetType(TargetType targetType)
    {
        // Same check as SetStatus, applied to TargetType.
        bool s = System.Enum.IsDefined(typeof(TargetType), targetType);
        if (!s)
        {
            throw new ParameterValueErrorException("targetType");
        }
        TargetType = targetType;
        return this;
    }


    /// <summary>
    /// 设置链接目标URL
    /// </summary>
    /// <param name="targetUrl">链接目标URL</param>
    /// <returns></returns>
    public Adverts SetTargetUrl(
        [MaxLength(500, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
        string targetUrl)
    {
        // Stored as given. Nothing ties it to TargetType, so a URL and an app ID can both be set
        // whatever the target type.
        TargetUrl = targetUrl;
        return this;
    }


    /// <summary>
    /// 设置链接目标内容小程序ID
    /// </summary>
    /// <param name="targetAppId">链接目标内容小程序ID</param>
    /// <returns></returns>
    public Adverts SetTargetAppId(
        [MaxLength(200, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
        string targetAppId)
    {
        TargetAppId = targetAppId;
        return this;
    }


    /// <summary>
    /// 设置内容
    /// </summary>
    /// <param name="content">内容</param>
    /// <returns></returns>
    public Adverts SetContent(
        string content)
    {
        // Content has no length attribute, unlike the other string setters.
        Content = content;
        return this;
    }

    /// <summary>
    /// 设置背景色
    /// </summary>
    /// <param name="backgroundColor">背景色</param>
    /// <returns></returns>
    public Adverts SetBackgroundColor(
        [MaxLength(50, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
        string backgroundColor)
    {
        BackgroundColor = backgroundColor;
        return this;
    }


    /// <summary>
    /// 设置有效期
    /// </summary>
    /// <param name="startDate">有效期开始日期</param>
    /// <param name="endDate">有效期结束日期</param>
    /// <returns></returns>
    public Adverts SetDate(
        DateTime startDate,
        DateTime endDate)
    {
        // Only a start strictly after the end is refused; equal values pass and give a window of
        // zero length. On failure neither date changes, because both assignments come after the
        // check.
        if (startDate > endDate)
        {
            throw new ParameterValueErrorException("startDate,endDate");
        }
        StartDate = startDate;
        EndDate = endDate;
        return this;
    }


    /// <summary>
    /// 设置图片地址
    /// </summary>
    /// <param name="image">图片地址</param>
    /// <returns></returns>
    public Adverts SetImage(
        [MaxLength(500, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
        string image)
    {
        Image = image;
        return this;
    }


    /// <summary>
    /// 设置排序
    /// </summary>
    /// <param name="sort">排序</param>
    /// <returns></returns>
    public Adverts SetSort(
        [Range(int.MinValue, int.MaxValue, ErrorMessage = "{0}" + ErrorCode.StartRange)]
        int sort)
    {
        // The Range attribute spans int.MinValue to int.MaxValue, so every int value falls inside
        // it.
        Sort = sort;
        return this;
    }

    /// <summary>
    /// 设置是否公开
    /// </summary>
    /// <param name="isPublic">是否公开</param>
    /// <returns></returns>
    public Adverts SetIsPublic(bool isPublic)
    {
        IsPublic = isPublic;
        return this;
    }
}
