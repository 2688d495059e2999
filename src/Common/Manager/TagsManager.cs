/*
 * Creates and updates tags under two uniqueness rules: Code is unique among all tags, and Name is
 * unique within one TagType. CreateAsync starts from a tag with a fresh Guid, empty code and name,
 * TagType.Default and sort 0, then applies the code, the name with its type, and the sort in that
 * order. UpdateAsync loads a tag by id and changes only the code and sort, leaving the name and
 * type as they were. Nothing is saved here.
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
    /// 标签管理
    /// </summary>
    public class TagsManager : DomainService
    {
        private readonly ISitesRepository _sitesRepository;
        private readonly ITagsRepository _tagsRepository;

        public TagsManager(ISitesRepository sitesRepository, ITagsRepository tagsRepository)
        {
            _sitesRepository = sitesRepository;
            _tagsRepository = tagsRepository;
        }

        #region 重载方法
        /// <summary>
        /// 创建数据
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="code">编码</param>
        /// <param name="type">类型</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public async Task<Tags> CreateAsync(string name, string code, TagType type, int sort)
        {
            Tags tags = new Tags(GuidGenerator.Create(), string.Empty, string.Empty, TagType.Default, 0);
            await SetCode(tags, code).ConfigureAwait(false);

            // Runs after SetCode, so a duplicate code throws before the name is checked.
            await SetName(tags, name, type).ConfigureAwait(false);

            tags.SetSort(sort);

            return tags;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="code">编码</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public async Task<Tags> UpdateAsync(Guid id, string code, int sort)
        {
            Tags tags = await _tagsRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
            if (tags == null)
            {
                // A missing tag stops the update before any code query runs.
                throw new DataNotExistsErrorException(nameof(code));
            }

            await SetCode(tags, code).ConfigureAwait(false);

            tags.SetSort(sort);

            return tags;
        }

        /// <summary>
        /// 设置编码
        /// </summary>
        /// <param name="tags">实体对象</param>
        /// <param name="code">编码</param>
        /// <returns></returns>
        public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] Tags tags, [Required(ErrorMessage = "{0}不能为空。"), MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。"), MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
        {
            Tags model = await _tagsRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
            if (string.IsNullOrEmpty(tags.Code))
            {
                if (model != null)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }
            else
            {
                // This branch compares ids rather than codes, so the only allowed match is the tag
                // itself. Example: tag A holds "news"; updating A to "news" finds A and passes,
                // while updating it to "sport" held by tag B throws.
                if (model != null && model.Id != tags.Id)
                {
                    throw new DataAlreadyExistsErrorException(nameof(code));
                }
            }
            tags.Code = code.Trim();
        }
        /// <summary>
        /// 设置名称
        /// </summary>
        /// <param name="tags">实体对象</param>
        /// <param name="name">名称</param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public async Task SetName([Required(ErrorMessage = "{0}不能为空。")] Tags tags, [Required(ErrorMessage = "{0}不能为空。"), MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")] string name, TagType type)
        {
            // The type is validated before the name, so an undeclared TagType value throws
            // ParameterTypeErrorException even when the name is also invalid.
            var check = System.Enum.IsDefined(typeof(TagType), type);
            if (!check)
            {
                throw new ParameterTypeErrorException(nameof(type));
            }
            // Null or "" throws here, but a name made only of spaces passes this check.
            Check.NotNullOrEmpty(name, nameof(name));

            // A match needs both the trimmed name and the same type, so one name can exist once in
            // each TagType. For a new tag the fresh Guid never equals a stored id, so any match is
            // a clash.
            var model = await _tagsRepository.FirstOrDefaultAsync(x => x.Name == name.Trim() && x.Type == type).ConfigureAwait(false);
            if (model != null && model.Id != tags.Id)
            {
                throw new DataAlreadyExistsErrorException(nameof(tags));
            }
            tags.Name = name.Trim();
            tags.Type = type;
        }

        #endregion
    }
}
