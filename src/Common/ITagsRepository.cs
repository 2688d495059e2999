using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// 标签仓储
/// </summary>
public interface ITagsRepository : IRepository<Tags, Guid>
{
}
