/*
 * Checks the module's features through ABP's feature checker and manager. "XTime.Site" defaults to
 * "true" and can be overridden per tenant. "Site.EnableCreateSiteCount" is null until it is set. A
 * feature name that is not defined raises AbpException on both read and write.
 */
using Volo.Abp;
using Volo.Abp.FeatureManagement;
using Volo.Abp.Features;

namespace QuaviNia.XTime.Site.Tests;

public class FeatureTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task The_site_module_feature_is_on_by_default_and_a_tenant_may_turn_it_off()
    {
        // No tenant has been switched yet in this test, so this is the default value.
        Assert.Equal("true", await Get<IFeatureChecker>().GetOrNullAsync("XTime.Site"));

        var tenantId = AsNewTenant();
        await Get<IFeatureManager>().SetForTenantAsync(tenantId, "XTime.Site", "false");

        Assert.Equal("false", await Get<IFeatureChecker>().GetOrNullAsync("XTime.Site"));
    }

    [Fact]
    public async Task The_site_limit_has_no_default_and_an_undefined_feature_throws()
    {
        AsNewTenant();
        Assert.Null(await Get<IFeatureChecker>().GetOrNullAsync("Site.EnableCreateSiteCount"));
        await SetSiteLimitAsync("3");
        Assert.Equal("3", await Get<IFeatureChecker>().GetOrNullAsync("Site.EnableCreateSiteCount"));

        await Assert.ThrowsAsync<AbpException>(() => Get<IFeatureChecker>().GetOrNullAsync("Site.Unknown"));
        await Assert.ThrowsAsync<AbpException>(() => Get<IFeatureManager>().SetForTenantAsync(Guid.NewGuid(), "Site.Unknown", "1"));
    }
}
