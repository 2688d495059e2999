using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Application;

/// <summary>
/// 应用客户端仓储
/// </summary>
public interface IApplicationClientsRepository : IRepository<ApplicationClients, Guid>
{
}
