/*
 * Holds one navigation menu entry of an application client: title, code, route data such as Url,
 * Parameter, PageFilePath, Redirect, Highlight, Meta and MetaUrl, display flags, and a tree
 * position through ParentId and Layer. The internal constructor sets every property declared here
 * at once. The public Set methods later change the descriptive fields, each returning the same
 * instance so calls can be chained. SiteId, Code, ApplicationId, ApplicationClientId, ParentId and
 * Layer have internal setters and no Set method, so only the constructor or code in the same
 * assembly changes them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities.Auditing;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Application
{
    /// <summary>
    /// Inherits ABP's full audit fields, including soft-delete tracking, on top of the Guid Id.
    /// </summary>
    public class Navigations : FullAuditedAggregateRoot<Guid>
    {
        /// <summary>
        /// 站点Id
        /// </summary>
        public Guid? SiteId { get; internal set; }

        /// <summary>
        /// 标题
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Title { get; private set; }

        /// <summary>
        /// 编码
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
        [MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")]
        [RegularExpression(@"[a-zA-Z\d-]{3,50}", ErrorMessage = "{0}格式不正确")]
        public string Code { get; internal set; }

        /// <summary>
        /// 图标
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string ICO { get; private set; }

        /// <summary>
        /// 路由
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Url { get; private set; }

        /// <summary>
        /// 参数
        /// </summary>
        public string Parameter { get; private set; }

        /// <summary>
        /// 权限
        /// </summary>
        [MaxLength(100, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Permission { get; private set; }

        /// <summary>
        /// 页面路径
        /// </summary>
        public string PageFilePath { get; private set; }

        /// <summary>
        /// 应用程序ID
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        public Guid ApplicationId { get; internal set; }

        /// <summary>
        /// 应用程序实例Id
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        public Guid ApplicationClientId { get; internal set; }

        /// <summary>
        /// 父导航
        /// </summary>
        public Guid? ParentId { get; internal set; }

        /// <summary>
        /// 层级
        /// </summary>
        [Range(1, 1000, ErrorMessage = "{0}范围需要在{1}和{2}之间。")]
        public int Layer { get; internal set; } = 1;

        /// <summary>
        /// 目标方式
        /// </summary>
        public TargetType TargetType { get; private set; }

        /// <summary>
        /// 导航类型
        /// </summary>
        public PageType PageType { get; set; }

        /// <summary>
        /// 是否显示导航在地址栏路由中
        /// </summary>
        public bool IsShow { get; private set; }

        /// <summary>
        /// 是否推荐
        /// </summary>
        public bool IsRecommend { get; private set; } = false;

        /// <summary>
        /// Vue是否需要缓存页面，useKeepAlive模式下生效
        /// </summary>
        public bool CacheAble { get; private set; }

        /// <summary>
        /// 菜单高亮（选中路由）
        /// </summary>
        public string Highlight { get; private set; }

        /// <summary>
        /// 重定向(布局导航时配置redirect实现点击立刻跳转)
        /// </summary>
        public string Redirect { get; private set; }

        /// <summary>
        /// 扩展属性
        /// </summary>
        public string Meta { get; private set; }

        /// <summary>
        /// Meta路由
        /// </summary>
        public string MetaUrl { get; private set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; private set; } = 0;

        /// <summary>
        /// Creates an instance with only the property initializers applied: Layer is 1, IsRecommend
        /// false and Sort 0, and everything else keeps its type default.
        /// </summary>
        protected Navigations()
        {
        }

        /// <summary>
        /// Internal, so entries are created only from this assembly. No argument is checked here,
        /// unlike in SetTitle, SetTargetType and SetPageType.
        /// </summary>
        internal Navigations(Guid id,
                             string title,
                             string code,
                             string iCO,
                             string url,
                             string parameter,
                             string permission,
                             string pageFilePath,
                             Guid applicationId,
                             Guid applicationClientId,
                             Guid? siteId,
                             Guid? parentId,
                             int layer,
                             TargetType targetType,
                             PageType pageType,
                             bool isShow,
                             bool isRecommend,
                             bool cacheAble,
                             string highlight,
                             string redirect,
                             string meta,
                             string metaUrl,
                             int sort) : base(id)
        {
            Title = title;
            // Stored exactly as given. The Required, length and pattern attributes on Code apply
            // only when the entity is validated. The pattern must match the whole value, so
            // "main-nav" passes and "main_nav" fails on the underscore.
            Code = code;
            ICO = iCO;
            Url = url;
            Parameter = parameter;
            Permission = permission;
            PageFilePath = pageFilePath;
            ApplicationId = applicationId;
            ApplicationClientId = applicationClientId;
            SiteId = siteId;
            ParentId = parentId;
            // Copied without a range check; the 1 to 1000 Range on the property comes into play
            // only through validation.
            Layer = layer;
            TargetType = targetType;
            // PageType also has a public setter, so code outside this class can change it without
            // the IsDefined check that SetPageType makes.
            PageType = pageType;
            IsShow = isShow;
            IsRecommend = isRecommend;
            CacheAble = cacheAble;
            Highlight = highlight;
            Redirect = redirect;
            Meta = meta;
            MetaUrl = metaUrl;
            Sort = sort;
        }

        /// <summary>
        /// 修改标题
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public Navigations SetTitle([MaxLength(200)] string title)
        {
            // A null, empty or whitespace-only title throws an ArgumentException from ABP's Check,
            // and Title stays unchanged. The 200-character limit is declared on the parameter but
            // not tested in this method.
            Check.NotNullOrWhiteSpace(title, nameof(title));
            this.Title = title;

            // Returning the instance lets calls chain, for example SetTitle("Home").SetSort(1).
            return this;
        }

        /// <summary>
        /// 图标
        /// </summary>
        /// <param name="ico"></param>
        /// <returns></returns>
        public Navigations SetICO([MaxLength(500)] string ico)
        {
            // Accepts any value, including null. The same holds for every other string setter
            // below, since only SetTitle tests its input.
            this.ICO = ico;
            return this;
        }

        /// <summary>
        /// 链接
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public Navigations SetUrl([MaxLength(500)] string url)
        {
            this.Url = url;
            return this;
        }

        /// <summary>
        /// 参数
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public Navigations SetParameter([MaxLength(500)] string parameter)
        {
            this.Parameter = parameter;
            return this;
        }

        /// <summary>
        /// 权限
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public Navigations SetPermission([MaxLength(100)] string permission)
        {
            this.Permission = permission;
            return this;
        }

        /// <summary>
        /// 页面路径
        /// </summary>
        /// <param name="pageFilePath"></param>
        /// <returns></returns>
        public Navigations SetPageFilePath([MaxLength(500)] string pageFilePath)
        {
            this.PageFilePath = pageFilePath;
            return this;
        }

        /// <summary>
        /// 设置目标桌面
        /// </summary>
        /// <param name="targetType">目标桌面类型</param>
        /// <returns></returns>
        public Navigations SetTargetType(TargetType targetType)
        {
            // Rejects integers cast to TargetType that match no declared member, throwing before
            // the property changes.
            if (!System.Enum.IsDefined(typeof(TargetType), targetType))
            {
                throw new ParameterValueErrorException(nameof(targetType));
            }

            this.TargetType = targetType;
            return this;
        }

        /// <summary>
        /// 设置菜单类型
        /// </summary>
        /// <param name="pageType">菜单类型</param>
        /// <returns></returns>
        /// <exception cref="ParameterValueErrorException"></exception>
        public Navigations SetPageType(PageType pageType)
        {
            // Same rule as SetTargetType: an undefined PageType value throws and the current
            // PageType is kept.
            if (!System.Enum.IsDefined(typeof(PageType), pageType))
            {
                throw new ParameterValueErrorException(nameof(pageType));
            }

            this.PageType = pageType;
            return this;
        }

        /// <summary>
        /// 是否显示导航
        /// </summary>
        /// <param name="isShow"></param>
        /// <returns></returns>
        public Navigations SetIsShow(bool isShow)
        {
            // Any boolean is accepted. SetIsRecommend and SetCacheAble below likewise store their
            // flag without checks.
            this.IsShow = isShow;
            return this;
        }

        /// <summary>
        /// 是否推荐
        /// </summary>
        /// <param name="isRecommend"></param>
        /// <returns></returns>
        public Navigations SetIsRecommend(bool isRecommend)
        {
            this.IsRecommend = isRecommend;
            return this;
        }

        /// <summary>
        /// 是否缓存
        /// </summary>
        /// <param name="cacheAble"></param>
        /// <returns></returns>
        public Navigations SetCacheAble(bool cacheAble)
        {
            this.CacheAble = cacheAble;
            return this;
        }

        /// <summary>
        /// 菜单高亮（选中路由）
        /// </summary>
        /// <param name="highlight"></param>
        /// <returns></returns>
        public Navigations SetHighlight([MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")] string highlight)
        {
            this.Highlight = highlight;
            return this;
        }

        /// <summary>
        /// 重定向(布局导航时配置redirect实现点击立刻跳转)
        /// </summary>
        /// <param name="redirect"></param>
        /// <returns></returns>
        public Navigations SetRedirect([MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")] string redirect)
        {
            this.Redirect = redirect;
            return this;
        }

        /// <summary>
        /// 扩展属性
        /// </summary>
        /// <param name="meta"></param>
        /// <returns></returns>
        public Navigations SetMeta([MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")] string meta)
        {
            this.Meta = meta;
            return this;
        }

        /// <summary>
        /// Meta路由
        /// </summary>
        /// <param name="metaUrl"></param>
        /// <returns></returns>
        public Navigations SetMetaUrl([MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")] string metaUrl)
        {
            this.MetaUrl = metaUrl;
            return this;
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        public Navigations SetSort(int sort)
        {
            // Any int is accepted, including zero, the default, and negative values.
            this.Sort = sort;
            return this;
        }
    }
}
