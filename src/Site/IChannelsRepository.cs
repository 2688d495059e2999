using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Site;

/// <summary>
/// 栏目仓储
/// </summary>
public interface IChannelsRepository : IRepository<Channels, Guid>
{
}
