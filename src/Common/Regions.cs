using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// Region tree node with an int key. ParentId and Level are stored as given, with no check on the
/// hierarchy.
/// </summary>
public class Regions : Entity<int>, ISoftDelete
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
    /// 上级Id
    /// </summary>
    public int ParentId { get; set; }

    /// <summary>
    /// 级别
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 是否删除
    /// </summary>
    public bool IsDeleted { get; set; } = false;

    protected Regions()
    {

    }

    /// <summary>
    /// 构造函数 
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="code"></param>
    /// <param name="parentId"></param>
    /// <param name="level"></param>
    /// <param name="sort"></param>
    internal Regions(int id, [NotNull] string name, [NotNull] string code, int parentId, int level, int sort)
        : base(id)
    {
        Name = name;
        Code = code;
        ParentId = parentId;
        Level = level;
        Sort = sort;
    }
}
