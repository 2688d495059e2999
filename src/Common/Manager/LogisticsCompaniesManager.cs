/*
 * Builds and updates logistics company entities while keeping Code unique in the repository.
 * CreateAsync starts from a new entity with a fresh Guid and empty fields, and UpdateAsync loads
 * one by id. Both then run SetCode before the entity's own setters, so a code clash throws before
 * any other value changes. Neither method saves anything; the caller persists the returned entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace QuaviNia.XTime.Site.Common.Manager
{
    /// <summary>
    /// 物流公司管理
    /// </summary>
    public class LogisticsCompaniesManager : DomainService
    {
        private readonly ILogisticsCompaniesRepository _logisticsCompaniesRepository;

        public LogisticsCompaniesManager(ILogisticsCompaniesRepository logisticsCompaniesRepository)
        {
            _logisticsCompaniesRepository = logisticsCompaniesRepository;
        }

        #region 重载方法
        /// <summary>
        /// 创建数据
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="code">编码</param>
        /// <param name="iCO">社会信息统一代码</param>
        /// <param name="logo">图标</param>
        /// <param name="synopsis">简情</param>
        /// <param name="sort">排序</param>
        /// <param name="status">状态</param>
        /// <returns></returns>
        public async Task<LogisticsCompanies> CreateAsync(string name, string code, string iCO, string logo, string synopsis, int sort, QuaviNia.XTime.Enum.Status status)
        {
            // The entity starts with an empty Code, which makes SetCode treat it as new, so any
            // stored record that holds the code counts as a clash.
            LogisticsCompanies model = new LogisticsCompanies(GuidGenerator.Create(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, QuaviNia.XTime.Enum.Status.Default);

            await SetCode(model, code).ConfigureAwait(false);

            // The remaining values go through the entity's own setters, with the name applied
            // last.
            model.SetStatus(status);
            model.SetICO(iCO);
            model.SetLogo(logo);
            model.SetSynopsis(synopsis);
            model.SetSort(sort);
            model.SetName(name);
            return model;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="name">名称</param>
        /// <param name="code">编码</param>
        /// <param name="iCO">社会信息统一代码</param>
        /// <param name="logo">图标</param>
        /// <param name="synopsis">简情</param>
        /// <param name="sort">排序</param>
        /// <param name="status">状态</param>
        /// <returns></returns>
        public async Task<LogisticsCompanies> UpdateAsync(Guid id, string name, string code, string iCO, string logo, string synopsis, int sort, QuaviNia.XTime.Enum.Status status)
        {
            LogisticsCompanies model = await _logisticsCompaniesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
            if (model == null)
            {
                // An unknown id stops the update before the code query runs.
                throw new Exceptions.DataNotExistsErrorException(nameof(id));
            }

            await SetCode(model, code).ConfigureAwait(false);

            model.SetStatus(status);
            model.SetICO(iCO);
            model.SetLogo(logo);
            model.SetSynopsis(synopsis);
            model.SetSort(sort);
            model.SetName(name);
            return model;
        }

        /// <summary>
        /// 设置编码
        /// </summary>
        /// <param name="logisticsCompanies">实体对象</param>
        /// <param name="code">编码</param>
        /// <returns></returns>
        public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] LogisticsCompanies logisticsCompanies, [Required(ErrorMessage = "{0}不能为空。"), MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。"), MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
        {
            // The lookup uses the trimmed code and the trimmed code is stored, so " abc " matches
            // "abc" in the check and is saved as "abc".
            LogisticsCompanies model = await _logisticsCompaniesRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
            // An empty Code marks an entity that has never had a code, so no match may exist at
            // all.
            if (string.IsNullOrEmpty(logisticsCompanies.Code))
            {
                if (model != null)
                {
                    throw new Exceptions.DataAlreadyExistsErrorException(nameof(code));
                }
            }
            else
            {
                // When the entity already has a code, a match is allowed only if it carries that
                // same code, which is the case when an unchanged code is saved again. Example:
                // with entity code "abc", input "abc" finds a record holding "abc", the codes are
                // equal and the call passes; input "xyz" held by another company finds "xyz",
                // which differs from "abc", and the call throws. The comparison is on codes, not
                // ids.
                if (model != null && model.Code != logisticsCompanies.Code)
                {
                    throw new Exceptions.DataAlreadyExistsErrorException(nameof(code));
                }
            }
            // Assigned only after the checks pass, so a rejected code leaves the entity unchanged.
            logisticsCompanies.Code = code.Trim();
        }
        #endregion
    }
}
