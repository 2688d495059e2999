using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Application;

/// <summary>
/// 应用程序仓储
/// </summary>
public interface IApplicationsRepository : IRepository<Applications, Guid>
{
}
