/*
 * Category entity under a channel that forms a tree through ParentId and Layer and carries display
 * text, images and SEO fields. It is a full audited aggregate root and is tenant-scoped, so ABP
 * tracks creation, change and deletion details on it and filters its rows by tenant. The internal
 * constructor assigns its arguments directly, so no checks run at creation. Afterwards only
 * SetTitle validates, rejecting null or whitespace, while the other setters store what they
 * receive. SiteId, ChannelId, Code, ParentId, Layer and ContentQuantity have internal setters and
 * can only be changed from the same assembly.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.XTime.Site.Site
{
    /// <summary>
    /// 栏目分类
    /// </summary>
    public class Categories : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        #region 属性

        /// <summary>
        /// 租户ID
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 站点ID
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        public Guid SiteId { get; internal set; }

        /// <summary>
        /// 栏目ID
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        public Guid ChannelId { get; internal set; }

        /// <summary>
        /// 编码
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Code { get; internal set; }

        /// <summary>
        /// 标题
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Title { get; private set; }

        /// <summary>
        /// 副标题
        /// </summary>
        public string? SubTitle { get; private set; }

        /// <summary>
        /// 简介
        /// </summary>
        public string? Synopsis { get; private set; }

        /// <summary>
        /// 封面图片
        /// </summary>
        public string? Thumb { get; private set; }

        /// <summary>
        /// 父栏目ID
        /// </summary>
        public Guid? ParentId { get; internal set; }

        /// <summary>
        /// 栏目层级
        /// </summary>
        public int Layer { get; internal set; }

        /// <summary>
        /// 排序编号
        /// </summary>
        public int Sort { get; private set; }

        /// <summary>
        /// 内容数量
        /// </summary>
        public int ContentQuantity { get; internal set; }

        /// <summary>
        /// 访问地址
        /// </summary>
        public string? ICO { get; private set; }

        /// <summary>
        /// SEO标题
        /// </summary>
        public string? SEOTitle { get; private set; }

        /// <summary>
        /// SEO关键词
        /// </summary>
        public string? SEOKeywords { get; private set; }

        /// <summary>
        /// SEO描述
        /// </summary>
        public string? SEODescription { get; private set; }

        #endregion

        #region 构造函数

        /// <summary>
        /// Protected and empty, so only derived types can call it, and every property keeps its
        /// default.
        /// </summary>
        protected Categories()
        {

        }

        /// <summary>
        /// Takes parentId and layer as given, with no check that the parent exists or that Layer
        /// matches the parent's depth; ContentQuantity is not a parameter and starts at zero.
        /// </summary>
        internal Categories(Guid id, Guid channelId, string? code,
            string? title, string? subTitle, string? synopsis, string? thumb,
            Guid? parentId, int layer, int sort, string? iCO,
            string? sEOTitle, string? sEOKeywords, string? sEODescription)
            : base(id)
        {
            // SiteId is not among the parameters, so it keeps its default until code in the
            // assembly assigns it.
            ChannelId = channelId;
            Code = code;
            // Title is stored here without the whitespace check that SetTitle applies, so a
            // category built this way can hold a null or blank title.
            Title = title;
            SubTitle = subTitle;
            Synopsis = synopsis;
            Thumb = thumb;
            // ParentId is nullable, and this assignment accepts null as readily as a Guid.
            ParentId = parentId;
            Layer = layer;
            Sort = sort;
            ICO = iCO;
            SEOTitle = sEOTitle;
            SEOKeywords = sEOKeywords;
            SEODescription = sEODescription;
        }

        #endregion

        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public Categories SetTitle([MaxLength(200)] string title)
        {
            // The only setter in this class that validates: null, empty or whitespace titles
            // throw. The 200 limit on the parameter is not checked in the body.
            Check.NotNullOrWhiteSpace(title, nameof(title));
            Title = title;
            return this;
        }

        /// <summary>
        /// 设置副标题
        /// </summary>
        /// <param name="subTitle"></param>
        /// <returns></returns>
        public Categories SetSubTitle([MaxLength(500)] string subTitle)
        {
            // Stores the value unchanged, null included; the 500 on the parameter is not enforced
            // in this body.
            SubTitle = subTitle;
            return this;
        }

        /// <summary>
        /// 设置图标连接
        /// </summary>
        /// <param name="ico"></param>
        /// <returns></returns>
        public Categories SetICO([MaxLength(500)] string ico)
        {
            // Stores the icon address as a plain string, with no format check.
            ICO = ico;
            return this;
        }

        /// <summary>
        /// 设置简介
        /// </summary>
        /// <param name="synopsis"></param>
        /// <returns></returns>
        public Categories SetSynopsis([MaxLength(500)] string synopsis)
        {
            // The synopsis replaces the previous value outright, with no trimming.
            Synopsis = synopsis;
            return this;
        }

        /// <summary>
        /// 设置缩略图
        /// </summary>
        /// <param name="thumb"></param>
        /// <returns></returns>
        public Categories SetThumb([MaxLength(500)] string thumb)
        {
            // Thumb holds an image path or address as a string, and nothing here checks it.
            Thumb = thumb;
            return this;
        }

        /// <summary>
        /// 设置SEO标题
        /// </summary>
        /// <param name="seoTitle"></param>
        /// <returns></returns>
        public Categories SetSEOTitle([MaxLength(500)] string seoTitle)
        {
            // The three SEO setters share one pattern: no trimming, no null check, and the new
            // value replaces the old one.
            SEOTitle = seoTitle;
            return this;
        }

        /// <summary>
        /// 设置SEO关键词
        /// </summary>
        /// <param name="seoKeywords"></param>
        /// <returns></returns>
        public Categories SetSEOKeywords([MaxLength(500)] string seoKeywords)
        {
            // Keywords are kept as one string, with no splitting into separate words.
            SEOKeywords = seoKeywords;
            return this;
        }

        /// <summary>
        /// 设置SEO描述
        /// </summary>
        /// <param name="seoDescription"></param>
        /// <returns></returns>
        public Categories SetSEODescription([MaxLength(500)] string seoDescription)
        {
            // Stores the description as given.
            SEODescription = seoDescription;
            return this;
        }

        /// <summary>
        /// 设置排序号
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        public Categories SetSort(int sort)
        {
            // Any int is accepted, negatives included; nothing here keeps sort numbers unique
            // among sibling categories.
            Sort = sort;
            return this;
        }
    }
}
