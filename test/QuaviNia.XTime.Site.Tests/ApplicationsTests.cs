/*
 * Checks ApplicationsManager: an application belongs to a site unless it is a back office, a code
 * already saved is refused, and a new application reaches the store only when it is created with
 * autoSave.
 */
using Volo.Abp.Domain.Entities;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Application.Manager;
using QuaviNia.XTime.Site.Enum;
using Status = QuaviNia.XTime.Enum.Status;

namespace QuaviNia.XTime.Site.Tests;

public class ApplicationsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_with_autoSave_stores_the_application_of_a_site()
    {
        AsNewTenant();
        var site = await CreateSiteAsync();

        // The last argument is autoSave; true stores the application at once.
        var application = await Get<ApplicationsManager>().CreateAsync(site.Id, "商城", "shop", "简介", Status.Enable, ApplicationType.Website, 2, true);

        var stored = await Fresh<IApplicationsRepository>().GetAsync(application.Id);
        Assert.Equal((site.Id, ApplicationType.Website, "shop", Status.Enable, 2), (stored.SiteId, stored.Type, stored.Code, stored.Status, stored.Sort));
        var unsaved = await Get<ApplicationsManager>().CreateAsync(site.Id, "商城", "shop-2", "简介", Status.Enable, ApplicationType.Website, 2);
        // Without autoSave the application is returned but not stored, so Fresh finds no row.
        Assert.Null(await Fresh<IApplicationsRepository>().FirstOrDefaultAsync(x => x.Id == unsaved.Id));
    }

    [Fact]
    public async Task Only_a_back_office_may_have_no_site_and_the_site_type_and_code_are_checked()
    {
        AsNewTenant();
        var site = await CreateSiteAsync();
        var manager = Get<ApplicationsManager>();
        await manager.CreateAsync(site.Id, "商城", "shop", "", Status.Enable, ApplicationType.Website, 0, true);

        // BackManagement accepts a null site id and keeps SiteId null.
        Assert.Null((await manager.CreateAsync(null, "后台", "admin", "", Status.Enable, ApplicationType.BackManagement, 0)).SiteId);
        var noSite = await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(null, "服务", "server", "", Status.Enable, ApplicationType.Server, 0));
        // Any other type without a site fails, and the error names "type" as the bad parameter,
        // not the site.
        Assert.Equal("type", noSite.Data["name"]);
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(Guid.Empty, "商城", "other", "", Status.Enable, ApplicationType.Website, 0));
        // An undefined type is a parameter type error, and an unknown site raises ABP's
        // EntityNotFoundException rather than DataNotExistsErrorException.
        await Assert.ThrowsAsync<ParameterTypeErrorException>(() => manager.CreateAsync(site.Id, "商城", "other", "", Status.Enable, (ApplicationType)9, 0));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => manager.CreateAsync(Guid.NewGuid(), "商城", "other", "", Status.Enable, ApplicationType.Website, 0));
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync(site.Id, "商城", "shop", "", Status.Enable, ApplicationType.Website, 0));
    }

    [Fact]
    public async Task UpdateAsync_keeps_its_own_code_and_refuses_another()
    {
        AsNewTenant();
        var site = await CreateSiteAsync();
        var manager = Get<ApplicationsManager>();
        var shop = await manager.CreateAsync(site.Id, "商城", "shop", "", Status.Enable, ApplicationType.Website, 0, true);
        await manager.CreateAsync(site.Id, "博客", "blog", "", Status.Enable, ApplicationType.Website, 0, true);

        // Passing the application's own code back is not treated as a clash.
        var updated = await manager.UpdateAsync(shop.Id, "新商城", "shop", "新简介", Status.Lock, 9);

        Assert.Equal(("新商城", "shop", "新简介", Status.Lock, 9), (updated.Name, updated.Code, updated.Synopsis, updated.Status, updated.Sort));
        // "blog" belongs to the saved sibling, so taking it is refused.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.UpdateAsync(shop.Id, "新商城", "blog", "", Status.Lock, 9));
    }
}
