/*
 * Builds ApplicationClientVersions records tied to an existing application client and edits their
 * descriptive fields. CreateAsync constructs the version with Guid.Empty as its client id.
 * SetApplicationId then loads the client through the repository and copies its ApplicationId,
 * TenantId and Id onto the version, so a version takes the application and tenant of its client.
 * Neither method writes to the repository, so the caller persists the returned entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Site.Enum.Application.ApplicationClients;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Application.Manager
{
    public class ApplicationClientVersionsManager : DomainService
    {

        /// <summary>
        /// Read only during creation to resolve the parent client; UpdateAsync never uses it.
        /// </summary>
        private readonly IApplicationClientsRepository _applicationClientsRepository;
        public ApplicationClientVersionsManager(IApplicationClientsRepository applicationClientsRepository)
        {
            _applicationClientsRepository = applicationClientsRepository;
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="applicationClientId">实例Id</param>
        /// <param name="version">版本</param>
        /// <param name="synopsis">简介</param>
        /// <param name="status">状态</param>
        /// <param name="config"></param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public async Task<ApplicationClientVersions> CreateAsync(Guid applicationClientId,
                                                                     string version,
                                                                     string synopsis,
                                                                     ApplicationClientVersionStatus status,
                                                                     string config,
                                                                     int sort)
        {
            //校验数据
            var model = new ApplicationClientVersions(GuidGenerator.Create(), Guid.Empty, version, synopsis, status, config, sort);
            // Replaces the Guid.Empty client id given to the constructor with the stored client's
            // links. It throws before returning if the id is empty or unknown, so a half-built
            // model never reaches the caller.
            await SetApplicationId(model, applicationClientId).ConfigureAwait(false);
            return model;
        }


        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="applicationClientVersions"></param>
        /// <param name="version"></param>
        /// <param name="synopsis"></param>
        /// <param name="status"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        /// <exception cref="ParameterValueErrorException"></exception>
        public virtual async Task<ApplicationClientVersions> UpdateAsync([Required(ErrorMessage = "{0}不能为空。")] ApplicationClientVersions applicationClientVersions,
                                                                             string version,
                                                                             string synopsis,
                                                                             ApplicationClientVersionStatus status,
                                                                             string config)
        {
            // A null entity is reported as ParameterValueErrorException, not as a
            // NullReferenceException from the setters below.
            if (applicationClientVersions == null)
            {
                throw new ParameterValueErrorException(nameof(applicationClientVersions));
            }

            // Any checks on these values live in the entity's setters. The application, client and
            // tenant links are not touched, so an update cannot move a version to another client.
            applicationClientVersions.SetSynopsis(synopsis);
            applicationClientVersions.SetStatus(status);
            applicationClientVersions.SetConfig(config);
            applicationClientVersions.SetVersion(version);

            return applicationClientVersions;
        }

        private async Task SetApplicationId([Required(ErrorMessage = "{0}不能为空。")] ApplicationClientVersions applicationClientVersions,
                                                 [Required(ErrorMessage = "{0}不能为空。")] Guid applicationClientId)
        {
            // Guid.Empty is rejected before any repository lookup is made.
            if (applicationClientId == Guid.Empty)
            {
                throw new ParameterValueErrorException(nameof(applicationClientId));
            }

            var applicationClient = await _applicationClientsRepository.FirstOrDefaultAsync(x => x.Id == applicationClientId).ConfigureAwait(false);
            if (applicationClient == null)
            {
                throw new DataNotExistsErrorException(nameof(applicationClientId));
            }

            // TenantId comes from the stored client, not from the current tenant context.
            applicationClientVersions.ApplicationId = applicationClient.ApplicationId;
            applicationClientVersions.TenantId = applicationClient.TenantId;
            applicationClientVersions.ApplicationClientId = applicationClient.Id;
        }
    }
}
