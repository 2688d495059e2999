using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.User;

/// <summary>
/// 用户标签仓储
/// </summary>
public interface IUserTagsRepository : IRepository<UserTags>
{
}
