/*
 * Creates and updates a site's channels, making sure each code is unique within its site, the site
 * exists, and the channel's module exists with its feature turned on. CreateAsync builds an entity
 * from the given display fields and then runs SetCode, SetSiteId and SetModuleCode. UpdateAsync
 * reruns the code check within the channel's stored site and re-validates the module it already
 * has. Neither method writes to a repository, so callers persist the result.
 */
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Features;
using QuaviNia.XTime.Module.Module;

namespace QuaviNia.XTime.Site.Site.Manager;

/// <summary>
/// 栏目分类管理领域服务
/// </summary>
public class ChannelsManager : DomainService
{
    private readonly IChannelsRepository _channelsRepository;
    private readonly ISitesRepository _sitesRepository;
    private readonly IFeatureChecker _featureChecker;
    private readonly IModulesRepository _modulesRepository;

    public ChannelsManager(
        IChannelsRepository channelsRepository,
        ISitesRepository sitesRepository,
        IFeatureChecker featureChecker,
        IModulesRepository modulesRepository)
    {
        _channelsRepository = channelsRepository;
        _sitesRepository = sitesRepository;
        _featureChecker = featureChecker;
        _modulesRepository = modulesRepository;
    }

    /// <summary>
    /// 创建站点的栏目
    /// </summary>
    /// <param name="code">栏目编码</param>
    /// <param name="title">标题</param>
    /// <param name="subTitle">副标题</param>
    /// <param name="synopsis">简介</param>
    /// <param name="iCO">图标</param>
    /// <param name="thumb">缩略图</param>
    /// <param name="moduleCode">栏目类型</param>
    public async Task<Channels> CreateAsync(
        Guid siteId,
        string code,
        string title,
        string subTitle,
        string synopsis,
        string iCO,
        string thumb,
        string moduleCode,
        string config,
        int sort)
    {
        // SiteId, Code and ModuleCode start empty and sort starts at 0; the setters below fill
        // them, while title and the other display fields go straight into the constructor.
        Channels channel = new(GuidGenerator.Create(), Guid.Empty, string.Empty,
            title, subTitle, synopsis, iCO, thumb, string.Empty, config, 0);
        // SetCode runs before SetSiteId and uses the siteId argument, so a duplicate code is
        // reported before an unknown site.
        await SetCode(channel, code, siteId).ConfigureAwait(false);
        await SetSiteId(channel, siteId).ConfigureAwait(false);
        await SetModuleCode(channel, moduleCode).ConfigureAwait(false);
        channel.SetSort(sort);
        return channel;
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="code">栏目编码</param>
    /// <param name="title">标题</param>
    /// <param name="subTitle">副标题</param>
    /// <param name="synopsis">简介</param>
    /// <param name="iCO">图标</param>
    /// <param name="thumb">缩略图</param>
    public virtual async Task<Channels> UpdateAsync(Channels channel, string code, string title, string subTitle, string synopsis, string iCO, string thumb, string config, int sort)
    {
        if (channel == null)//error
        {
            throw new DataNotExistsErrorException(nameof(channel));
        }

        // The stored SiteId is used, so a channel cannot change site here; the next call passes
        // the channel's own ModuleCode, which only re-checks that its module still exists and is
        // enabled.
        await SetCode(channel, code, channel.SiteId).ConfigureAwait(false);
        //不可更改模块
        await SetModuleCode(channel, channel.ModuleCode).ConfigureAwait(false);
        channel.SetICO(iCO);
        channel.SetThumb(thumb);
        channel.SetSort(sort);
        channel.SetSubTitle(subTitle);
        channel.SetSynopsis(synopsis);
        channel.SetTitle(title);
        channel.SetConfig(config);
        return channel;
    }

    /// <summary>
    /// 设置编码
    /// </summary>
    /// <exception cref="BusinessErrorException"></exception>
    public async Task SetCode(
        [NotNull, Required(ErrorMessage = "{0}不能为空。")] Channels channels,
        [NotNull, Required(ErrorMessage = "{0}不能为空。")][MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")][MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code,
        [NotNull, Required(ErrorMessage = "{0}不能为空。")] Guid siteId)
    {
        // Uniqueness is scoped to one site: the same code may exist in two different sites.
        var model = await _channelsRepository.FirstOrDefaultAsync(x => x.Code == code.Trim() && x.SiteId == siteId).ConfigureAwait(false);
        // Same rule as for categories: on a new entity any match conflicts, otherwise only a match
        // with a different Id does.
        if (string.IsNullOrEmpty(channels.Code))
        {
            if (model != null)//编码已经存在
            {
                throw new DataAlreadyExistsErrorException(nameof(code));
            }
        }
        else
        {
            if (model != null && model.Id != channels.Id)//编码已经存在
            {
                throw new DataAlreadyExistsErrorException(nameof(code));
            }
        }

        // Stores the trimmed code, the value the check used.
        channels.Code = code.Trim();
    }

    /// <summary>
    /// 设置栏目所属站点
    /// </summary>
    /// <param name="siteId">站点</param>
    /// <exception cref="BusinessErrorException"></exception>
    private async Task SetSiteId(
        [NotNull, Required(ErrorMessage = "{0}不能为空。")] Channels channels,
        [NotNull, Required(ErrorMessage = "{0}不能为空。")] Guid siteId)
    {
        // Guid.Empty is rejected without a lookup; any other id must match an existing site.
        if (siteId == Guid.Empty)
        {
            throw new ParameterValueErrorException(nameof (siteId));
        }

        Sites? site = await _sitesRepository.GetAsync(siteId).ConfigureAwait(false);
        if (site == null)//error
        {
            throw new DataNotExistsErrorException(nameof(siteId));
        }

        channels.SiteId = site.Id;
    }

    /// <summary>
    /// 设置栏目所属模块
    /// </summary>
    /// <param name="moduleCode">模块编码</param>
    /// <exception cref="BusinessErrorException"></exception>
    public async Task SetModuleCode(
           [NotNull, Required(ErrorMessage = "{0}不能为空。")] Channels channels,
           [NotNull, Required(ErrorMessage = "{0}不能为空。")] string moduleCode)
    {
        // A null or empty module code fails before any module lookup.
        if (string.IsNullOrEmpty(moduleCode))
        {
            throw new ParameterValueErrorException(nameof(moduleCode));
        }

        //检查模块是否已启动
        var module = await _modulesRepository.FirstOrDefaultAsync(x => x.Code == moduleCode).ConfigureAwait(false);
        // The module must exist with exactly this code.
        if (module == null)
        {
            throw new DataNotExistsErrorException(nameof(moduleCode));
        }

        // The feature is looked up by the module's code as its name, so a module is usable only
        // when that feature is set to a boolean true; bool.TryParse accepts "true" in any letter
        // case.
        var featureSet = await _featureChecker.GetOrNullAsync(module.Code).ConfigureAwait(false);
        // A null or non-boolean value counts as not enabled.
        if (!bool.TryParse(featureSet, out bool enabled) || !enabled)
        {
            throw new ParameterValueErrorException(nameof(featureSet));
        }

        // The argument is stored unchanged, without trimming.
        channels.ModuleCode = moduleCode;
    }
}
