using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.FeatureManagement;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Module.Enum.Module.Modules;
using QuaviNia.XTime.Module.Module;
using QuaviNia.XTime.Module.Module.Manager;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Application.Manager;
using QuaviNia.XTime.Site.EntityFrameworkCore;
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.Site.Manager;

namespace QuaviNia.XTime.Site.Tests;

/// <summary>
/// Starts the module as the example does, on a temporary SQLite file shared by one test class.
/// </summary>
public class SiteFixture : IAsyncLifetime
{
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"xtime-site-{Guid.NewGuid():N}.db");
    private IAbpApplicationWithInternalServiceProvider _application = null!;

    public IServiceProvider Services => _application.ServiceProvider;

    public async Task InitializeAsync()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ConnectionStrings:Site"] = $"Data Source={_file}",
            ["Abp:Telemetry:IsEnabled"] = "false"
        }).Build();
        _application = await AbpApplicationFactory.CreateAsync<SiteEntityFrameworkCoreModule>(options =>
            options.Services.ReplaceConfiguration(configuration));
        await _application.InitializeAsync();
        await Services.GetRequiredService<SiteDbContext>().Database.EnsureCreatedAsync();
    }

    public async Task DisposeAsync()
    {
        await _application.ShutdownAsync();
        _application.Dispose();
        SqliteConnection.ClearAllPools();
        System.IO.File.Delete(_file);
    }
}

/// <summary>
/// Each test resolves its services from a scope of its own; Fresh resolves from a new scope,
/// whose repositories read what was stored rather than this test's tracked entities.
/// </summary>
public abstract class SiteTestBase(SiteFixture fixture) : IClassFixture<SiteFixture>, IDisposable
{
    private readonly List<IServiceScope> _scopes = [fixture.Services.CreateScope()];

    protected T Get<T>() where T : notnull => _scopes[0].ServiceProvider.GetRequiredService<T>();

    protected T Fresh<T>() where T : notnull
    {
        _scopes.Add(fixture.Services.CreateScope());
        return _scopes[^1].ServiceProvider.GetRequiredService<T>();
    }

    /// <summary>
    /// Switches the current async flow to a new tenant.
    /// </summary>
    protected Guid AsNewTenant()
    {
        var tenantId = Guid.NewGuid();
        Get<ICurrentTenant>().Change(tenantId);
        return tenantId;
    }

    /// <summary>
    /// Sets the current tenant's site limit to "limit".
    /// </summary>
    protected Task SetSiteLimitAsync(string? limit)
    {
        return Get<IFeatureManager>().SetForTenantAsync(Get<ICurrentTenant>().Id!.Value, "Site.EnableCreateSiteCount", limit);
    }

    protected Task<Sites> NewSiteAsync(string code, string name = "站点")
    {
        return Get<SitesManager>().CreateAsync(name, code, "标题", "https://a.com", "简介", "logo", "公司", "地址", "电话",
            "a@b.com", "qq", "wechat", "版权", "seo", "seo", "seo", Enum.Status.Enable, 1);
    }

    /// <summary>
    /// A stored site of the current tenant, whose limit is raised to let it be created.
    /// </summary>
    protected async Task<Sites> CreateSiteAsync(string code = "site-main")
    {
        await SetSiteLimitAsync("100");
        return await Get<ISitesRepository>().InsertAsync(await NewSiteAsync(code));
    }

    /// <summary>
    /// Registers the site module once, as the seeder does.
    /// </summary>
    protected async Task EnsureSiteModuleAsync()
    {
        if (await Get<IModulesRepository>().FirstOrDefaultAsync(x => x.Code == "XTime.Site") == null)
        {
            await Get<ModulesManager>().CreateAsync("站点模块", "XTime.Site", "站点模块", "站点模块", "admin@admin.com", "admin",
                "13888888888", string.Empty, "{}", string.Empty, ModuleStatus.Enable, ModuleType.Internal, 10000);
        }
    }

    /// <summary>
    /// A stored channel of the site module.
    /// </summary>
    protected async Task<Channels> CreateChannelAsync(Guid siteId, string code = "channel-main")
    {
        await EnsureSiteModuleAsync();
        var channel = await Get<ChannelsManager>().CreateAsync(siteId, code, "栏目", "副标题", "简介", "ico", "thumb", "XTime.Site", "", 1);
        return await Get<IChannelsRepository>().InsertAsync(channel);
    }

    /// <summary>
    /// A stored website application of a new site of the current tenant, with one stored client.
    /// </summary>
    protected async Task<ApplicationClients> CreateClientAsync(string code = "client-main")
    {
        var site = await CreateSiteAsync("site-" + code);
        var application = await Get<ApplicationsManager>().CreateAsync(site.Id, "应用", "app-" + code, "简介",
            XTime.Enum.Status.Enable, Enum.ApplicationType.Website, 0, true);
        return await Get<ApplicationClientsManager>().CreateAsync(application.Id, "客户端", code, "简介", "logo", "",
            XTime.Enum.Status.Enable, "seo", "seo", "seo", 0, true);
    }

    public void Dispose()
    {
        _scopes.ForEach(scope => scope.Dispose());
    }
}
