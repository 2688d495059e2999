/*
 * Creates and updates third-party app configurations, each bound to an existing site and holding a
 * unique Code. CreateAsync builds the entity with a fresh Guid, Guid.Empty as its site and an
 * empty code, then sets the site and the code through the checks here. UpdateAsync takes an entity
 * the caller has already loaded, checks the code and overwrites the other values, leaving the site
 * unchanged. Neither method saves the entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Site.Enum;
using QuaviNia.XTime.Site.Exceptions;
using QuaviNia.XTime.Site.Site;

namespace QuaviNia.XTime.Site.Common.Manager
{
    /// <summary>
    /// 第三方应用配置管理
    /// </summary>
    public class ThirdPartyAppConfigsManager : DomainService
    {
        private readonly ISitesRepository _sitesRepository;
        private readonly IThirdPartyAppConfigsRepository _thirdPartyAppConfigsRepository;

        public ThirdPartyAppConfigsManager(ISitesRepository sitesRepository, IThirdPartyAppConfigsRepository thirdPartyAppConfigsRepository)
        {
            _sitesRepository = sitesRepository;
            _thirdPartyAppConfigsRepository = thirdPartyAppConfigsRepository;
        }

        #region 重载方法
        /// <summary>
        /// 创建数据
        /// </summary>
        /// <param name="siteId">站点ID</param>
        /// <param name="title">标题</param>
        /// <param name="code">编码</param>
        /// <param name="synopsis">简情</param>
        /// <param name="logo">图标</param>
        /// <param name="appID">应用程序ID</param>
        /// <param name="apiKey">APIKey</param>
        /// <param name="secretKey">秘钥</param>
        /// <param name="config">配置</param>
        /// <returns></returns>
        public async Task<ThirdPartyAppConfigs> CreateAsync(Guid siteId, string title, string code, string synopsis, string logo, string appID, string apiKey, string secretKey, string config)
        {
            // Here the descriptive values go straight into the constructor, while UpdateAsync
            // applies them through the entity's setters.
            ThirdPartyAppConfigs model = new ThirdPartyAppConfigs(GuidGenerator.Create(), Guid.Empty, title, string.Empty, synopsis, logo, appID, apiKey, secretKey, config);

            // The site is checked before the code, so an invalid site throws before the code query
            // runs.
            await SetSiteId(model, siteId).ConfigureAwait(false);

            await SetCode(model, code).ConfigureAwait(false);

            return model;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <param name="title">标题</param>
        /// <param name="code">编码</param>
        /// <param name="synopsis">简情</param>
        /// <param name="logo">图标</param>
        /// <param name="appID">应用程序ID</param>
        /// <param name="apiKey">APIKey</param>
        /// <param name="secretKey">秘钥</param>
        /// <param name="config">配置</param>
        /// <returns></returns>
        public async Task<ThirdPartyAppConfigs> UpdateAsync(ThirdPartyAppConfigs model, string title, string code, string synopsis, string logo, string appID, string apiKey, string secretKey, string config)
        {
            // The code check runs first, so a clash throws before any other field is overwritten.
            await SetCode(model, code).ConfigureAwait(false);

            model.SetTitle(title);
            model.SetSynopsis(synopsis);
            model.SetLogo(logo);
            model.SetAppID(appID);
            model.SetAPIKey(apiKey);
            model.SetSecretKey(secretKey);
            model.SetConfig(config);

            return model;
        }

        /// <summary>
        /// 设置站点
        /// </summary>
        /// <param name="thirdPartyAppConfigs">实体对象</param>
        /// <param name="siteId">站点ID</param>
        /// <returns></returns>
        public async Task SetSiteId([Required(ErrorMessage = "{0}不能为空。")] ThirdPartyAppConfigs thirdPartyAppConfigs, [Required(ErrorMessage = "{0}不能为空。")] Guid siteId)
        {
            // Guid.Empty is rejected without querying.
            if (siteId == Guid.Empty)
            {
                throw new ParameterValueErrorException(nameof(siteId));
            }
            var site = await _sitesRepository.GetAsync(siteId).ConfigureAwait(false);
            if (site == null)
            {
                throw new DataNotExistsErrorException(nameof(siteId));
            }
            // The id written here is the one read back from the loaded site.
            thirdPartyAppConfigs.SiteId = site.Id;
        }

        /// <summary>
        /// 设置编码
        /// </summary>
        /// <param name="thirdPartyAppConfigs">实体对象</param>
        /// <param name="code">编码</param>
        /// <returns></returns>
        public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] ThirdPartyAppConfigs thirdPartyAppConfigs, [Required(ErrorMessage = "{0}不能为空。"), MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。"), MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
        {
            ThirdPartyAppConfigs model = await _thirdPartyAppConfigsRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
            // An empty Code, as CreateAsync leaves it, means any stored match is a clash.
            if (string.IsNullOrEmpty(thirdPartyAppConfigs.Code))
            {
                if (model != null)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }
            else
            {
                // For an entity that already has a code, only a match on its own id passes.
                // Example: config A holds "wx-app"; saving A again with "wx-app" finds A and
                // passes, while giving A a code held by config B throws
                // DataAlreadyExistsErrorException.
                if (model != null && model.Id != thirdPartyAppConfigs.Id)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }
            // Assigned only after the checks pass, and the trimmed text is what the next lookup
            // compares against.
            thirdPartyAppConfigs.Code = code.Trim();
        }
        #endregion
    }
}
