/*
 * Seeds host-level data for the system admin back end when ABP runs its data seeders. It creates
 * one system-type application, one client for it, and a three-root tree of admin menu navigations
 * bound to that client. It then creates a module record whose serialized config carries its own
 * navigation tree. SeedAsync works top-down because each step needs the Id of the row made before
 * it: the client needs the application's Id, every navigation needs the client's Id, and child
 * navigations need their parent's Id. Every row is looked up before it is created, so repeated
 * runs add only what is absent and never update rows already there.
 */
using Volo.Abp;
using Volo.Abp.Application.Services;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Helper;
using QuaviNia.XTime.Module.Dtos;
using QuaviNia.XTime.Module.Enum.Module.Modules;
using QuaviNia.XTime.Module.Module;
using QuaviNia.XTime.Module.Module.Manager;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Application.Manager;
using QuaviNia.XTime.Site.Enum;

namespace QuaviNia.XTime.Site.Settings;

/// <summary>
/// Registered as a transient IDataSeedContributor, so ABP's data seeder resolves it and calls
/// SeedAsync. Deriving from ApplicationService gives it the CurrentTenant member that SeedAsync
/// switches.
/// </summary>
public class ModulesDataSeedContributor : ApplicationService, IDataSeedContributor, ITransientDependency
{
    /// <summary>
    /// Managers build entities and repositories look them up and persist them. Each entity kind
    /// goes through its manager's CreateAsync and then its repository's InsertAsync. None of these
    /// fields is reassigned after construction.
    /// </summary>
    private readonly ModulesManager _modulesManager;
    private readonly IModulesRepository _modulesRepository;
    private readonly NavigationsManager _navigationsManager;
    private readonly IApplicationsRepository _applicationsRepository;
    private readonly IApplicationClientsRepository _applicationsClientsRepository;
    private readonly ApplicationsManager _applicationsManager;
    private readonly ApplicationClientsManager _applicationClientsManager;
    private readonly INavigationsRepository _navigationRepository;
    /// <summary>
    /// Used only to switch off the ISoftDelete filter around the whole seed. While it is off, every
    /// lookup below also sees soft-deleted rows.
    /// </summary>
    private readonly IDataFilter _dataFilter;


    /// <summary>
    /// Only stores the injected services and does no work, so nothing is read or written until
    /// SeedAsync runs.
    /// </summary>
    public ModulesDataSeedContributor(ModulesManager modulesManager, IModulesRepository modulesRepository, NavigationsManager navigationsManager, IApplicationsRepository applicationsRepository, IApplicationClientsRepository applicationClientsRepository, ApplicationsManager applicationsManager, ApplicationClientsManager applicationClientsManager, INavigationsRepository navigationsRepository, IDataFilter dataFilter)
    {
        this._modulesManager = modulesManager;
        this._modulesRepository = modulesRepository;
        this._navigationsManager = navigationsManager;
        this._applicationsRepository = applicationsRepository;
        this._applicationsClientsRepository = applicationClientsRepository;
        this._applicationsManager = applicationsManager;
        this._applicationClientsManager = applicationClientsManager;
        this._navigationRepository = navigationsRepository;
        this._dataFilter = dataFilter;
    }

    /// <summary>
    /// Changes the current tenant to null, the host, so every query and insert targets host data;
    /// the context argument is not read. The order is: ensure the application, ensure its client,
    /// ensure the navigations, then insert the site module unless it exists. Traced on an empty
    /// database, every lookup returns null, so one application, one client, 20 navigations (2 under
    /// site, 3 under saas, 15 under system) and one module are created. On a later run every lookup
    /// finds its row and the module check returns early.
    /// </summary>
    public async Task SeedAsync(DataSeedContext context)
    {
        // 确保是系统租户环境
        CurrentTenant.Change(null);

        // 禁用软删除过滤器来查询所有数据（包括已删除的）
        using (this._dataFilter.Disable<ISoftDelete>())
        {
            // ==================== 处理应用（Applications）初始化 ====================

            Applications? systemApplication = null;

            // These stay null only if both a lookup and its create yield nothing. The blocks below
            // test the application, the client and most parent navigations for null before reading
            // their Ids.
            ApplicationClients? systemApplicationClient = null;

            // 检查是否存在系统应用
            systemApplication = await this._applicationsRepository.FirstOrDefaultAsync(x => x.Type == ApplicationType.System).ConfigureAwait(false);

            // 如果不存在系统应用，则创建
            if (systemApplication == null)
            {
                // 创建系统应用（参数：名称、编码、标题、状态、类型、优先级）
                systemApplication = await this._applicationsManager.CreateAsync(name: "系统管理后台", code: "SystemManage", title: "系统管理后台", status: Status.Enabled, type: ApplicationType.System, priority: 10000).ConfigureAwait(false);

                // 保存到数据库
                systemApplication = await _applicationsRepository.InsertAsync(systemApplication, autoSave: true).ConfigureAwait(false);
            }

            // The lookup above matches any application of System type by type, not by code, and
            // with the filter off it can return a soft-deleted one. In that case nothing new is
            // created and that row's Id is used from here on. A newly created application gets
            // priority 10000 and is saved at once with autoSave: true.
            if (systemApplication != null)
            {
                // The client is found by ApplicationId alone. Any existing client of that
                // application, whatever its code, stops a new one being made and becomes the owner
                // of every navigation below.
                systemApplicationClient = await this._applicationsClientsRepository.FirstOrDefaultAsync(x => x.ApplicationId == systemApplication.Id).ConfigureAwait(false);

                // The new client's code is SystemManageWeb, and the module config near the end
                // names the client by that same string in ApplicationClientCode, so the two must
                // change together. Its IP whitelist, description and URLs are empty, and its
                // settings are an empty JSON object.
                if (systemApplicationClient == null)
                {
                    // 创建应用客户端
                    systemApplicationClient = await _applicationClientsManager.CreateAsync(applicationId: systemApplication.Id, name: "系统管理后台Web", code: "SystemManageWeb", clientId: "系统管理后台Web", ipWhitelist: String.Empty, settings: "{}", status: Status.Enabled, description: string.Empty, frontUrl: string.Empty, backendUrl: string.Empty).ConfigureAwait(false);

                    // 保存到数据库
                    systemApplicationClient = await _applicationsClientsRepository.InsertAsync(systemApplicationClient, autoSave: true).ConfigureAwait(false);
                }
            }

            // Without a client the whole navigation block is skipped. Module seeding below still
            // runs because it sits outside this block.
            if (systemApplicationClient != null)
            {
                // Every navigation below follows one pattern: a fixed code, a lookup by that code,
                // and a create-then-insert only when nothing matches. The lookup filters on Code
                // alone, across all clients and including soft-deleted rows. So a row with the
                // same code, even a deleted one or one on another client, keeps this one from
                // being created, and edits to the values here never reach rows that already exist.
                var siteManageNavCode = "site-manage";

                var siteManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == siteManageNavCode).ConfigureAwait(false);

                // Roots pass parentId null with TargetType.Blank and PageType.Directory, and their
                // sort values are 100 here, 99 for saas and 98 for system. TargetType and PageType
                // are passed positionally after named arguments, which C# accepts only while they
                // stay in their declared positions.
                if (siteManageNav == null)
                {
                    // 按钮菜单参数：标题、编码、图标、URL、URL参数、权限标识、页面文件路径、应用编码、模块编码、父级编码、目标类型、页面类型、是否显示、是否推荐、是否缓存
                    siteManageNav = await this._navigationsManager.CreateAsync(title: "站点", code: siteManageNavCode, ico: "tabler-sitemap", url: "manage", parameter: String.Empty, permission: "Site.Admin.Sites", pageFileUrl: "default", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: null, TargetType.Blank, PageType.Directory, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);


                    // Navigations are inserted without autoSave, unlike the application and
                    // client. The child created next reads siteManageNav.Id straight from the
                    // returned entity, so it relies on that Id already being set on the entity
                    // before any save.
                    siteManageNav = await this._navigationRepository.InsertAsync(siteManageNav).ConfigureAwait(false);
                }

                // If the parent is still null, nothing under it is created.
                if (siteManageNav != null)
                {
                    var siteListNavCode = "site-list";

                    var siteListNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == siteListNavCode).ConfigureAwait(false);

                    if (siteListNav == null)
                    {
                        // A leaf with PageType.Link and a concrete page file path. It shares its
                        // parent's Site.Admin.Sites permission, and its sort of 100 only orders it
                        // among its own siblings.
                        siteListNav = await this._navigationsManager.CreateAsync(title: "站点列表", code: siteListNavCode, ico: String.Empty, url: "page", parameter: String.Empty, permission: "Site.Admin.Sites", pageFileUrl: "site_pages_manage_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: siteManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);


                        siteListNav = await this._navigationRepository.InsertAsync(siteListNav).ConfigureAwait(false);
                    }
                }

                // The saas root is checked independently of the site root, so a missing site root
                // does not stop it. Its permission name is the one used by ABP's tenant management
                // module.
                var saasManageNavCode = "saas";

                var saasManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == saasManageNavCode).ConfigureAwait(false);

                if (saasManageNav == null)
                {
                    // 按钮菜单参数：标题、编码、图标、URL、URL参数、权限标识、页面文件路径、应用编码、模块编码、父级编码、目标类型、页面类型、是否显示、是否推荐、是否缓存
                    saasManageNav = await this._navigationsManager.CreateAsync(title: "SAAS", code: saasManageNavCode, ico: "", url: "saas", parameter: String.Empty, permission: "AbpTenantManagement.Tenants", pageFileUrl: string.Empty, applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: null, TargetType.Blank, PageType.Directory, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 99).ConfigureAwait(false);


                    saasManageNav = await this._navigationRepository.InsertAsync(saasManageNav).ConfigureAwait(false);
                }

                if (saasManageNav != null)
                {
                    // saas-tenant is a PageType.Default group under the saas root, with a page
                    // file path of default and its own icon.
                    var tenantManageNavCode = "saas-tenant";

                    var tenantManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == tenantManageNavCode).ConfigureAwait(false);

                    if (tenantManageNav == null)
                    {
                        tenantManageNav = await this._navigationsManager.CreateAsync(title: "租户管理", code: tenantManageNavCode, ico: "tabler-server-cog", url: "tenant", parameter: string.Empty, permission: "AbpTenantManagement.Tenants", pageFileUrl: "default", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: saasManageNav.Id, TargetType.Link, PageType.Default, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);


                        tenantManageNav = await this._navigationRepository.InsertAsync(tenantManageNav).ConfigureAwait(false);
                    }

                    // The parent of this Link leaf is tenantManageNav, not the saas root, which
                    // gives the three levels saas, saas-tenant and saas-tenant-page.
                    var tenantListNavCode = "saas-tenant-page";

                    var tenantListNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == tenantListNavCode).ConfigureAwait(false);

                    if (tenantListNav == null)
                    {
                        tenantListNav = await this._navigationsManager.CreateAsync(title: "租户列表", code: tenantListNavCode, ico: String.Empty, url: "page", parameter: String.Empty, permission: "AbpTenantManagement.Tenants", pageFileUrl: "system_pages_tenants_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: tenantManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);


                        tenantListNav = await this._navigationRepository.InsertAsync(tenantListNav).ConfigureAwait(false);
                    }
                }

                // The system root has an empty permission and page file path, unlike the other two
                // roots. It gathers four groups (organize, user, applications and system-manage)
                // with sorts 100 down to 97.
                var systermNavCode = "system";

                var systermNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == systermNavCode).ConfigureAwait(false);

                if (systermNav == null)
                {
                    // 按钮菜单参数：标题、编码、图标、URL、URL参数、权限标识、页面文件路径、应用编码、模块编码、父级编码、目标类型、页面类型、是否显示、是否推荐、是否缓存
                    systermNav = await this._navigationsManager.CreateAsync(title: "系统", code: systermNavCode, ico: "", url: "system", parameter: string.Empty, permission: "", pageFileUrl: "", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: null, TargetType.Blank, PageType.Directory, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 98).ConfigureAwait(false);


                    systermNav = await this._navigationRepository.InsertAsync(systermNav).ConfigureAwait(false);
                }

                if (systermNav != null)
                {
                    var organizeManageNavCode = "system-organize";

                    var organizeManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == organizeManageNavCode).ConfigureAwait(false);

                    if (organizeManageNav == null)
                    {
                        // Group and leaf beneath it share the Company.Admin.OrganizationUnits
                        // permission.
                        organizeManageNav = await this._navigationsManager.CreateAsync(title: "组织管理", code: organizeManageNavCode, ico: "tabler-cpu", url: "organize", parameter: "", permission: "Company.Admin.OrganizationUnits", pageFileUrl: "default", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: systermNav.Id, TargetType.Link, PageType.Default, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);

                        organizeManageNav = await this._navigationRepository.InsertAsync(organizeManageNav).ConfigureAwait(false);
                    }

                    if (organizeManageNav != null)
                    {
                        var organizeListNavCode = "system-organize-page";

                        var organizeListNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == organizeListNavCode).ConfigureAwait(false);

                        if (organizeListNav == null)
                        {
                            // One of only two navigations with a non-empty parameter; ?a=1&b=2&c=3
                            // is stored exactly as written.
                            organizeListNav = await this._navigationsManager.CreateAsync(title: "组织", code: organizeListNavCode, ico: "", url: "page", parameter: "?a=1&b=2&c=3", permission: "Company.Admin.OrganizationUnits", pageFileUrl: "system_pages_organization_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: organizeManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);


                            organizeListNav = await this._navigationRepository.InsertAsync(organizeListNav).ConfigureAwait(false);
                        }
                    }

                    var userManageNavCode = "system-user";

                    var userManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == userManageNavCode).ConfigureAwait(false);

                    if (userManageNav == null)
                    {
                        // This group holds two leaves with different permissions: the role leaf
                        // needs AbpIdentity.Roles and the user leaf AbpIdentity.Users, both names
                        // from ABP's identity module.
                        userManageNav = await this._navigationsManager.CreateAsync(title: "用户管理", code: userManageNavCode, ico: "tabler-user-cog", url: "user", parameter: "", permission: "AbpIdentity.Users", pageFileUrl: "default", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: systermNav.Id, TargetType.Link, PageType.Default, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 99).ConfigureAwait(false);


                        userManageNav = await this._navigationRepository.InsertAsync(userManageNav).ConfigureAwait(false);
                    }

                    if (userManageNav != null)
                    {
                        var roleListNavCode = "system-user-role";

                        var roleListNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == roleListNavCode).ConfigureAwait(false);

                        if (roleListNav == null)
                        {
                            // Its parent is userManageNav, so roles sit beside the user list
                            // rather than in a group of their own.
                            roleListNav = await this._navigationsManager.CreateAsync(title: "角色", code: roleListNavCode, ico: "", url: "role", parameter: "", permission: "AbpIdentity.Roles", pageFileUrl: "system_pages_role_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: userManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);


                            roleListNav = await this._navigationRepository.InsertAsync(roleListNav).ConfigureAwait(false);
                        }

                        var userListNavCode = "system-user-page";

                        var userListNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == userListNavCode).ConfigureAwait(false);

                        if (userListNav == null)
                        {

                            userListNav = await this._navigationsManager.CreateAsync(title: "用户", code: userListNavCode, ico: "", url: "page", parameter: "", permission: "AbpIdentity.Users", pageFileUrl: "system_pages_user_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: userManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 99).ConfigureAwait(false);


                            userListNav = await this._navigationRepository.InsertAsync(userListNav).ConfigureAwait(false);
                        }
                    }

                    var applicationManageNavCode = "system-applications";

                    var applicationManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == applicationManageNavCode).ConfigureAwait(false);

                    if (applicationManageNav == null)
                    {
                        // Applications group with sort 98 and permission Site.Admin.Applications.
                        // Its three leaves take sorts 100, 99 and 98 in creation order.
                        applicationManageNav = await this._navigationsManager.CreateAsync(title: "系统应用", code: applicationManageNavCode, ico: "tabler-brand-appstore", url: "applications", parameter: "", permission: "Site.Admin.Applications", pageFileUrl: "default", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: systermNav.Id, TargetType.Link, PageType.Default, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 98).ConfigureAwait(false);


                        applicationManageNav = await this._navigationRepository.InsertAsync(applicationManageNav).ConfigureAwait(false);
                    }

                    if (applicationManageNav != null)
                    {
                        var applicationListNavCode = "system-applications-page";

                        var applicationListNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == applicationListNavCode).ConfigureAwait(false);

                        if (applicationListNav == null)
                        {
                            applicationListNav = await this._navigationsManager.CreateAsync(title: "应用列表", code: applicationListNavCode, ico: "", url: "page", parameter: "", permission: "Site.Admin.Applications", pageFileUrl: "system_pages_applications_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: applicationManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);


                            applicationListNav = await this._navigationRepository.InsertAsync(applicationListNav).ConfigureAwait(false);
                        }

                        if (applicationManageNav != null)
                        {
                            var applicationClientListNavCode = "system-applications-clients";

                            var applicationClientListNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == applicationClientListNavCode).ConfigureAwait(false);

                            if (applicationClientListNav == null)
                            {
                                // This leaf needs Site.Admin.ApplicationClients, a different
                                // permission from its group's.
                                applicationClientListNav = await this._navigationsManager.CreateAsync(title: "应用客户端", code: applicationClientListNavCode, ico: "", url: "clients", parameter: "", permission: "Site.Admin.ApplicationClients", pageFileUrl: "system_pages_clients_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: applicationManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 99).ConfigureAwait(false);


                                applicationClientListNav = await this._navigationRepository.InsertAsync(applicationClientListNav).ConfigureAwait(false);
                            }

                            var advertSpaceListNavCode = "system-applications-adverts-spaces";

                            var advertSpaceListNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == advertSpaceListNavCode).ConfigureAwait(false);

                            if (advertSpaceListNav == null)
                            {
                                // Hangs under the same applicationManageNav as the application
                                // list. Its page file path uses the site_pages prefix while its
                                // two siblings use system_pages.
                                advertSpaceListNav = await this._navigationsManager.CreateAsync(title: "客户端广告", code: advertSpaceListNavCode, ico: "", url: "adverts-spaces", parameter: "", permission: "Site.Admin.AdvertSpaces", pageFileUrl: "site_pages_adverts-space_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: applicationManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 98).ConfigureAwait(false);


                                advertSpaceListNav = await this._navigationRepository.InsertAsync(advertSpaceListNav).ConfigureAwait(false);
                            }
                        }
                    }

                    var systemManageNavCode = "system-manage";

                    var systemManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == systemManageNavCode).ConfigureAwait(false);

                    if (systemManageNav == null)
                    {
                        // Last group under the system root, with sort 97. Its four leaves are
                        // system-menu-navigations, system-settings, saas-bucket-page and
                        // system-logs, sorted 100 down to 97.
                        systemManageNav = await this._navigationsManager.CreateAsync(title: "系统管理", code: systemManageNavCode, ico: "tabler-brand-databrick", url: "manage", parameter: "", permission: "Site.Admin.Setting", pageFileUrl: "default", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: systermNav.Id, TargetType.Link, PageType.Default, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 97).ConfigureAwait(false);


                        systemManageNav = await this._navigationRepository.InsertAsync(systemManageNav).ConfigureAwait(false);
                    }

                    if (systemManageNav != null)
                    {
                        var menuManageNavCode = "system-menu-navigations";

                        var menuManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == menuManageNavCode).ConfigureAwait(false);

                        if (menuManageNav == null)
                        {
                            // Passes ?Type=system as its parameter. The module config below holds
                            // navigates entries with ?Type=system and ?Type=sites, but those are
                            // never inserted as navigation rows by this seed.
                            menuManageNav = await this._navigationsManager.CreateAsync(title: "系统菜单", code: menuManageNavCode, ico: "", url: "navigations", parameter: "?Type=system", permission: "Site.Admin.HostNavigations", pageFileUrl: "site_pages_navigations_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: systemManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 100).ConfigureAwait(false);


                            menuManageNav = await this._navigationRepository.InsertAsync(menuManageNav).ConfigureAwait(false);
                        }

                        var settingManageNavCode = "system-settings";

                        var settingManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == settingManageNavCode).ConfigureAwait(false);

                        if (settingManageNav == null)
                        {
                            // Shares Site.Admin.Setting with its parent group, while its three
                            // siblings each use a different permission.
                            settingManageNav = await this._navigationsManager.CreateAsync(title: "系统配置", code: settingManageNavCode, ico: "", url: "settings", parameter: "", permission: "Site.Admin.Setting", pageFileUrl: "system_pages_settings_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: systemManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 99).ConfigureAwait(false);


                            settingManageNav = await this._navigationRepository.InsertAsync(settingManageNav).ConfigureAwait(false);
                        }

                        // This code starts with saas- although the row sits under system-manage.
                        // The lookup matches the code, not the position, so renaming it would seed
                        // a second row on a database that already has the old one.
                        var systemOSSNavCode = "saas-bucket-page";

                        var systemOSSNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == systemOSSNavCode).ConfigureAwait(false);

                        if (systemOSSNav == null)
                        {
                            systemOSSNav = await this._navigationsManager.CreateAsync(title: "系统存储", code: systemOSSNavCode, ico: "tabler-cloud-data-connection", url: "bucket/page", parameter: "", permission: "Site.Admin.FileServers", pageFileUrl: "site_pages_bucket_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: systemManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 98).ConfigureAwait(false);


                            systemOSSNav = await this._navigationRepository.InsertAsync(systemOSSNav).ConfigureAwait(false);
                        }

                        var logManageNavCode = "system-logs";

                        var logManageNav = await this._navigationRepository.FirstOrDefaultAsync(x => x.Code == logManageNavCode).ConfigureAwait(false);

                        if (logManageNav == null)
                        {
                            // Needs AuditLog.Admin.AuditLog, and its sort of 97 places it last
                            // among the four leaves.
                            logManageNav = await this._navigationsManager.CreateAsync(title: "审计日志", code: logManageNavCode, ico: "tabler-news", url: "logs", parameter: "", permission: "AuditLog.Admin.AuditLog", pageFileUrl: "system_pages_logs_index", applicationClientId: systemApplicationClient.Id, applicationModuleId: null, parentId: systemManageNav.Id, TargetType.Link, PageType.Link, isShow: true, isRecommend: true, cacheAble: true, highlight: String.Empty, redirect: String.Empty, meta: "{ \"tips\":{\"title\":\"\",\"content\":\"\"}}", tenantId: string.Empty, sort: 97).ConfigureAwait(false);


                            logManageNav = await this._navigationRepository.InsertAsync(logManageNav).ConfigureAwait(false);
                        }
                    }
                }
            }

            // Module seeding runs whether or not navigations were seeded. GetListAsync loads every
            // row with code XTime.Site, soft-deleted ones included, and any match ends the method,
            // so a deleted module is not recreated.
            var module = await this._modulesRepository.GetListAsync(x => x.Code == "XTime.Site").ConfigureAwait(false);

            if (module.Any())
            {
                // Returning here still leaves the using block, so the soft-delete filter is
                // restored.
                return;
            }

            // The config is built only in memory and stored as one JSON string on the module row;
            // none of its entries becomes a navigation row here.
            ModuleConfig moduleConfig = new ModuleConfig();

            List<ModuleConfigNavigationsDto> systemNavigations = new List<ModuleConfigNavigationsDto>();

            // Each entry's Code is a fresh GUID, so the codes differ on every database and never
            // match the fixed codes of the navigations above. Because the module is written only
            // once, the codes are not regenerated on later runs.
            ModuleConfigNavigationsDto siteNav = new ModuleConfigNavigationsDto() { Title = "站点", Code = Guid.NewGuid().ToString(), ICO = "", Url = "system", Parameter = string.Empty, Permission = "Site.Admin.Sites", PageFilePath = "", TargetType = TargetType.Link, PageType = PageType.Directory, IsShow = true, IsRecommend = true, CacheAble = true, Highlight = String.Empty, Redirect = String.Empty, Meta = string.Empty, Sort = 100 };

            // The list is assigned before any Add. siteNav ends with three children: a channels
            // leaf with sort 99, applicationNav with 98, and a site menu leaf with 97.
            siteNav.ChildNavigations = new List<ModuleConfigNavigationsDto>();

            siteNav.ChildNavigations.Add(new ModuleConfigNavigationsDto() { Title = "频道管理", Code = Guid.NewGuid().ToString(), ICO = "", Url = "page", Parameter = string.Empty, Permission = "Site.Admin.Channels", PageFilePath = "site_pages_channels_index", TargetType = TargetType.Link, PageType = PageType.Link, IsShow = true, IsRecommend = true, CacheAble = true, Highlight = String.Empty, Redirect = String.Empty, Meta = string.Empty, Sort = 99 });

            // A PageType.Default group nested under siteNav with its own icon and page file path
            // of default.
            ModuleConfigNavigationsDto applicationNav = new ModuleConfigNavigationsDto() { Title = "应用管理", Code = Guid.NewGuid().ToString(), ICO = "tabler-brand-appstore", Url = "applications", Parameter = string.Empty, Permission = "Site.Admin.Applications", PageFilePath = "default", TargetType = TargetType.Link, PageType = PageType.Default, IsShow = true, IsRecommend = true, CacheAble = true, Highlight = String.Empty, Redirect = String.Empty, Meta = string.Empty, Sort = 98 };

            applicationNav.ChildNavigations = new List<ModuleConfigNavigationsDto>();

            // All four leaves of applicationNav carry sort 99, so sort alone does not settle their
            // order; their list order is the order of these Add calls.
            applicationNav.ChildNavigations.Add(new ModuleConfigNavigationsDto() { Title = "应用列表", Code = Guid.NewGuid().ToString(), ICO = "", Url = "page", Parameter = string.Empty, Permission = "Site.Admin.Applications", PageFilePath = "system_pages_applications_index", TargetType = TargetType.Link, PageType = PageType.Link, IsShow = true, IsRecommend = true, CacheAble = true, Highlight = String.Empty, Redirect = String.Empty, Meta = string.Empty, Sort = 99 });

            applicationNav.ChildNavigations.Add(new ModuleConfigNavigationsDto() { Title = "应用客户端", Code = Guid.NewGuid().ToString(), ICO = "", Url = "clients", Parameter = string.Empty, Permission = "Site.Admin.ApplicationClients", PageFilePath = "system_pages_clients_index", TargetType = TargetType.Link, PageType = PageType.Link, IsShow = true, IsRecommend = true, CacheAble = true, Highlight = String.Empty, Redirect = String.Empty, Meta = string.Empty, Sort = 99 });

            applicationNav.ChildNavigations.Add(new ModuleConfigNavigationsDto() { Title = "客户端广告", Code = Guid.NewGuid().ToString(), ICO = "", Url = "adverts-spaces", Parameter = string.Empty, Permission = "Site.Admin.AdvertSpaces", PageFilePath = "site_pages_adverts-space_index", TargetType = TargetType.Link, PageType = PageType.Link, IsShow = true, IsRecommend = true, CacheAble = true, Highlight = String.Empty, Redirect = String.Empty, Meta = string.Empty, Sort = 99 });

            // Uses url navigates with ?Type=sites and the same page file path as the site menu
            // entry below, which passes ?Type=system instead.
            applicationNav.ChildNavigations.Add(new ModuleConfigNavigationsDto() { Title = "应用菜单", Code = Guid.NewGuid().ToString(), ICO = "", Url = "navigates", Parameter = "?Type=sites", Permission = "Site.Admin.Navigations", PageFilePath = "site_pages_navigations_index", TargetType = TargetType.Link, PageType = PageType.Link, IsShow = true, IsRecommend = true, CacheAble = true, Highlight = String.Empty, Redirect = String.Empty, Meta = string.Empty, Sort = 99 });

            // Added between the channels leaf and the site menu leaf, which fixes its place in the
            // serialized list.
            siteNav.ChildNavigations.Add(applicationNav);

            siteNav.ChildNavigations.Add(new ModuleConfigNavigationsDto() { Title = "站点菜单", Code = Guid.NewGuid().ToString(), ICO = "", Url = "navigates", Parameter = "?Type=system", Permission = "Site.Admin.Navigations", PageFilePath = "site_pages_navigations_index", TargetType = TargetType.Link, PageType = PageType.Link, IsShow = true, IsRecommend = true, CacheAble = true, Highlight = String.Empty, Redirect = String.Empty, Meta = string.Empty, Sort = 97 });

            // The tree has a single root, siteNav; its children and their children are reached
            // through ChildNavigations.
            systemNavigations.Add(siteNav);

            // Binds the tree to a client by code string, not by Id, so SystemManageWeb must equal
            // the code given to the client created above. IsHost is true, the same host scope this
            // seed runs under.
            ModuleConfigNavigation navigationSystem = new ModuleConfigNavigation() { ApplicationClientCode = "SystemManageWeb", IsHost = true, Navigations = systemNavigations };

            // ClientNavigations is added to without being assigned here, so it must already hold a
            // list when ModuleConfig is constructed.
            moduleConfig.ClientNavigations.Add(navigationSystem);

            // Serializes the config with JsonHelper into jsonModuleConfig. The module is created
            // as installed and of System type, with the same priority of 10000 as the system
            // application, and its contact fields are fixed literals.
            var siteModule = await _modulesManager.CreateAsync(name: "站点模块", code: "XTime.Site", title: "站点模块", description: "站点模块", email: "admin@admin.com", userName: "admin", phoneNumber: "13888888888", icon: string.Empty, jsonModuleConfig: JsonHelper.SerializeObject(moduleConfig), bannerImage: string.Empty, status: ModuleStatus.Installed, type: ModuleType.System, priority: 10000).ConfigureAwait(false);

            // Inserted without autoSave, so it is written when ABP's surrounding unit of work
            // saves its changes.
            await this._modulesRepository.InsertAsync(siteModule).ConfigureAwait(false);
        }

    }
}
