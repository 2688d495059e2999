/*
 * Channel entity within a site that holds display text, images, a module code and a configuration
 * string. Unlike the other entities, its internal constructor runs the public setters, so a blank
 * title throws during construction and an empty configuration is normalized to "{}". SiteId, Code
 * and ModuleCode are assigned directly and have internal setters. Config also has a public setter,
 * which skips that normalization.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.XTime.Site.Site
{
    /// <summary>
    /// 站点栏目
    /// </summary>
    public class Channels : FullAuditedAggregateRoot<Guid>, IMultiTenant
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
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? SubTitle { get; private set; }

        /// <summary>
        /// 简介
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Synopsis { get; private set; }

        /// <summary>
        /// 图标。访问路径
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? ICO { get; private set; }

        /// <summary>
        /// 封面图预览图地址
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Thumb { get; private set; }

        /// <summary>
        /// 模块编码
        /// </summary>
        public string? ModuleCode { get; internal set; }

        /// <summary>
        /// 分类栏目配置
        /// </summary>
        public string? Config { get; set; }

        /// <summary>
        /// 排序编号
        /// </summary>
        public int Sort { get; private set; }

        #endregion

        #region 构造函数

        /// <summary>
        /// Protected and empty, so only derived types can call it, and Config stays null rather
        /// than "{}".
        /// </summary>
        protected Channels()
        {

        }

        /// <summary>
        /// Site, code and module code are assigned directly without checks, while the other fields
        /// go through their setters.
        /// </summary>
        internal Channels(Guid id, Guid siteId, string? code,
            string? title, string? subTitle, string? synopsis, string? iCO, string? thumb,
            string? moduleCode, string? config, int sort)
            : base(id)
        {
            SiteId = siteId;
            Code = code;
            // Runs first and throws if title is null, empty or whitespace, so no Channels instance
            // comes out of this constructor without a title.
            SetTitle(title);
            // A null subTitle passes through to SetSubTitle and is stored as null, because that
            // setter does no check.
            SetSubTitle(subTitle);
            SetSynopsis(synopsis);
            SetICO(iCO);
            SetThumb(thumb);
            ModuleCode = moduleCode;
            SetSort(sort);
            // Runs last so that a null or empty config is stored as "{}" and not as null.
            SetConfig(config);
        }

        #endregion

        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public Channels SetTitle([MaxLength(200)] string title)
        {
            // Throws for null, empty or whitespace; length is left to the property's annotations.
            Check.NotNullOrWhiteSpace(title, nameof(title));
            Title = title;
            return this;
        }

        /// <summary>
        /// 设置副标题
        /// </summary>
        /// <param name="subTitle"></param>
        /// <returns></returns>
        public Channels SetSubTitle([MaxLength(200)] string subTitle)
        {
            // Stores the value as given, null included.
            SubTitle = subTitle;
            return this;
        }

        /// <summary>
        /// 设置图标
        /// </summary>
        /// <param name="ico"></param>
        /// <returns></returns>
        public Channels SetICO([MaxLength(500)] string ico)
        {
            // Stores the icon path unchanged.
            ICO = ico;
            return this;
        }

        /// <summary>
        /// 设置简介
        /// </summary>
        /// <param name="synopsis"></param>
        /// <returns></returns>
        public Channels SetSynopsis([MaxLength(500)] string synopsis)
        {
            Synopsis = synopsis;
            return this;
        }

        /// <summary>
        /// 设置缩略图
        /// </summary>
        /// <param name="thumb"></param>
        /// <returns></returns>
        public Channels SetThumb([MaxLength(500)] string thumb)
        {
            // Stores the thumbnail path as given, with no format check.
            Thumb = thumb;
            return this;
        }

        /// <summary>
        /// 设置栏目配置。
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public Channels SetConfig(string? config)
        {
            // Null and empty both map to "{}". For example, SetConfig(null) and SetConfig("") both
            // leave Config equal to "{}". A string of spaces is not empty and is kept as it is.
            if (string.IsNullOrEmpty(config))
            { config = "{}"; }
            Config = config;
            return this;
        }

        /// <summary>
        /// 设置排序编号
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        public Channels SetSort(int sort)
        {
            // Any int is accepted, with no check for uniqueness.
            Sort = sort;
            return this;
        }
    }
}
