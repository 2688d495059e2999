using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// Tenant-scoped logistics company. Code is set only in the constructor or by this assembly.
/// </summary>
public class LogisticsCompanies : Entity<Guid>, ISoftDelete, IMultiTenant
{
    public Guid? TenantId { get; set; }

    /// <summary> 
    /// 名称 
    /// </summary>
    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Name { get; private set; }

    /// <summary>
    /// 标识
    /// </summary>
    [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Code { get; internal set; } = default!;

    /// <summary> 
    /// ICO 
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? ICO { get; private set; }

    /// <summary> 
    /// logo 
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Logo { get; private set; }

    /// <summary> 
    /// 简介 
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Synopsis { get; private set; }

    /// <summary> 
    /// 排序 
    /// </summary>
    public int Sort { get; private set; }

    /// <summary> 
    /// 状态 
    /// </summary>
    public Status Status { get; private set; }

    /// <summary>
    /// 是否删除
    /// </summary>
    public bool IsDeleted { get; set; } = false;

    protected LogisticsCompanies()
    {

    }

    /// <summary> 
    /// 构造函数 
    /// </summary>
    /// <param name="id">主键</param>
    /// <param name="name">名称</param>
    /// <param name="code">编码</param>
    /// <param name="iCO">ICO</param>
    /// <param name="logo">Logo</param>
    /// <param name="synopsis">简介</param>
    /// <param name="sort">排序</param>
    /// <param name="status">状态</param>
    public LogisticsCompanies(Guid id, string name, [NotNull] string code, string? iCO, string? logo, string? synopsis, int sort, Status status)
        : base(id)
    {
        Name = name;
        Code = code;
        ICO = iCO;
        Logo = logo;
        Synopsis = synopsis;
        Sort = sort;
        Status = status;
    }

    /// <summary> 
    /// 设置名称 
    /// </summary>
    /// <param name="name">名称</param>
    /// <returns></returns>
    public LogisticsCompanies SetName([MaxLength(200)] string name)
    {
        // Name may be null after construction, but this setter rejects null or whitespace.
        Check.NotNullOrWhiteSpace(name, nameof(name));

        Name = name;
        return this;
    }

    /// <summary> 
    /// 设置ICO
    /// </summary>
    /// <param name="ico">图标</param>
    /// <returns></returns>
    public LogisticsCompanies SetICO([MaxLength(500)] string? ico)
    {
        ICO = ico;
        return this;
    }

    /// <summary> 
    /// 设置Logo 
    /// </summary>
    /// <param name="logo">Logo</param>
    /// <returns></returns>
    public LogisticsCompanies SetLogo([MaxLength(500)] string? logo)
    {
        Logo = logo;
        return this;
    }

    /// <summary> 
    /// 设置简介 
    /// </summary>
    /// <param name="synopsis">简介</param>
    /// <returns></returns>
    public LogisticsCompanies SetSynopsis([MaxLength(500)] string? synopsis)
    {
        Synopsis = synopsis;
        return this;
    }

    /// <summary> 
    /// 设置排序 
    /// </summary>
    /// <param name="sort">排序</param>
    /// <returns></returns>
    public LogisticsCompanies SetSort(int sort)
    {
        Sort = sort;
        return this;
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="status">状态</param>
    /// <returns></returns>
    public LogisticsCompanies SetStatus(Status status)
    {
        // The status enum is checked here, but the constructor assigns it unchecked.
        var s = System.Enum.IsDefined(typeof(Status), status);
        if (!s)
        {
            throw new ParameterValueErrorException(nameof(status));
        }

        Status = status;
        return this;
    }
}
