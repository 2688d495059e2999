/*
 * Creates code records whose Code must be unique in the repository. CreateAsync builds the entity
 * with an empty code, then SetCode queries for the trimmed code and assigns it only if no other
 * record holds it. Nothing is saved here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Module;
using static QuaviNia.XTime.Site.Enum.MysteryCode;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Common.Manager
{
    /// <summary>
    /// 编码管理
    /// </summary>
    public class MysteryCodesManager : DomainService
    {
        private readonly IMysteryCodesRepository _mysteryCodesRepository;

        public MysteryCodesManager(IMysteryCodesRepository mysteryCodesRepository)
        {
            _mysteryCodesRepository = mysteryCodesRepository;
        }

        #region 重载方法
        /// <summary>
        /// 创建数据
        /// </summary>
        /// <param name="code">编码</param>
        /// <param name="config">配置</param>
        /// <param name="type">类型</param>
        /// <param name="userId">用户ID</param>
        /// <param name="expirationDate">到期时间</param>
        /// <returns></returns>
        public async Task<MysteryCodes> CreateAsync(string code, string config, Guid? userId, MysteryCodeType type, DateTime expirationDate)
        {
            // The empty code makes SetCode take its new-entity branch.
            MysteryCodes mysteryCodes = new MysteryCodes(string.Empty, config, userId, type, expirationDate);
            await SetCode(mysteryCodes, code).ConfigureAwait(false);
            return mysteryCodes;
        }

        /// <summary>
        /// 设置编码
        /// </summary>
        /// <param name="mysteryCodes">实体对象</param>
        /// <param name="code">编码</param>
        /// <returns></returns>
        public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] MysteryCodes mysteryCodes, [Required(ErrorMessage = "{0}不能为空。"), MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。"), MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
        {
            // Matches on and stores the trimmed code; the length limits apply to the untrimmed
            // text.
            MysteryCodes model = await _mysteryCodesRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
            // For a new entity, any stored record with this code throws
            // DataAlreadyExistsErrorException.
            if (string.IsNullOrEmpty(mysteryCodes.Code))
            {
                if (model != null)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }
            else
            {
                // For an entity that already has a code, a match passes only if its code equals
                // the entity's current code, as when the code is saved unchanged. Example: with
                // current code "abc", input "abc" matches itself and passes, while input "xyz"
                // owned by another record throws.
                if (model != null && model.Code != mysteryCodes.Code)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }
            // Reached only when no clash was found, and the trimmed value is what later lookups
            // compare against.
            mysteryCodes.Code = code.Trim();
        }
        #endregion
    }
}
