using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.User;

/// <summary>
/// 用户上下线关系仓储
/// </summary>
public interface IUserRelationshipsRepository : IRepository<UserRelationships, Guid>
{
}
