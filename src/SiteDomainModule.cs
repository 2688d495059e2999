/*
 * Site domain module with no setup of its own; it only brings in its DDD, shared and
 * feature-management dependencies.
 */
using Volo.Abp.Domain;
using Volo.Abp.FeatureManagement;
using Volo.Abp.Modularity;
using QuaviNia.XTime.Site;

namespace QuaviNia.XTime.Site;

[DependsOn(
    typeof(AbpDddDomainModule),
    typeof(SiteDomainSharedModule),
    typeof(AbpFeatureManagementDomainModule)
)]
public class SiteDomainModule : AbpModule
{

}
