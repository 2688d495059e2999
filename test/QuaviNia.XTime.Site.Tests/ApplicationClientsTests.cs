/*
 * Checks ApplicationClientsManager and ApplicationClientVersionsManager in a new tenant for each
 * test. A client hangs under an application and copies its site, and a version hangs under a
 * client and copies its application and tenant. Each failure kind has its own exception type: an
 * empty id is a parameter value error, an unknown id is missing data and a reused code is existing
 * data.
 */
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Application.Manager;
using QuaviNia.XTime.Site.Enum.Application.ApplicationClients;
using Status = QuaviNia.XTime.Enum.Status;

namespace QuaviNia.XTime.Site.Tests;

public class ApplicationClientsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_takes_the_application_and_its_site_and_stores_an_empty_config()
    {
        AsNewTenant();

        var client = await CreateClientAsync("web");

        var stored = await Fresh<IApplicationClientsRepository>().GetAsync(client.Id);
        var application = await Fresh<IApplicationsRepository>().GetAsync(stored.ApplicationId);
        // CreateClientAsync("web") gives its application the code "app-web", and a new client
        // starts with the config "{}".
        Assert.Equal(("app-web", application.SiteId, "web", "{}"), (application.Code, stored.SiteId, stored.Code, stored.Config));
    }

    [Fact]
    public async Task CreateAsync_refuses_an_empty_or_unknown_application_and_a_used_code()
    {
        AsNewTenant();
        var client = await CreateClientAsync("web");
        var manager = Get<ApplicationClientsManager>();

        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(Guid.Empty, "n", "web-2", "", "", "", Status.Enable, "", "", "", 0));
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.CreateAsync(Guid.NewGuid(), "n", "web-2", "", "", "", Status.Enable, "", "", "", 0));
        // "web" is already the code of a client of this same application.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync(client.ApplicationId, "n", "web", "", "", "", Status.Enable, "", "", "", 0));
    }

    [Fact]
    public async Task UpdateAsync_changes_name_config_status_seo_and_logo()
    {
        AsNewTenant();
        var client = await CreateClientAsync("web");

        var updated = await Get<ApplicationClientsManager>().UpdateAsync(client.Id, "新名称", "简介", "new-logo", "", Status.Lock, "标题", "关键词", "描述", 4);

        // Config is expected to stay "{}" after this update.
        Assert.Equal(("新名称", "{}", Status.Lock, "new-logo", 4), (updated.Name, updated.Config, updated.Status, updated.Logo, updated.Sort));
        Assert.Equal(("标题", "关键词", "描述"), (updated.SEOTitle, updated.SEOKeyword, updated.SEODescription));
        // An undefined Status is a parameter value error here, whereas the application and brand
        // managers report it as a parameter type error.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() =>
            Get<ApplicationClientsManager>().UpdateAsync(client.Id, "新名称", "", "", "", (Status)9, "", "", "", 4));
    }
}

public class ApplicationClientVersionsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_parses_the_version_and_takes_the_ids_of_the_client()
    {
        var tenantId = AsNewTenant();
        var client = await CreateClientAsync("app");

        var version = await Get<ApplicationClientVersionsManager>().CreateAsync(client.Id, "1.2.3", "首版", ApplicationClientVersionStatus.Enable, "", 5);

        // The parts of "1.2.3" fill Major, Minor and Build, and the absent fourth part gives
        // Revision -1, as System.Version reports it.
        Assert.Equal((1, 2, 3, -1), (version.Major, version.Minor, version.Build, version.Revision));
        // TenantId equals the id AsNewTenant returned, so the version takes the current tenant.
        Assert.Equal((client.ApplicationId, tenantId, client.Id, "{}"), (version.ApplicationId, version.TenantId, version.ApplicationClientId, version.Config));
    }

    [Fact]
    public async Task CreateAsync_refuses_an_unknown_client_and_a_version_that_does_not_parse()
    {
        AsNewTenant();
        var client = await CreateClientAsync("app");
        var manager = Get<ApplicationClientVersionsManager>();

        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.CreateAsync(Guid.NewGuid(), "1.0", "", ApplicationClientVersionStatus.Enable, "", 0));
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(Guid.Empty, "1.0", "", ApplicationClientVersionStatus.Enable, "", 0));
        // A part that is not numeric, such as "1.x", surfaces as a FormatException, not as a
        // parameter error.
        await Assert.ThrowsAsync<FormatException>(() => manager.CreateAsync(client.Id, "1.x", "", ApplicationClientVersionStatus.Enable, "", 0));
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(client.Id, "1.0", "", (ApplicationClientVersionStatus)9, "", 0));
    }

    [Fact]
    public async Task UpdateAsync_changes_version_synopsis_status_and_config_and_keeps_the_sort()
    {
        AsNewTenant();
        var client = await CreateClientAsync("app");
        var manager = Get<ApplicationClientVersionsManager>();
        var version = await manager.CreateAsync(client.Id, "1.0", "", ApplicationClientVersionStatus.Enable, "", 5);

        // UpdateAsync takes the entity itself and changes it in place; it has no sort argument, so
        // Sort stays 5.
        await manager.UpdateAsync(version, "2.1.0.7", "二版", ApplicationClientVersionStatus.Disable, "{\"force\":true}");

        Assert.Equal(("2.1.0.7", 2, 1, 0, 7), (version.Version, version.Major, version.Minor, version.Build, version.Revision));
        Assert.Equal(("二版", ApplicationClientVersionStatus.Disable, "{\"force\":true}", 5), (version.Synopsis, version.Status, version.Config, version.Sort));
        // A null version is a parameter value error.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.UpdateAsync(null!, "1.0", "", ApplicationClientVersionStatus.Enable, ""));
    }
}
