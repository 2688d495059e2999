using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// 第三方应用配置仓储
/// </summary>
public interface IThirdPartyAppConfigsRepository : IRepository<ThirdPartyAppConfigs, Guid>
{
}
