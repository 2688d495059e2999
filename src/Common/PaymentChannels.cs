/*
 * Defines a soft-deletable payment channel keyed by a Guid, with a required name and code, an
 * optional logo and synopsis, a sort order and a Status. Every property has a public setter, and
 * the constructor assigns each argument straight to its property without checking it.
 */
using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.Site.Common;

public class PaymentChannels : Entity<Guid>, ISoftDelete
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
    /// 图标
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Logo { get; set; } = null!;

    /// <summary>
    /// 简介
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Synopsis { get; set; } = null!;

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public Status Status { get; set; }

    /// <summary>
    /// 是否删除
    /// </summary>
    public bool IsDeleted { get; set; } = false;

    /// <summary>
    /// Protected parameterless constructor kept for the persistence layer, so other code builds
    /// instances through the public constructor.
    /// </summary>
    protected PaymentChannels()
    {

    }

    /// <summary>
    /// base(id) sets the Guid key before the other properties are assigned.
    /// </summary>
    public PaymentChannels(Guid id, [NotNull] string name, [NotNull] string code, string? logo, string? synopsis, int sort, Status status) : base(id)
    {
        Name = name;
        Code = code;
        Logo = logo;
        Synopsis = synopsis;
        Sort = sort;
        Status = status;
    }
}
