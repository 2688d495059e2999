using Volo.Abp.Domain.Entities;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// Links a tag to a channel, keyed by the pair (ChannelId, TagId) rather than a single Id.
/// </summary>
public class ChannelTags : Entity
{
    /// <summary> 
    /// 站点Id
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary> 
    /// 渠道Id
    /// </summary>
    public Guid ChannelId { get; set; }

    /// <summary> 
    /// 标签Id
    /// </summary>
    public Guid TagId { get; set; }

    /// <summary> 
    /// 标签名称
    /// </summary>
    public string TagName { get; set; } = null!;

    /// <summary> 
    /// 内容数量
    /// </summary>
    public int ContentQuantity { get; set; } = 0;

    /// <summary> 
    /// 排序
    /// </summary>
    public int Sort { get; set; } = 0;

    /// <summary> 
    /// 是否置顶
    /// </summary>
    public bool IsTop { get; set; } = false;

    /// <summary>
    /// The composite key must match the key configured for the table in EF Core.
    /// </summary>
    public override object[] GetKeys()
    {
        return new object[] { ChannelId, TagId };
    }

    /// <summary> 
    /// Constructor
    /// </summary>
    protected ChannelTags()
    {

    }

    public ChannelTags(Guid? tenantId, Guid channelId, Guid tagId, string tagName, int contentQuantity, int sort, bool isTop)
    {
        TenantId = tenantId;
        ChannelId = channelId;
        TagId = tagId;
        TagName = tagName;
        ContentQuantity = contentQuantity;
        Sort = sort;
        IsTop = isTop;
    }
}
