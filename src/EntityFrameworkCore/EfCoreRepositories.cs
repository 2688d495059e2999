/*
 * Binds each site repository interface, plus the one for Modules, to an EF Core repository over
 * the single SiteDbContext, so every repository shares that context's tables, query filters and
 * save logic. Each class is a primary-constructor subclass of EfCoreRepository that adds no
 * members of its own. ITransientDependency marks each class for registration with a transient
 * lifetime. Entities keyed by a single Id use the three-argument base, which adds GetAsync by key.
 * Entities whose key is composite or set in SiteDbContext use the two-argument base, which offers
 * only predicate lookups, listing, counting, insert and update.
 */
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using QuaviNia.XTime.Module.Module;
using QuaviNia.XTime.Site.Advert;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.File;
using QuaviNia.XTime.Site.User;
using QuaviNia.XTime.Site.Site;

namespace QuaviNia.XTime.Site.EntityFrameworkCore;

/// <summary>
/// The Guid type argument must match the key type of the entity's Entity&lt;TKey&gt; base, because
/// the base class constrains TEntity to Entity&lt;TKey&gt;.
/// </summary>
public class EfCoreSitesRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Sites, Guid>(dbContext), ISitesRepository, ITransientDependency;

public class EfCoreChannelsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Channels, Guid>(dbContext), IChannelsRepository, ITransientDependency;

public class EfCoreBrandsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Brands, Guid>(dbContext), IBrandsRepository, ITransientDependency;

/// <summary>
/// BrandCategories has no single Id; SiteDbContext keys it by the (BrandId, CategoryId) pair, so
/// this repository has no GetAsync by key and lookups go through predicates.
/// </summary>
public class EfCoreBrandCategoriesRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, BrandCategories>(dbContext), IBrandCategoriesRepository, ITransientDependency;

public class EfCoreCategoriesRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Categories, Guid>(dbContext), ICategoriesRepository, ITransientDependency;

public class EfCoreApplicationsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Applications, Guid>(dbContext), IApplicationsRepository, ITransientDependency;

public class EfCoreApplicationClientsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, ApplicationClients, Guid>(dbContext), IApplicationClientsRepository, ITransientDependency;

public class EfCoreNavigationsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Navigations, Guid>(dbContext), INavigationsRepository, ITransientDependency;

public class EfCoreAdvertSpacesRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, AdvertSpaces, Guid>(dbContext), IAdvertSpacesRepository, ITransientDependency;

public class EfCoreAdvertsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Adverts, Guid>(dbContext), IAdvertsRepository, ITransientDependency;

/// <summary>
/// ChannelTags is keyed by the (ChannelId, TagId) pair set in SiteDbContext, so one channel can
/// carry a given tag only once.
/// </summary>
public class EfCoreChannelTagsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, ChannelTags>(dbContext), IChannelTagsRepository, ITransientDependency;

public class EfCoreLogisticsCompaniesRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, LogisticsCompanies, Guid>(dbContext), ILogisticsCompaniesRepository, ITransientDependency;

/// <summary>
/// MysteryCodes is keyed by its Code value in SiteDbContext rather than by a Guid, so it uses the
/// key-less base and is found with predicates such as x =&gt; x.Code == code.
/// </summary>
public class EfCoreMysteryCodesRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, MysteryCodes>(dbContext), IMysteryCodesRepository, ITransientDependency;

public class EfCoreTagsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Tags, Guid>(dbContext), ITagsRepository, ITransientDependency;

public class EfCoreThirdPartyAppConfigsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, ThirdPartyAppConfigs, Guid>(dbContext), IThirdPartyAppConfigsRepository, ITransientDependency;

/// <summary>
/// Regions is the only entity here keyed by int, so GetAsync takes an int id.
/// </summary>
public class EfCoreRegionsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Regions, int>(dbContext), IRegionsRepository, ITransientDependency;

public class EfCoreFileServersRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, FileServers, Guid>(dbContext), IFileServersRepository, ITransientDependency;

public class EfCoreUserAddressesRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, UserAddresses, Guid>(dbContext), IUserAddressesRepository, ITransientDependency;

public class EfCoreUserRelationshipsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, UserRelationships, Guid>(dbContext), IUserRelationshipsRepository, ITransientDependency;

/// <summary>
/// UserTags is keyed by the (UserId, TagId) pair, so a user holds each tag at most once.
/// </summary>
public class EfCoreUserTagsRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, UserTags>(dbContext), IUserTagsRepository, ITransientDependency;

/// <summary>
/// Modules belongs to the XTime.Module namespace but is stored in SiteDbContext, so its table gets
/// the site prefix and schema like the rest.
/// </summary>
public class EfCoreModulesRepository(SiteDbContext dbContext)
    : EfCoreRepository<SiteDbContext, Modules, Guid>(dbContext), IModulesRepository, ITransientDependency;
