/*
 * Maps the site entities and Modules onto the database and configures keys and table names.
 * OnModelCreating first declares the keys of the entities that lack a single Id. It then renames
 * each entity type's table to the site prefix plus its class name and puts it in the site schema.
 * Last, it calls the base class, which adds the soft-delete and tenant query filters for each
 * entity type.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using QuaviNia.XTime.Module.Module;
using QuaviNia.XTime.Site.Advert;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.File;
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.User;

namespace QuaviNia.XTime.Site.EntityFrameworkCore;

/// <summary>
/// The site module's tables: SiteDbProperties.DbTablePrefix followed by the entity's class name.
/// </summary>
public class SiteDbContext(DbContextOptions<SiteDbContext> options) : AbpDbContext<SiteDbContext>(options)
{
    public DbSet<Sites> Sites { get; set; }
    public DbSet<Channels> Channels { get; set; }
    public DbSet<Brands> Brands { get; set; }
    public DbSet<BrandCategories> BrandCategories { get; set; }
    public DbSet<Categories> Categories { get; set; }
    public DbSet<Applications> Applications { get; set; }
    public DbSet<ApplicationClients> ApplicationClients { get; set; }
    public DbSet<Navigations> Navigations { get; set; }
    public DbSet<AdvertSpaces> AdvertSpaces { get; set; }
    public DbSet<Adverts> Adverts { get; set; }
    public DbSet<ChannelTags> ChannelTags { get; set; }
    public DbSet<LogisticsCompanies> LogisticsCompanies { get; set; }
    public DbSet<MysteryCodes> MysteryCodes { get; set; }
    public DbSet<Tags> Tags { get; set; }
    public DbSet<ThirdPartyAppConfigs> ThirdPartyAppConfigs { get; set; }
    public DbSet<Regions> Regions { get; set; }
    public DbSet<FileServers> FileServers { get; set; }
    public DbSet<UserAddresses> UserAddresses { get; set; }
    public DbSet<UserRelationships> UserRelationships { get; set; }
    public DbSet<UserTags> UserTags { get; set; }
    public DbSet<Modules> Modules { get; set; }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // These entities derive from the key-less Entity base, as their single-argument
        // IRepository shows, so their keys are declared here; for example, BrandCategories allows
        // one row for each BrandId and CategoryId pair.
        builder.Entity<BrandCategories>().HasKey(x => new { x.BrandId, x.CategoryId });
        builder.Entity<ChannelTags>().HasKey(x => new { x.ChannelId, x.TagId });
        builder.Entity<UserTags>().HasKey(x => new { x.UserId, x.TagId });
        // MysteryCodes is unique by Code, so inserting a second row with the same code fails on
        // the primary key.
        builder.Entity<MysteryCodes>().HasKey(x => x.Code);
        foreach (var entityType in builder.Model.GetEntityTypes())
        {
            // Uses the CLR class name, so the Modules table becomes the prefix followed by
            // "Modules"; renaming a class renames its table.
            entityType.SetTableName(SiteDbProperties.DbTablePrefix + entityType.ClrType.Name);
            entityType.SetSchema(SiteDbProperties.DbSchema);
        }

        // The base class walks the entity types again and attaches a query filter to each type
        // that implements ISoftDelete or IMultiTenant.
        base.OnModelCreating(builder);
    }
}
