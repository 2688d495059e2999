using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// 神秘代码仓储
/// </summary>
public interface IMysteryCodesRepository : IRepository<MysteryCodes>
{
}
