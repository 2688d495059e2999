using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Site;

/// <summary>
/// 站点仓储
/// </summary>
public interface ISitesRepository : IRepository<Sites, Guid>
{
}
