using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Site;

/// <summary>
/// 品牌仓储
/// </summary>
public interface IBrandsRepository : IRepository<Brands, Guid>
{
}
