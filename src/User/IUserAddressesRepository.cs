using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.User;

/// <summary>
/// 用户地址仓储
/// </summary>
public interface IUserAddressesRepository : IRepository<UserAddresses, Guid>
{
}
