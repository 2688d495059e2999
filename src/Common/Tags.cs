/*
 * Defines a tenant-scoped, soft-deletable tag keyed by a Guid, with a name, code, TagType and sort
 * order. Code and Type have internal setters and the constructor is internal, so only code in this
 * assembly can create tags or change those two values, while Name and Sort stay publicly settable.
 */
using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using TagType = QuaviNia.XTime.Site.Enum.TagType;

namespace QuaviNia.XTime.Site.Common;

/// <summary> 
/// 标签
/// </summary>
public class Tags : Entity<Guid>, ISoftDelete, IMultiTenant
{
    /// <summary> 
    /// 站点Id
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary> 
    /// 标签名称
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// 标识
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Code { get; internal set; } = default!;

    /// <summary> 
    /// 标签类型
    /// </summary> 
    public TagType Type { get; internal set; }

    /// <summary> 
    /// 排序
    /// </summary>
    public int Sort { get; set; } = 0;

    /// <summary>
    /// 软删除
    /// </summary>
    public bool IsDeleted { get; set; } = false;

    protected Tags() { }

    /// <summary>
    /// Assigns the arguments without checks, so a null name replaces the empty-string default.
    /// </summary>
    internal Tags(Guid id, string name, [NotNull] string code, TagType type, int sort) : base(id)
    {
        Name = name;
        Code = code;
        Type = type;
        Sort = sort;
    }

    /// <summary>
    /// Chainable alternative to setting Sort directly, and any int is accepted.
    /// </summary>
    public Tags SetSort(int sort)
    {
        Sort = sort;
        return this;
    }
}
