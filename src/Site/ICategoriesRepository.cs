using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Site;

/// <summary>
/// 栏目分类仓储
/// </summary>
public interface ICategoriesRepository : IRepository<Categories, Guid>
{
}
