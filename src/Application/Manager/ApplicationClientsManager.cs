/*
 * Creates and edits ApplicationClients, each belonging to an existing application. CreateAsync
 * first builds the entity with empty name, code, synopsis and config and a Lock status. It then
 * runs SetCode for the uniqueness check and SetApplicationId to copy the parent application's Id
 * and SiteId, and only after both pass applies the caller's values through the entity setters.
 * UpdateAsync loads a stored client and overwrites its descriptive, SEO and logo fields but leaves
 * Code and the application link as they are.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Application.Manager
{
    /// <summary>
    /// Builds and updates ApplicationClients while keeping Code unique and the application
    /// reference valid. CreateAsync stores the new client only when autoSave is true; otherwise
    /// entities are returned without being saved.
    /// </summary>
    public class ApplicationClientsManager : DomainService
    {
        /// <summary>
        /// Read only by SetApplicationId to confirm the parent application exists and to take its
        /// SiteId.
        /// </summary>
        private readonly IApplicationsRepository _applicationsRepository;
        /// <summary>
        /// Serves the code uniqueness lookup in SetCode, the load in UpdateAsync and the optional
        /// insert in CreateAsync.
        /// </summary>
        private readonly IApplicationClientsRepository _applicationClientsRepository;

        public ApplicationClientsManager(IApplicationsRepository applicationsRepository,
                                         IApplicationClientsRepository applicationClientsRepository)
        {
            _applicationsRepository = applicationsRepository;
            _applicationClientsRepository = applicationClientsRepository;
        }


        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="applicationId">应用程序Id</param>
        /// <param name="name">名称</param>
        /// <param name="code">编码</param>
        /// <param name="synopsis">简介</param>
        /// <param name="logo">logo</param>
        /// <param name="config">配置信息</param>
        /// <param name="status">状态</param>
        /// <param name="seoTitle">SEO标题</param>
        /// <param name="seoKeyword">SEO关键词</param>
        /// <param name="seoDescription">SEO简介</param>
        /// <param name="sort">排序</param>
        /// <param name="autoSave">自动保存</param>
        /// <returns></returns>
        public async Task<ApplicationClients> CreateAsync(Guid applicationId,
                                                             string name,
                                                             string code,
                                                             string synopsis,
                                                             string logo,
                                                             string config,
                                                             Status status,
                                                             string seoTitle,
                                                             string seoKeyword,
                                                             string seoDescription,
                                                             int sort,
                                                             bool autoSave = false)
        {
            //校验数据
            var applicationClients = new ApplicationClients(GuidGenerator.Create(), null, Guid.Empty, string.Empty, string.Empty, string.Empty, logo, string.Empty, Status.Lock, seoTitle, seoKeyword, seoDescription, 0);
            // The entity's Code is still string.Empty here, so SetCode takes its create branch and
            // any stored client with the same trimmed code makes it throw. A duplicate code or a
            // bad application id throws before anything is stored.
            await SetCode(applicationClients, code).ConfigureAwait(false);
            await SetApplicationId(applicationClients, applicationId).ConfigureAwait(false);

            //设置其他属性
            applicationClients.SetName(name);
            applicationClients.SetSynopsis(synopsis);
            // Status was Lock from the constructor and becomes the caller's value only here, after
            // both lookups have passed.
            applicationClients.SetStatus(status);
            applicationClients.SetSort(sort);
            applicationClients.SetConfig(config);

            if (autoSave)
            {
                // Passing true asks ABP's InsertAsync to save changes at once, and the entity it
                // returns replaces the local reference.
                applicationClients = await _applicationClientsRepository.InsertAsync(applicationClients, true).ConfigureAwait(false);
            }

            return applicationClients;
        }

        /// <summary>
        /// 修改信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="synopsis"></param>
        /// <param name="logo"></param>
        /// <param name="config"></param>
        /// <param name="status"></param>
        /// <param name="seoTitle"></param>
        /// <param name="seoKeyword"></param>
        /// <param name="seoDescription"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        /// <exception cref="DataNotExistsErrorException"></exception>
        public virtual async Task<ApplicationClients> UpdateAsync([Required(ErrorMessage = "{0}不能为空。")] Guid id,
                                                                       string name,
                                                                       string synopsis,
                                                                       string logo,
                                                                       string config,
                                                                       Status status,
                                                                       string seoTitle,
                                                                       string seoKeyword,
                                                                       string seoDescription,
                                                                       int sort)
        {
            //校验数据
            var applicationClient = await _applicationClientsRepository.GetAsync(id).ConfigureAwait(false);
            if (applicationClient == null)
            {
                throw new DataNotExistsErrorException(nameof(applicationClient));
            }

            //修改值
            applicationClient.SetName(name);
            applicationClient.SetSynopsis(synopsis);
            applicationClient.SetStatus(status);
            applicationClient.SetSort(sort);
            applicationClient.SetConfig(config);
            // The SEO fields and the logo, which CreateAsync hands straight to the constructor, go
            // through their setters on update.
            applicationClient.SetSEOTitle(seoTitle);
            applicationClient.SetSEOKeyword(seoKeyword);
            applicationClient.SetSEODescription(seoDescription);
            applicationClient.SetLogo(logo);

            // The changes are returned, not saved here; persisting them is left to the caller or
            // its unit of work.
            return applicationClient;
        }


        /// <summary>
        /// Code uniqueness rule. If the entity has no Code yet, any match fails. Otherwise a match
        /// fails only when it belongs to another entity, so re-saving an entity with its own code
        /// passes. The lookup uses the trimmed code, and the trimmed value is stored, so " abc"
        /// is checked and saved as "abc".
        /// </summary>
        public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] ApplicationClients applicationClients,
                                       [Required(ErrorMessage = "{0}不能为空。")]
                                       [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
                                       [MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
        {
            //判断编码是否已经存在
            var model = await _applicationClientsRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
            if (string.IsNullOrEmpty(applicationClients.Code))
            {
                if (model != null)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }
            else
            {
                // Example: client A has Code "web-a" and client B has "web-b". SetCode(A, "web-b")
                // finds B, whose Id differs from A's, so it throws and A keeps "web-a".
                if (model != null && model.Id != applicationClients.Id)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }

            // Reached only after both checks pass, so a rejected code leaves the previous Code in
            // place. The code must not be null, because Trim is called on it in the lookup above.
            applicationClients.Code = code.Trim();
        }

        private async Task SetApplicationId([Required(ErrorMessage = "{0}不能为空。")] ApplicationClients applicationClients,
                                                 [Required(ErrorMessage = "{0}不能为空。")] Guid applicationId)
        {
            // Guid.Empty fails at once with ParameterValueErrorException. An id that matches no
            // stored application fails after the lookup with DataNotExistsErrorException.
            if (applicationId == Guid.Empty)
            {
                throw new ParameterValueErrorException(nameof(applicationId));
            }

            var application = await _applicationsRepository.FirstOrDefaultAsync(x => x.Id == applicationId).ConfigureAwait(false);
            if (application == null)
            {
                throw new DataNotExistsErrorException(nameof(application));
            }

            applicationClients.ApplicationId = application.Id;
            // The client is placed on its application's site. When the application has no site,
            // the client's SiteId becomes null as well.
            applicationClients.SiteId = application.SiteId;
        }
    }
}
