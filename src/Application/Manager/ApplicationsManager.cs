/*
 * Creates and edits Applications, each tied to a site unless it is a BackManagement application.
 * CreateAsync builds a blank entity with a Lock status and Website type and runs SetSiteId to
 * validate the site and type pair. It then runs SetCode for uniqueness, and only after both pass
 * applies name, synopsis, status and sort. UpdateAsync loads a stored application, reruns SetCode
 * so a changed code is checked against other applications, and overwrites the same descriptive
 * fields. Site and type are never changed on update.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Enum;
using QuaviNia.XTime.Site.Exceptions;
using QuaviNia.XTime.Site.Site;
using Status = QuaviNia.XTime.Enum.Status;

namespace QuaviNia.XTime.Site.Application.Manager
{
    /// <summary>
    /// Builds and updates Applications while enforcing site rules and keeping Code unique. As with
    /// clients, a new application is stored only when autoSave is true.
    /// </summary>
    public class ApplicationsManager : DomainService
    {
        /// <summary>
        /// Read only by SetSiteId to load the site an application is attached to.
        /// </summary>
        private readonly ISitesRepository _sitesRepository;
        private readonly IApplicationsRepository _applicationsRepository;

        public ApplicationsManager(ISitesRepository sitesRepository,
                                   IApplicationsRepository applicationsRepository)
        {
            _sitesRepository = sitesRepository;
            _applicationsRepository = applicationsRepository;
        }



        /// <summary>
        /// 创建应用程序
        /// </summary>
        /// <param name="siteId">站点</param>
        /// <param name="name">名称</param>
        /// <param name="code">编码</param>
        /// <param name="synopsis">简介</param>
        /// <param name="status">状态</param>
        /// <param name="type">应用程序类型</param>
        /// <param name="sort">排序</param>
        /// <param name="autoSave">是否自动保存</param>
        /// <returns></returns>
        public async Task<Application.Applications> CreateAsync(Guid? siteId,
                                                                  string name,
                                                                  string code,
                                                                  string synopsis,
                                                                  Status status,
                                                                  ApplicationType type,
                                                                  int sort,
                                                                  bool autoSave = false)
        {
            //校验数据
            var application = new Application.Applications(GuidGenerator.Create(), Guid.Empty, string.Empty, string.Empty, string.Empty, Status.Lock, ApplicationType.Website, 0);
            // Site and type are checked before the code, so a bad site or type throws without
            // querying for the code.
            await SetSiteId(application, siteId, type).ConfigureAwait(false);
            await SetCode(application, code).ConfigureAwait(false);

            //设置其他属性
            application.SetName(name);
            application.SetSynopsis(synopsis);
            application.SetStatus(status);
            application.SetSort(sort);

            if (autoSave)
            {
                // As in ApplicationClientsManager, true makes the insert save at once, and the
                // returned entity replaces the local one.
                application = await _applicationsRepository.InsertAsync(application, true).ConfigureAwait(false);
            }

            return application;
        }

        /// <summary>
        /// 修改应用程序
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="name"></param>
        /// <param name="code"></param>
        /// <param name="synopsis"></param>
        /// <param name="status"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        /// <exception cref="DataNotExistsErrorException"></exception>
        public virtual async Task<Application.Applications> UpdateAsync([Required(ErrorMessage = "{0}不能为空。")] Guid id,
                                                                           string name,
                                                                           string code,
                                                                           string synopsis,
                                                                           Status status,
                                                                           int sort)
        {
            //校验数据
            var application = await _applicationsRepository.GetAsync(id).ConfigureAwait(false);
            if (application == null)
            {
                throw new DataNotExistsErrorException(nameof(application));
            }
            // The loaded entity already has a Code, so SetCode takes its update branch. Example: A
            // has "shop" and B has "blog". Updating A with "blog" finds B and throws before any
            // field changes, while updating A with "shop" passes.
            await SetCode(application, code).ConfigureAwait(false);

            //修改值
            application.SetName(name);
            application.SetSynopsis(synopsis);
            application.SetStatus(status);
            application.SetSort(sort);

            return application;
        }


        /// <summary>
        /// Same rule as ApplicationClientsManager.SetCode: an empty current Code means create, and
        /// the trimmed value is both compared and stored.
        /// </summary>
        public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] Application.Applications application,
                                       [Required(ErrorMessage = "{0}不能为空。")]
                                       [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
                                       [MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
        {
            //判断编码是否已经存在
            var model = await _applicationsRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
            if (string.IsNullOrEmpty(application.Code))
            {
                if (model != null)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }
            else
            {
                if (model != null && model.Id != application.Id)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }

            // Stored only after the checks pass. A null code never gets this far, because Trim in
            // the lookup throws first.
            application.Code = code.Trim();
        }

        private async Task SetSiteId([Required(ErrorMessage = "{0}不能为空。")] Application.Applications application,
                                          [Required(ErrorMessage = "{0}不能为空。")] Guid? siteId,
                                          [Required(ErrorMessage = "{0}不能为空。")] ApplicationType type)
        {
            // A siteId holding Guid.Empty is rejected, while a null siteId passes on to the type
            // rule below.
            if (siteId == Guid.Empty)
            {
                throw new ParameterValueErrorException(nameof(siteId));
            }

            // IsDefined catches integers cast to ApplicationType that match no declared member.
            var check = System.Enum.IsDefined(typeof(ApplicationType), type);
            if (!check)
            {
                throw new ParameterTypeErrorException(nameof(type));
            }

            // Only BackManagement applications may have no site. Example: a null siteId with
            // Website throws on type, and a null siteId with BackManagement stores SiteId as null.
            // Any non-empty siteId with a defined type goes on to the site lookup.
            if (!siteId.HasValue && type != ApplicationType.BackManagement)
            {
                throw new ParameterValueErrorException(nameof(type));
            }

            if (!siteId.HasValue)
            {
                application.SiteId = null;
            }
            else
            {
                var site = await _sitesRepository.GetAsync(siteId.Value).ConfigureAwait(false);
                if (site == null)
                {
                    throw new DataNotExistsErrorException(nameof(site));
                }

                application.SiteId = site.Id;
            }

            // Type is assigned last, so if any check above throws, the entity keeps its previous
            // SiteId and Type.
            application.Type = type;
        }
    }
}
