using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Site;

/// <summary>
/// Shared definitions of the site module: enums, error codes and the localization resource.
/// </summary>
public class SiteDomainSharedModule : AbpModule
{
}
