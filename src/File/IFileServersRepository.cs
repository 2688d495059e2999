using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.File;

/// <summary>
/// 文件服务器仓储
/// </summary>
public interface IFileServersRepository : IRepository<FileServers, Guid>
{
}
