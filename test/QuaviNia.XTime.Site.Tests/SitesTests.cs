/*
 * Tests SitesManager's checks on creating and updating sites. How many sites a tenant may create
 * comes from the "Site.EnableCreateSiteCount" feature, and with no value none may be created.
 * Codes are unique within a tenant. An update may keep its own code even when the tenant is at its
 * limit.
 */
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.Site.Manager;

namespace QuaviNia.XTime.Site.Tests;

public class SitesTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task A_tenant_creates_sites_up_to_its_limit()
    {
        var tenantId = AsNewTenant();
        // With a limit of 1, the first site fits. The second is built after the first is inserted
        // and so goes over the limit.
        await SetSiteLimitAsync("1");

        var site = await Get<ISitesRepository>().InsertAsync(await NewSiteAsync("site-one", "一号站"));

        var stored = await Fresh<ISitesRepository>().GetAsync(site.Id);
        Assert.Equal((tenantId, "site-one", "一号站"), (stored.TenantId, stored.Code, stored.Name));
        var error = await Assert.ThrowsAsync<ExceedCreateSiteCountError>(() => NewSiteAsync("site-two"));
        // The error carries the limit as the number 1, not as the feature's string value.
        Assert.Equal(1, error.Data["limit"]);
    }

    [Fact]
    public async Task Without_a_limit_no_site_is_created()
    {
        AsNewTenant();

        await Assert.ThrowsAsync<ExceedCreateSiteCountError>(() => NewSiteAsync("site-one"));
    }

    [Fact]
    public async Task A_code_belongs_to_one_site()
    {
        AsNewTenant();
        await CreateSiteAsync("site-one");

        var error = await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => NewSiteAsync("site-one"));
        Assert.Equal("code", error.Data["name"]);
    }

    [Fact]
    public async Task UpdateAsync_keeps_its_own_code_refuses_another_and_works_at_the_limit()
    {
        AsNewTenant();
        var first = await CreateSiteAsync("site-one");
        await CreateSiteAsync("site-two");
        // Two sites already exist, so a limit of 2 leaves the tenant exactly at it. The update
        // below still succeeds, so an update is not counted as a creation.
        await SetSiteLimitAsync("2");
        var manager = Get<SitesManager>();

        var updated = await manager.UpdateAsync(first.Id, "改名", "site-one", "t", "d", "s", "l", "c", "a", "tel", "e@b.com", "q", "w", "c", "st", "sk", "sd", Enum.Status.Select, 5);

        Assert.Equal(("改名", "site-one", Enum.Status.Select, 5), (updated.Name, updated.Code, updated.Status, updated.Sort));
        // Code "site-two" belongs to the other site.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() =>
            manager.UpdateAsync(first.Id, "改名", "site-two", "t", "d", "s", "l", "c", "a", "tel", "e@b.com", "q", "w", "c", "st", "sk", "sd", Enum.Status.Enable, 5));
        // An undefined Status is a value error, as it is for logistics companies.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() =>
            manager.UpdateAsync(first.Id, "改名", "site-one", "t", "d", "s", "l", "c", "a", "tel", "e@b.com", "q", "w", "c", "st", "sk", "sd", (Enum.Status)9, 5));
    }
}
