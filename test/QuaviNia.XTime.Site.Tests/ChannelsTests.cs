/*
 * Tests for creating and updating channels through ChannelsManager, each running under a new
 * tenant so that codes and feature values from other tests cannot collide. Creation is checked by
 * reading the stored row back in a new scope. A code is checked to be unique only within its site.
 * The manager's refusals are each tied to one exception type: an unknown module code, an empty
 * site id, and a module feature switched off for the tenant.
 */
using Volo.Abp.FeatureManagement;
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.Site.Manager;

namespace QuaviNia.XTime.Site.Tests;

public class ChannelsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_stores_the_site_the_module_and_an_empty_config()
    {
        AsNewTenant();
        var site = await CreateSiteAsync();

        var channel = await CreateChannelAsync(site.Id, "news");

        var stored = await Fresh<IChannelsRepository>().GetAsync(channel.Id);
        // The empty config argument passed by CreateChannelAsync comes back stored as "{}". The
        // module code is the one that helper passes.
        Assert.Equal((site.Id, "news", "XTime.Site", "{}"), (stored.SiteId, stored.Code, stored.ModuleCode, stored.Config));
    }

    [Fact]
    public async Task A_code_is_unique_within_a_site_only()
    {
        AsNewTenant();
        var site = await CreateSiteAsync("site-one");
        // The second site is built and inserted directly. NewSiteAsync passes the site-count check
        // only because CreateSiteAsync has already raised this tenant's limit to 100.
        var other = await Get<ISitesRepository>().InsertAsync(await NewSiteAsync("site-two"));
        await CreateChannelAsync(site.Id, "news");

        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => CreateChannelAsync(site.Id, "news"));
        Assert.Equal(other.Id, (await CreateChannelAsync(other.Id, "news")).SiteId);
    }

    [Fact]
    public async Task The_module_must_exist_and_be_enabled_for_the_tenant()
    {
        var tenantId = AsNewTenant();
        var site = await CreateSiteAsync();
        await EnsureSiteModuleAsync();
        var manager = Get<ChannelsManager>();

        // The module was registered just above, so in this call only the unknown code
        // "XTime.Unknown" is missing.
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() =>
            manager.CreateAsync(site.Id, "news", "栏目", "", "", "", "", "XTime.Unknown", "", 0));
        await Assert.ThrowsAsync<ParameterValueErrorException>(() =>
            manager.CreateAsync(Guid.Empty, "news", "栏目", "", "", "", "", "XTime.Site", "", 0));
        // Switching the feature off last leaves arguments that would otherwise succeed, so only
        // the feature can explain the failure that follows.
        await Get<IFeatureManager>().SetForTenantAsync(tenantId, "XTime.Site", "false");
        await Assert.ThrowsAsync<ParameterValueErrorException>(() =>
            manager.CreateAsync(site.Id, "news", "栏目", "", "", "", "", "XTime.Site", "", 0));
    }

    [Fact]
    public async Task UpdateAsync_changes_the_fields_and_keeps_the_module()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id, "news");

        await Get<ChannelsManager>().UpdateAsync(channel, "news-2", "新标题", "副", "简", "i", "t", "{\"a\":1}", 7);
        // The repository update runs after the manager's changes, so the values read back below
        // come from the database.
        await Get<IChannelsRepository>().UpdateAsync(channel);

        var stored = await Fresh<IChannelsRepository>().GetAsync(channel.Id);
        Assert.Equal(("news-2", "新标题", "XTime.Site", "{\"a\":1}", 7), (stored.Code, stored.Title, stored.ModuleCode, stored.Config, stored.Sort));
        // A null channel is reported as DataNotExistsErrorException rather than as an argument
        // exception.
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => Get<ChannelsManager>().UpdateAsync(null!, "c", "t", "", "", "", "", "", 0));
    }
}
