/*
 * Seeds a back-office application, one client for it, and a tree of admin navigation entries, then
 * registers a module record whose configuration is a serialized navigation tree. SeedAsync runs
 * top to bottom. It finds or creates the application, then finds or creates the client, then walks
 * the menu tree parent-first, because each child needs its parent's Id. Every navigation entry is
 * looked up by its Code and created only when absent, so repeated runs leave existing entries
 * untouched. The module step is guarded the same way by the module code "XTime.Site" and is the
 * last thing the method does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaviNia.XTime.Enum;

using QuaviNia.XTime.Helper;
using QuaviNia.XTime.Module.Dtos;
using QuaviNia.XTime.Module.Enum.Module.Modules;
using QuaviNia.XTime.Module.Module;
using QuaviNia.XTime.Module.Module.Manager;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Application.Config;
using QuaviNia.XTime.Site.Application.Manager;
using QuaviNia.XTime.Site.Enum;
using Status = QuaviNia.XTime.Enum.Status;

using Volo.Abp.Application.Services;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;

namespace QuaviNia.XTime.Site.Site
{
    /// <summary>
    /// Runs as a data-seed contributor registered with a transient lifetime. It derives from
    /// ApplicationService, which supplies the CurrentTenant used at the start of SeedAsync.
    /// </summary>
    public class ModulesDataSeedContributor : ApplicationService, IDataSeedContributor, ITransientDependency
    {
        /// <summary>
        /// Used once, at the very end, to create the module record after the navigation tree has
        /// been handled.
        /// </summary>
        private readonly ModulesManager _modulesManager;
        private readonly DataFilter _dataFilter;

        #region 站点
        /// <summary>
        /// Queried only for a module with code "XTime.Site"; a match ends SeedAsync before the
        /// module configuration is built.
        /// </summary>
        private readonly IModulesRepository _modulesRepository;
        /// <summary>
        /// Builds navigation entities from long positional argument lists. Each entity it returns
        /// is then written through _navigationRepository.
        /// </summary>
        private readonly NavigationsManager _navigationsManager;
        /// <summary>
        /// Filtered by ApplicationType.BackManagement to find an existing back-office application
        /// before creating one.
        /// </summary>
        private readonly IApplicationsRepository _applicationsRepository;
        /// <summary>
        /// Filtered by ApplicationId to find a client that belongs to the chosen back-office
        /// application.
        /// </summary>
        private readonly IApplicationClientsRepository _applicationsClientsRepository;
        private readonly ApplicationsManager _applicationsManager;
        private readonly ApplicationClientsManager _applicationClientsManager;
        /// <summary>
        /// Serves both the find-by-code lookups and the inserts for every menu entry, so a code
        /// written here is visible to later lookups in the same run.
        /// </summary>
        private readonly INavigationsRepository _navigationRepository;

        /// <summary>
        /// Only stores the injected services; no work happens until SeedAsync is called.
        /// </summary>
        public ModulesDataSeedContributor(ModulesManager modulesManager, DataFilter dataFilter, IModulesRepository modulesRepository,
            NavigationsManager navigationsManager, IApplicationsRepository applicationsRepository, IApplicationClientsRepository applicationClientsRepository, ApplicationsManager applicationsManager, ApplicationClientsManager applicationClientsManager, INavigationsRepository navigationsRepository)
        {
            this._dataFilter = dataFilter;
            this._modulesManager = modulesManager;
            this._modulesRepository = modulesRepository;
            this._navigationsManager = navigationsManager;
            this._applicationsRepository = applicationsRepository;
            this._applicationsClientsRepository = applicationClientsRepository;
            this._applicationsManager = applicationsManager;
            this._applicationClientsManager = applicationClientsManager;
            this._navigationRepository = navigationsRepository;
        }

        /// <summary>
        /// Order inside this method matters. The application Id feeds the client lookup, the client
        /// Id is stamped on every navigation entry, and each parent entry's Id is passed to its
        /// children. The module step runs whether or not the navigation part ran.
        /// </summary>
        public async Task SeedAsync(DataSeedContext context)
        {
            // Switches the ambient tenant to the host (null tenant). The lookups and inserts below
            // then work on host-level rows rather than on a tenant's data.
            CurrentTenant.Change(null);
            // Both locals start null and stay null if lookup and creation yield nothing, which is
            // what the guards further down test for.
            Applications? systemApplication = null;
            ApplicationClients? systemApplicationClient = null;
            // Any BackManagement-type application counts as the back office. If several exist,
            // whichever the repository returns first is used, and its client's Id is attached to
            // every menu entry below.
            var applications = await this._applicationsRepository.GetListAsync(x => x.Type == ApplicationType.BackManagement).ConfigureAwait(false);
            systemApplication = applications.FirstOrDefault();
            // Created only when no BackManagement-type application exists. Once any exists, these names
            // and flags are never reapplied.
            if (systemApplication == null)
            {
                // Runs only on an empty result. The returned entity supplies the Id that the
                // client lookup just below filters on.
                systemApplication = await this._applicationsManager.CreateAsync(null, "系统管理后台", "SystemManage", "系统管理后台",
                Status.Enable, ApplicationType.BackManagement,
                10000, true).ConfigureAwait(false);
            }

            // When no application is available, the client step is skipped. That also skips the
            // whole menu tree, but the module step at the end still runs.
            if (systemApplication != null)
            {
                // GetListAsync loads every client of the application and FirstOrDefault keeps one.
                // With several clients, the repository's ordering decides which client's Id the
                // menu entries get.
                systemApplicationClient = (await this._applicationsClientsRepository.GetListAsync(x => x.ApplicationId == systemApplication.Id).ConfigureAwait(false)).FirstOrDefault();
                if (systemApplicationClient == null)
                {
                    // The client's configuration is a default ApplicationClientConfig serialized
                    // to JSON through JsonHelper, so all of its settings start at their defaults.
                    systemApplicationClient = await _applicationClientsManager.CreateAsync(systemApplication.Id, "系统管理后台Web", "SystemManageWeb", "系统管理后台Web", string.Empty, JsonHelper.SerializeObject(new ApplicationClientConfig()),
                    Status.Enable, string.Empty, string.Empty, string.Empty, 0, true).ConfigureAwait(false);
                }
            }

            // Every navigation entry below stores systemApplicationClient.Id. Without a client, no
            // menu is seeded, but the module record can still be created.
            if (systemApplicationClient != null)
            {
                // Each Code acts as the idempotency key for its entry. Renaming a code makes the
                // next run create a second entry rather than find the old one. If duplicates of a
                // code exist, the first row the repository returns is used.
                var siteManageNavCode = "site-manage";
                var siteManageNav = (await _navigationRepository.GetListAsync(x => x.Code == siteManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                if (siteManageNav == null)
                {
                    // The slot right after the client Id's null is the parent Id. Null here makes
                    // this a root entry, and the children below pass their parent's Id in the same
                    // slot. PageType.Group marks entries that hold other entries.
                    siteManageNav = await _navigationsManager.CreateAsync("站点",
                    siteManageNavCode, "tabler-sitemap", "manage", string.Empty, "Site.Admin.Sites", "default", systemApplicationClient.Id, null, null,
                    TargetType.DefaultTarget, PageType.Group, true,
                    true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                    // Passing true requests an immediate save, so the row exists before children
                    // referencing its Id are written and before later lookups by code.
                    await _navigationRepository.InsertAsync(siteManageNav, true).ConfigureAwait(false);
                }

                if (siteManageNav != null)
                {
                    // A PageType.Page leaf under the site root. Unlike groups, page entries carry
                    // a page key such as "site_pages_manage_index" in the slot after the
                    // permission name.
                    var siteListNavCode = "site-list";
                    var siteListNav = (await _navigationRepository.GetListAsync(x => x.Code == siteListNavCode).ConfigureAwait(false)).FirstOrDefault();
                    if (siteListNav == null)
                    {
                        siteListNav = await _navigationsManager.CreateAsync("站点列表",
                      siteListNavCode, "", "page", "", "Site.Admin.Sites", "site_pages_manage_index", systemApplicationClient.Id, null, siteManageNav.Id,
                        TargetType.DefaultTarget, PageType.Page, true,
                        true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                        await _navigationRepository.InsertAsync(siteListNav, true).ConfigureAwait(false);
                    }
                }
                #region 租户管理

                // Second root. Its last argument is 99, against 100 for the site root and 98 for
                // the system root, which distinguishes the three roots at the same level.
                var saasManageNavCode = "saas";
                var saasManageNav = (await _navigationRepository.GetListAsync(x => x.Code == saasManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                if (saasManageNav == null)
                {
                    saasManageNav = await _navigationsManager.CreateAsync("SAAS",
                        saasManageNavCode, "", "saas", string.Empty, "AbpTenantManagement.Tenants", "", systemApplicationClient.Id, null, null,
                        TargetType.DefaultTarget, PageType.Group, true,
                        true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 99).ConfigureAwait(false);
                    await _navigationRepository.InsertAsync(saasManageNav, true).ConfigureAwait(false);
                }

                if (saasManageNav != null)
                {
                    // Group nested inside the SAAS root, guarded by the tenant-management
                    // permission name shared with its root.
                    var tenantManageNavCode = "saas-tenant";
                    var tenantManageNav = (await _navigationRepository.GetListAsync(x => x.Code == tenantManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                    if (tenantManageNav == null)
                    {
                        tenantManageNav = await _navigationsManager.CreateAsync("租户管理",
                      tenantManageNavCode, "tabler-server-cog", "tenant", "", "AbpTenantManagement.Tenants", "default", systemApplicationClient.Id, null, saasManageNav.Id,
                        TargetType.DefaultTarget, PageType.Group, true,
                        true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                        await _navigationRepository.InsertAsync(tenantManageNav, true).ConfigureAwait(false);
                    }

                    // Hangs under the tenant group just found or created. This forms a three-level
                    // path: SAAS root, tenant management group, tenant list page.
                    var tenantListNavCode = "saas-tenant-page";
                    var tenantListNav = (await _navigationRepository.GetListAsync(x => x.Code == tenantListNavCode).ConfigureAwait(false)).FirstOrDefault();
                    if (tenantListNav == null)
                    {
                        tenantListNav = await _navigationsManager.CreateAsync("租户列表",
                        tenantListNavCode, "", "page", "", "AbpTenantManagement.Tenants", "default", systemApplicationClient.Id, null, tenantManageNav.Id,
                        TargetType.DefaultTarget, PageType.Page, true,
                        true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                        await _navigationRepository.InsertAsync(tenantListNav, true).ConfigureAwait(false);
                    }
                }
                #endregion

                #region 系统管理
                // Third root. Its permission slot is an empty string, unlike the other two roots.
                var systermNavCode = "system";
                var systermNav = (await _navigationRepository.GetListAsync(x => x.Code == systermNavCode).ConfigureAwait(false)).FirstOrDefault();
                if (systermNav == null)
                {
                    systermNav = await _navigationsManager.CreateAsync("系统",
                    systermNavCode, "", "system", string.Empty, "", "", systemApplicationClient.Id, null, null,
                    TargetType.DefaultTarget, PageType.Group, true,
                    true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 98
                    ).ConfigureAwait(false);
                    await _navigationRepository.InsertAsync(systermNav, true).ConfigureAwait(false);
                }

                if (systermNav != null)
                {
                    // First of four groups under the system root. Their last arguments run 100,
                    // 99, 98 and 97 for organization, user, application and system management.
                    var organizeManageNavCode = "system-organize";
                    var organizeManageNav = (await _navigationRepository.GetListAsync(x => x.Code == organizeManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                    if (organizeManageNav == null)
                    {
                        organizeManageNav = await _navigationsManager.CreateAsync("组织管理",
                        organizeManageNavCode, "tabler-cpu", "organize", "", "Company.Admin.OrganizationUnits", "default", systemApplicationClient.Id, null, systermNav.Id,
                        TargetType.DefaultTarget, PageType.Group, true,
                        true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                        await _navigationRepository.InsertAsync(organizeManageNav, true).ConfigureAwait(false);
                    }

                    if (organizeManageNav != null)
                    {
                        // One of only two navigation entries with a non-empty value in the slot
                        // after the url segment; the other is the system menu page with
                        // "?Type=system". Here it is a fixed query string.
                        var organizeListNavCode = "system-organize-page";
                        var organizeListNav = (await _navigationRepository.GetListAsync(x => x.Code == organizeListNavCode).ConfigureAwait(false)).FirstOrDefault();
                        if (organizeListNav == null)
                        {
                            organizeListNav = await _navigationsManager.CreateAsync("组织",
                            organizeListNavCode, "", "page", "?a=1&b=2&c=3", "Company.Admin.OrganizationUnits", "system_pages_organization_index", systemApplicationClient.Id, null, organizeManageNav.Id,
                            TargetType.DefaultTarget, PageType.Page, true,
                            true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                            await _navigationRepository.InsertAsync(organizeListNav, true).ConfigureAwait(false);

                        }
                    }

                    // Sibling of the organization group under the system root, with last argument
                    // 99 to follow it.
                    var userManageNavCode = "system-user";
                    var userManageNav = (await _navigationRepository.GetListAsync(x => x.Code == userManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                    if (userManageNav == null)
                    {
                        userManageNav = await _navigationsManager.CreateAsync("用户管理",
                        userManageNavCode, "tabler-user-cog", "user", "", "AbpIdentity.Users", "default", systemApplicationClient.Id, null, systermNav.Id,
                        TargetType.DefaultTarget, PageType.Group, true,
                        true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 99).ConfigureAwait(false);
                        await _navigationRepository.InsertAsync(userManageNav, true).ConfigureAwait(false);
                    }

                    if (userManageNav != null)
                    {
                        // Role page, checked against the AbpIdentity.Roles permission name, while
                        // its user-group parent uses AbpIdentity.Users.
                        var roleListNavCode = "system-user-role";
                        var roleListNav = (await _navigationRepository.GetListAsync(x => x.Code == roleListNavCode).ConfigureAwait(false)).FirstOrDefault();
                        if (roleListNav == null)
                        {
                            roleListNav = await _navigationsManager.CreateAsync("角色",
                            roleListNavCode, "", "role", "", "AbpIdentity.Roles", "system_pages_role_index", systemApplicationClient.Id, null, userManageNav.Id,
                            TargetType.DefaultTarget, PageType.Page, true,
                            true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                            await _navigationRepository.InsertAsync(roleListNav, true).ConfigureAwait(false);
                        }

                        // Second child of the user group; 99 places it after the role page's 100.
                        var userListNavCode = "system-user-page";
                        var userListNav = (await _navigationRepository.GetListAsync(x => x.Code == userListNavCode).ConfigureAwait(false)).FirstOrDefault();
                        if (userListNav == null)
                        {
                            userListNav = await _navigationsManager.CreateAsync("用户",
                            userListNavCode, "", "page", "", "AbpIdentity.Users", "system_pages_user_index", systemApplicationClient.Id, null, userManageNav.Id,
                            TargetType.DefaultTarget, PageType.Page, true,
                            true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 99).ConfigureAwait(false);
                            await _navigationRepository.InsertAsync(userListNav, true).ConfigureAwait(false);
                        }
                    }


                    // Applications group under the system root with value 98. It parents three
                    // pages: the application list, the client list and the advert spaces.
                    var applicationManageNavCode = "system-applications";
                    var applicationManageNav = (await _navigationRepository.GetListAsync(x => x.Code == applicationManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                    if (applicationManageNav == null)
                    {
                        applicationManageNav = await _navigationsManager.CreateAsync("系统应用",
                        applicationManageNavCode, "tabler-brand-appstore", "applications", "", "Site.Admin.Applications", "default", systemApplicationClient.Id, null, systermNav.Id,
                        TargetType.DefaultTarget, PageType.Group, true,
                        true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 98).ConfigureAwait(false);
                        await _navigationRepository.InsertAsync(applicationManageNav, true).ConfigureAwait(false);
                    }

                    if (applicationManageNav != null)
                    {
                        // Application list page with value 100, first among the three children of
                        // the applications group.
                        var applicationListNavCode = "system-applications-page";
                        var applicationListNav = (await _navigationRepository.GetListAsync(x => x.Code == applicationListNavCode).ConfigureAwait(false)).FirstOrDefault();
                        if (applicationListNav == null)
                        {
                            applicationListNav = await _navigationsManager.CreateAsync("应用列表",
                            applicationListNavCode, "", "page", "", "Site.Admin.Applications", "system_pages_applications_index", systemApplicationClient.Id, null, applicationManageNav.Id,
                            TargetType.DefaultTarget, PageType.Page, true,
                            true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                            await _navigationRepository.InsertAsync(applicationListNav, true).ConfigureAwait(false);
                        }


                        if (applicationManageNav != null)
                        {
                            // Client and advert pages share the applications group as parent with
                            // the list page, giving sibling values 100, 99 and 98.
                            var applicationClientListNavCode = "system-applications-clients";
                            var applicationClientListNav = (await _navigationRepository.GetListAsync(x => x.Code == applicationClientListNavCode).ConfigureAwait(false)).FirstOrDefault();
                            if (applicationClientListNav == null)
                            {
                                applicationClientListNav = await _navigationsManager.CreateAsync("应用客户端",
                                    applicationClientListNavCode, "", "clients", "", "Site.Admin.ApplicationClients", "system_pages_clients_index", systemApplicationClient.Id, null, applicationManageNav.Id,
                                    TargetType.DefaultTarget, PageType.Page, true,
                                    true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 99).ConfigureAwait(false);
                                await _navigationRepository.InsertAsync(applicationClientListNav, true).ConfigureAwait(false);
                            }

                            // Advert spaces page, the third child of the applications group. It
                            // uses a "site_pages_…" page key even though its parent sits in the
                            // system branch.
                            var advertSpaceListNavCode = "system-applications-adverts-spaces";
                            var advertSpaceListNav = (await _navigationRepository.GetListAsync(x => x.Code == advertSpaceListNavCode).ConfigureAwait(false)).FirstOrDefault();
                            if (advertSpaceListNav == null)
                            {
                                advertSpaceListNav = await _navigationsManager.CreateAsync("客户端广告",
                                    advertSpaceListNavCode, "", "adverts-spaces", "", "Site.Admin.AdvertSpaces", "site_pages_adverts-space_index", systemApplicationClient.Id, null, applicationManageNav.Id,
                                    TargetType.DefaultTarget, PageType.Page, true,
                                    true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 98).ConfigureAwait(false);
                                await _navigationRepository.InsertAsync(advertSpaceListNav, true).ConfigureAwait(false);
                            }
                        }
                    }

                    // Fourth group under the system root with value 97. Its url slot is empty, and
                    // it shares the SettingManagement permission name with the settings page
                    // below.
                    var systemManageNavCode = "system-manage";
                    var systemManageNav = (await _navigationRepository.GetListAsync(x => x.Code == systemManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                    if (systemManageNav == null)
                    {
                        systemManageNav = await _navigationsManager.CreateAsync("系统管理",
                        systemManageNavCode, "tabler-brand-databrick", "", "", "SettingManagement", "default", systemApplicationClient.Id, null, systermNav.Id,
                        TargetType.DefaultTarget, PageType.Group, true,
                        true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 97).ConfigureAwait(false);
                        await _navigationRepository.InsertAsync(systemManageNav, true).ConfigureAwait(false);
                    }

                    if (systemManageNav != null)
                    {
                        // System menu page. The "?Type=system" value in the parameter slot differs
                        // from the "?Type=sites" parameter used for the site menu inside the
                        // module configuration below.
                        var menuManageNavCode = "system-menu-navigations";
                        var menuManageNav = (await _navigationRepository.GetListAsync(x => x.Code == menuManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                        if (menuManageNav == null)
                        {
                            menuManageNav = await _navigationsManager.CreateAsync("系统菜单",
                            menuManageNavCode, "", "navigations", "?Type=system", "Site.Admin.Navigations", "site_pages_navigations_index", systemApplicationClient.Id, null, systemManageNav.Id,
                            TargetType.DefaultTarget, PageType.Page, true,
                            true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 100).ConfigureAwait(false);
                            await _navigationRepository.InsertAsync(menuManageNav, true).ConfigureAwait(false);
                        }

                        // Settings page, second under the system management group.
                        var settingManageNavCode = "system-settings";
                        var settingManageNav = (await _navigationRepository.GetListAsync(x => x.Code == settingManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                        if (settingManageNav == null)
                        {
                            settingManageNav = await _navigationsManager.CreateAsync("系统配置",
                            settingManageNavCode, "tabler-adjustments", "settings", "", "SettingManagement", "system_pages_settings_index", systemApplicationClient.Id, null, systemManageNav.Id,
                            TargetType.DefaultTarget, PageType.Page, true,
                            true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 99).ConfigureAwait(false);
                            await _navigationRepository.InsertAsync(settingManageNav, true).ConfigureAwait(false);
                        }

                        // The code starts with "saas", but the parent is the system management
                        // group. Lookups match this exact string, so it must stay as is for
                        // existing rows to be found.
                        var systemOSSNavCode = "saas-bucket-page";
                        var systemOSSNav = (await _navigationRepository.GetListAsync(x => x.Code == systemOSSNavCode).ConfigureAwait(false)).FirstOrDefault();
                        if (systemOSSNav == null)
                        {
                            systemOSSNav = await _navigationsManager.CreateAsync("系统存储",
                            systemOSSNavCode, "tabler-cloud-data-connection", "bucket/page", "", "Site.Admin.FileServers", "site_pages_bucket_index", systemApplicationClient.Id, null, systemManageNav.Id,
                            TargetType.DefaultTarget, PageType.Page, true, true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 98).ConfigureAwait(false);
                            await _navigationRepository.InsertAsync(systemOSSNav, true).ConfigureAwait(false);
                        }

                        // Audit log page, last under the system management group with value 97.
                        var logManageNavCode = "system-logs";
                        var logManageNav = (await _navigationRepository.GetListAsync(x => x.Code == logManageNavCode).ConfigureAwait(false)).FirstOrDefault();
                        if (logManageNav == null)
                        {
                            logManageNav = await _navigationsManager.CreateAsync("审计日志",
                            logManageNavCode, "tabler-news", "logs", "", "AuditLog.Admin.AuditLog", "system_pages_logs_index", systemApplicationClient.Id, null, systemManageNav.Id,
                            TargetType.DefaultTarget, PageType.Page, true,
                            true, true, string.Empty, string.Empty, "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", string.Empty, 97).ConfigureAwait(false);
                            await _navigationRepository.InsertAsync(logManageNav, true).ConfigureAwait(false);
                        }
                    }

                }
                #endregion
            }

            // Module creation is guarded only by this code. Once any module with code "XTime.Site"
            // exists, changes to the configuration built below never reach that database.
            var module = await _modulesRepository.GetListAsync(x => x.Code == "XTime.Site").ConfigureAwait(false);
            if (module.Any())
            {
                return;
            }
            // Builds the module's own navigation tree in memory. It is serialized to JSON and
            // stored on the module, not inserted as navigation rows.
            var moduleConfig = new ModuleConfig();
            // Four top-level groups are added to this list in order: channels, site, applications
            // and adverts.
            moduleConfig.Navigations = new List<ModuleConfigNavigationsDto>();
            // Code is a fresh Guid string each time this runs, so these entries have no stable
            // key. They are written only once, when the module is first created.
            var chanelNav = new ModuleConfigNavigationsDto
            {

                Title = "频道管理",
                Code = Guid.NewGuid().ToString(),
                ICO = "organization",
                Url = "channels",
                Parameter = string.Empty,
                Permission = "XTime.Admin.Channels",
                PageFilePath = string.Empty,
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 100,
            };
            // Each top-level DTO gets its own child list. Groups use sort 100, and their children
            // use 99 and then 98.
            chanelNav.ChildNavigations = new List<ModuleConfigNavigationsDto>();
            chanelNav.ChildNavigations.Add(new ModuleConfigNavigationsDto
            {

                Title = "频道列表",
                Code = Guid.NewGuid().ToString(),
                ICO = "list",
                Url = string.Empty,
                Parameter = string.Empty,
                Permission = "XTime.Admin.Channels",
                PageFilePath = "/modules/site/pages/channels/index",
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 99,
            });
            moduleConfig.Navigations.Add(chanelNav);

            // The site group has an empty Url and PageFilePath. Its single child carries the page
            // path.
            var siteNav = new ModuleConfigNavigationsDto
            {
                Title = "站点管理",
                Code = Guid.NewGuid().ToString(),
                ICO = "circle",
                Url = string.Empty,
                Parameter = string.Empty,
                Permission = "XTime.Admin.Sites",
                PageFilePath = string.Empty,
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 100,
            };
            siteNav.ChildNavigations = new List<ModuleConfigNavigationsDto>();
            // Points at the system menu page path with Parameter "?Type=sites". The same page thus
            // serves the site menu here and the system menu ("?Type=system") in the navigation
            // rows above.
            siteNav.ChildNavigations.Add(new ModuleConfigNavigationsDto
            {

                Title = "站点菜单",
                Code = Guid.NewGuid().ToString(),
                ICO = "navigations",
                Url = string.Empty,
                Parameter = "?Type=sites",
                Permission = "XTime.Admin.Navigations",
                PageFilePath = "/modules/system/pages/menu/index",
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 99,
            });
            moduleConfig.Navigations.Add(siteNav);


            // Application group whose Url is "applications", the same value its first child uses.
            var applicationNav = new ModuleConfigNavigationsDto
            {
                Title = "站点应用管理",
                Code = Guid.NewGuid().ToString(),
                ICO = "circle",
                Url = "applications",
                Parameter = string.Empty,
                Permission = "XTime.Admin.Applications",
                PageFilePath = string.Empty,
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 100,
            };
            applicationNav.ChildNavigations = new List<ModuleConfigNavigationsDto>();
            applicationNav.ChildNavigations.Add(new ModuleConfigNavigationsDto
            {

                Title = "应用列表",
                Code = Guid.NewGuid().ToString(),
                ICO = "list",
                Url = "applications",
                Parameter = string.Empty,
                Permission = "XTime.Admin.Applications",
                PageFilePath = "/modules/site/pages/applications/index",
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 99,
            });
            // Second child of the application group, sorted 98 after the list's 99. It uses its
            // own ApplicationClients permission name.
            applicationNav.ChildNavigations.Add(new ModuleConfigNavigationsDto
            {

                Title = "客户端列表",
                Code = Guid.NewGuid().ToString(),
                ICO = "list",
                Url = "application-clients",
                Parameter = string.Empty,
                Permission = "XTime.Admin.ApplicationClients",
                PageFilePath = "/modules/site/pages/applications/clients",
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 98,
            });
            moduleConfig.Navigations.Add(applicationNav);

            // Last top-level group. Its child's PageFilePath points into the site module's advert
            // pages.
            var advertSpaceNav = new ModuleConfigNavigationsDto
            {
                Title = "广告管理",
                Code = Guid.NewGuid().ToString(),
                ICO = "system",
                Url = "advert-spaces",
                Parameter = string.Empty,
                Permission = "XTime.Admin.AdvertSpaces",
                PageFilePath = string.Empty,
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 100,
            };
            advertSpaceNav.ChildNavigations = new List<ModuleConfigNavigationsDto>();
            advertSpaceNav.ChildNavigations.Add(new ModuleConfigNavigationsDto
            {

                Title = "广告位列表",
                Code = Guid.NewGuid().ToString(),
                ICO = "list",
                Url = "list",
                Parameter = string.Empty,
                Permission = "XTime.Admin.AdvertSpaces",
                PageFilePath = "/modules/site/pages/advert/advert-spaces",
                TargetType = TargetType.DefaultTarget,
                IsShow = true,
                IsRecommend = true,
                CacheAble = true,
                Highlight = string.Empty,
                Redirect = string.Empty,
                Meta = string.Empty,
                Sort = 99,
            });
            moduleConfig.Navigations.Add(advertSpaceNav);
            // The code "XTime.Site" passed here must match the lookup above; otherwise every run
            // would add another module. The configuration tree is stored as a single JSON string
            // from JsonHelper, and the module is created as Enable and Internal with 10000 as its
            // last argument.
            await _modulesManager.CreateAsync("站点模块", "XTime.Site",
            "站点模块", "站点模块", "admin@admin.com", "admin", "13888888888", string.Empty,
            JsonHelper.SerializeObject(moduleConfig), string.Empty,
            ModuleStatus.Enable, ModuleType.Internal, 10000).ConfigureAwait(false);
        }
        #endregion
    }
}
