/*
 * Registers SiteDbContext on SQLite while services are configured. DependsOn makes ABP load
 * SiteDomainModule before this module.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace QuaviNia.XTime.Site.EntityFrameworkCore;

/// <summary>
/// Stores the site module on SQLite, with the connection string "Site", else "Default".
/// </summary>
[DependsOn(typeof(SiteDomainModule))]
public class SiteEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var configuration = context.Services.GetConfiguration();
        // GetConnectionString returns null for a missing entry, so "Default" is used only when the
        // site entry is absent, not when it is present but empty.
        var connectionString = configuration.GetConnectionString(SiteDbProperties.ConnectionStringName)
                               ?? configuration.GetConnectionString("Default");
        context.Services.AddDbContext<SiteDbContext>(options => options.UseSqlite(connectionString));
    }
}
