using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// 物流公司仓储
/// </summary>
public interface ILogisticsCompaniesRepository : IRepository<LogisticsCompanies, Guid>
{
}
