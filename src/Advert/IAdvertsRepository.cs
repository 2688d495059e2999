using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Advert;

/// <summary>
/// 广告仓储
/// </summary>
public interface IAdvertsRepository : IRepository<Adverts, Guid>
{
}
