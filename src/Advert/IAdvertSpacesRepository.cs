using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Advert;

/// <summary>
/// 广告位仓储
/// </summary>
public interface IAdvertSpacesRepository : IRepository<AdvertSpaces, Guid>
{
}
