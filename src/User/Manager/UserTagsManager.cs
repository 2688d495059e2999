/*
 * Turns tag names with weights into UserTags objects for one user. Existing User-type tags are
 * reused by name, and missing ones are created through TagsManager and inserted into the tag
 * repository. The UserTags themselves are returned without being inserted here.
 */
using System;

namespace QuaviNia.XTime.Site.User.Manager
{
    using Common;
    using Common.Manager;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.ComponentModel.DataAnnotations;
    using Volo.Abp.Domain.Services;

    /// <summary>
    /// 用户标签 管理器。
    /// </summary>
    public class UserTagsManager : DomainService
    {
        /// <summary>
        /// 用户标签 仓库。
        /// </summary>
        private readonly IUserTagsRepository _userTagsRepository;
        /// <summary>
        /// 标签管理。
        /// </summary>
        private readonly TagsManager _tagsManager;
        /// <summary>
        /// 标签 仓库。
        /// </summary>
        private readonly ITagsRepository _tagsRepository;
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="userTagsRepository"></param>
        /// <param name="tagsManager"></param>
        /// <param name="tagsRepository"></param>
        public UserTagsManager(IUserTagsRepository userTagsRepository, TagsManager tagsManager, ITagsRepository tagsRepository)
        {
            _userTagsRepository = userTagsRepository;
            _tagsManager = tagsManager;
            _tagsRepository = tagsRepository;
        }
        public async Task<List<UserTags>> CreateAsync(Guid userId, List<TagWeight> tagWeightList)
        {
            var userTagsList = new List<UserTags>();

            // An empty input returns an empty list without any query.
            if (!tagWeightList.Any()){
                return userTagsList;
            }

            // One query fetches every existing User-type tag whose name appears in the input.
            var tags = await this._tagsRepository.GetListAsync(x => tagWeightList.Select(it => it.TagName).Contains(x.Name) && x.Type == Enum.TagType.User).ConfigureAwait(false);
            if (tags.Any())
            {
                foreach (var tag in tags)
                {
                    var tagWeight = tagWeightList.FirstOrDefault(x => x.TagName == tag.Name);
                    userTagsList.Add(new UserTags(userId, tag.Id, tag.Name, tagWeight.Weight));
                    // This removes each matched entry from the caller's own list. Afterwards that
                    // list holds only the names that needed a new tag, plus any repeated names.
                    tagWeightList.Remove(tagWeight);
                }
            }

            foreach (var tag in tagWeightList)
            {
                // Example: for the input (a,5),(b,3) where only a exists, the first loop adds a
                // with weight 5, and this loop creates b and adds it with weight 3.
                if (tags.Where(x => x.Name == tag.TagName).Count() <= 0)
                {
                    var item = await this._tagsManager.CreateAsync(tag.TagName, GuidGenerator.Create().ToString(), Enum.TagType.User, 0).ConfigureAwait(false);

                    item = await this._tagsRepository.InsertAsync(item, true).ConfigureAwait(false);

                    userTagsList.Add(new UserTags(userId, item.Id, item.Name, tag.Weight));
                    // Adding the new tag to tags means a name repeated in the input creates only
                    // one tag and one UserTags entry.
                    tags.Add(item);
                }
            }

            return userTagsList;
        }
    }
}
