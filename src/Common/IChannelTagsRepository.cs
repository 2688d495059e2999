using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// 频道标签仓储
/// </summary>
public interface IChannelTagsRepository : IRepository<ChannelTags>
{
}
