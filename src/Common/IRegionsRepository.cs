using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// 地区仓储
/// </summary>
public interface IRegionsRepository : IRepository<Regions, int>
{
}
