/*
 * Creates and updates ChannelTags entities in memory only: both methods return the entity without
 * storing it, so the caller must persist the result. Neither method contains an await, so each one
 * completes synchronously and hands back an already finished task.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;

namespace QuaviNia.XTime.Site.Common.Manager
{
    /// <summary>
    /// 频道标签管理
    /// </summary>
    public class ChannelTagsManager : DomainService
    {
        private readonly IChannelTagsRepository _channelTagsRepository;

        public ChannelTagsManager(IChannelTagsRepository channelTagsRepository)
        {
            _channelTagsRepository = channelTagsRepository;
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="tenantId">租户ID</param>
        /// <param name="channelId">频道ID</param>
        /// <param name="tagId">标签ID</param>
        /// <param name="tagName">标签名称</param>
        /// <param name="contentQuantity">内容数量</param>
        /// <param name="sort">排序</param>
        /// <param name="isTop">是否置顶</param>
        /// <returns></returns>
        public async Task<ChannelTags> CreateAsync(Guid? tenantId, Guid channelId, Guid tagId, string tagName, int contentQuantity, int sort, bool isTop)
        {
            // The arguments go straight to the ChannelTags constructor, and no name, count or sort
            // checks are made at this level.
            var channelTags = new ChannelTags(tenantId, channelId, tagId, tagName, contentQuantity, sort, isTop);
            return channelTags;
        }
        /// <summary>
        /// 更新实例
        /// </summary>
        /// <param name="channelTags">更新对象</param>
        /// <param name="contentQuantity">内容数量</param>
        /// <param name="sort">排序</param>
        /// <param name="isTop">是否置顶</param>
        /// <returns></returns>
        public async Task<ChannelTags> UpdateAsync(ChannelTags channelTags, int contentQuantity, int sort, bool isTop)
        {
            // A null entity throws ArgumentNullException before any field changes. Only the
            // content count, sort and pin flag are overwritten; the tenant, channel, tag id and
            // tag name stay as they were.
            Check.NotNull(channelTags, nameof(channelTags));
            channelTags.ContentQuantity = contentQuantity;
            channelTags.Sort = sort;
            channelTags.IsTop = isTop;
            return channelTags;
        }
    }
}
