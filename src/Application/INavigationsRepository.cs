using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Application;

/// <summary>
/// 导航仓储
/// </summary>
public interface INavigationsRepository : IRepository<Navigations, Guid>
{
}
