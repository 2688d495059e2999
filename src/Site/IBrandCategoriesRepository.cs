using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Site;

/// <summary>
/// 品牌品类关联仓储
/// </summary>
public interface IBrandCategoriesRepository : IRepository<BrandCategories>
{
}
