/*
 * Defines a soft-deletable country record keyed by a Guid, with a required name, code and initial,
 * an optional logo and a sort order. The data-annotation attributes hold the length limits and
 * Chinese validation messages, where {0} stands for the member name and {1} for the limit.
 */
using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// ISoftDelete lets ABP's data filter hide rows whose IsDeleted is true from default queries
/// instead of removing them.
/// </summary>
public class Countries : Entity<Guid>, ISoftDelete
{
    /// <summary>
    /// 标题
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Name { get; set; } = default!;

    /// <summary>
    /// 编码
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Code { get; set; } = default!;

    /// <summary>
    /// 首字母
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Initial { get; set; } = null!;

    /// <summary>
    /// 图标
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Logo { get; set; } = null!;

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 是否删除
    /// </summary>
    public bool IsDeleted { get; set; } = false;
}
