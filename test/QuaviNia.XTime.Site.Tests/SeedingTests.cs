/*
 * Runs the data seeder twice and checks that the second run adds nothing. After both runs there is
 * one back-office application with no site, one client "SystemManageWeb", and 20 menu entries with
 * their parent links and layers. There is also one "XTime.Site" module, whose JSON config lists
 * four navigation groups in order.
 */
using Volo.Abp.Data;
using QuaviNia.XTime.Helper;
using QuaviNia.XTime.Module.Dtos;
using QuaviNia.XTime.Module.Module;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Enum;

namespace QuaviNia.XTime.Site.Tests;

public class SeedingTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task Seeding_stores_the_back_office_its_client_menu_and_module_once()
    {
        await Get<IDataSeeder>().SeedAsync();
        // The second run is what tests repeat seeding; the Assert.Single calls below would fail on
        // duplicates.
        await Get<IDataSeeder>().SeedAsync();

        var application = Assert.Single(await Fresh<IApplicationsRepository>().GetListAsync());
        Assert.Equal(ApplicationType.BackManagement, application.Type);
        Assert.Null(application.SiteId);
        var client = Assert.Single(await Fresh<IApplicationClientsRepository>().GetListAsync());
        Assert.Equal("SystemManageWeb", client.Code);
        Assert.Equal(application.Id, client.ApplicationId);

        var menu = await Fresh<INavigationsRepository>().GetListAsync();
        Assert.Equal(20, menu.Count);
        Assert.All(menu, x => Assert.Equal(client.Id, x.ApplicationClientId));
        // A local lookup by code; Single also fails if a code appears twice.
        Navigations Nav(string code) => menu.Single(x => x.Code == code);
        Assert.Equal((Nav("site-manage").Id, 2), (Nav("site-list").ParentId!.Value, Nav("site-list").Layer));
        Assert.Equal((Nav("system").Id, 2), (Nav("system-manage").ParentId!.Value, Nav("system-manage").Layer));
        Assert.Equal((Nav("system-manage").Id, 3), (Nav("system-menu-navigations").ParentId!.Value, Nav("system-menu-navigations").Layer));
        Assert.Equal((Nav("saas-tenant").Id, 3), (Nav("saas-tenant-page").ParentId!.Value, Nav("saas-tenant-page").Layer));
        // Exactly three entries sit at the top level with layer 1.
        Assert.Equal(3, menu.Count(x => x.ParentId == null && x.Layer == 1));

        var module = Assert.Single(await Fresh<IModulesRepository>().GetListAsync());
        Assert.Equal("XTime.Site", module.Code);
        // The module keeps its config as JSON, which is deserialized here to check the navigation
        // titles and the child count of the third group.
        var config = JsonHelper.Deserialize<ModuleConfig>(module.JsonModuleConfig)!;
        Assert.Equal(["频道管理", "站点管理", "站点应用管理", "广告管理"], config.Navigations.Select(x => x.Title));
        Assert.Equal(2, config.Navigations[2].ChildNavigations.Count);
    }
}
