using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Application
{
    /// <summary>
    /// 应用客户端实体
    /// </summary>
    public class ApplicationClients : FullAuditedAggregateRoot<Guid>, IMultiTenant
    { 
        /// <summary>
        /// 租户ID
        /// </summary>
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 站点ID
        /// </summary>
        public Guid? SiteId { get; internal set; }
        /// <summary>
        /// 应用程序ID
        /// </summary>
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Name { get; private set; }
        /// <summary>
        /// 编码
        /// </summary>
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。"), MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")]
        public string Code { get; internal set; }
        /// <summary>
        /// 简介
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Synopsis { get; private set; }
        /// <summary>
        /// 图标
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Logo { get; private set; }
        /// <summary>
        /// 配置
        /// </summary>
        public string Config { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public QuaviNia.XTime.Enum.Status Status { get; set; }
        /// <summary>
        /// SEO标题
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string SEOTitle { get; private set; }
        /// <summary>
        /// SEO关键词
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string SEOKeyword { get; private set; }
        /// <summary>
        /// SEO描述
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string SEODescription { get; private set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; private set; }

        protected ApplicationClients()
        {
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="siteId">站点ID</param>
        /// <param name="applicationId">应用程序ID</param>
        /// <param name="name">名称</param>
        /// <param name="code">编码</param>
        /// <param name="synopsis">简介</param>
        /// <param name="logo">图标</param>
        /// <param name="config">配置</param>
        /// <param name="status">状态</param>
        /// <param name="seoTitle">SEO标题</param>
        /// <param name="seoKeyword">SEO关键词</param>
        /// <param name="seoDescription">SEO描述</param>
        internal ApplicationClients(Guid id, Guid? siteId, Guid applicationId, string name, string code, string synopsis, string logo, string config, QuaviNia.XTime.Enum.Status status, string seoTitle, string seoKeyword, string seoDescription, int sort) : base(id)
        {
            // The constructor assigns directly and skips the setters, so status, name and config
            // are not checked here; an empty config stays empty instead of becoming "{}".
            SiteId = siteId;
            ApplicationId = applicationId;
            Name = name;
            Code = code;
            Synopsis = synopsis;
            Logo = logo;
            Config = config;
            Status = status;
            SEOTitle = seoTitle;
            SEOKeyword = seoKeyword;
            SEODescription = seoDescription;
            Sort = sort;
        }

        /// <summary>
        /// 设置名称
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public ApplicationClients SetName([MaxLength(200)] string name)
        {
            // Whitespace-only names are rejected, but the 200 limit from the attribute is not
            // enforced in this method.
            Check.NotNullOrWhiteSpace(name, nameof(name));
            Name = name;
            return this;
        }
        /// <summary>
        /// 设置简介
        /// </summary>
        /// <param name="synopsis">简介</param>
        /// <returns></returns>
        public ApplicationClients SetSynopsis([MaxLength(500)] string synopsis)
        {
            Synopsis = synopsis;
            return this;
        }
        /// <summary>
        /// 设置图标
        /// </summary>
        /// <param name="logo">图标</param>
        /// <returns></returns>
        public ApplicationClients SetLogo([MaxLength(500)] string logo)
        {
            Logo = logo;
            return this;
        }
        /// <summary>
        /// 设置配置
        /// </summary>
        /// <param name="config">配置</param>
        /// <returns></returns>
        public ApplicationClients SetConfig(string config)
        {
            // Null or empty config is stored as "{}", so readers always get an empty JSON object
            // rather than nothing.
            if (string.IsNullOrEmpty(config))
            {
                config = "{}";
            }
            Config = config;
            return this;
        }
        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="status">状态</param>
        /// <returns></returns>
        public ApplicationClients SetStatus(QuaviNia.XTime.Enum.Status status)
        {
            // Rejects numeric values cast to Status that have no named member, e.g. an unlisted
            // integer.
            var s = System.Enum.IsDefined(typeof(QuaviNia.XTime.Enum.Status), status);
            if (!s)
            {
                throw new ParameterValueErrorException(nameof(status));
            }
            Status = status;
            return this;
        }
        /// <summary>
        /// 设置SEO标题
        /// </summary>
        /// <param name="seoTitle">SEO标题</param>
        /// <returns></returns>
        public ApplicationClients SetSEOTitle([MaxLength(500)] string seoTitle)
        {
            SEOTitle = seoTitle;
            return this;
        }
        /// <summary>
        /// 设置SEO关键词
        /// </summary>
        /// <param name="seoKeyword">SEO关键词</param>
        /// <returns></returns>
        public ApplicationClients SetSEOKeyword([MaxLength(500)] string seoKeyword)
        {
            SEOKeyword = seoKeyword;
            return this;
        }
        /// <summary>
        /// 设置SEO描述
        /// </summary>
        /// <param name="seoDescription">SEO描述</param>
        /// <returns></returns>
        public ApplicationClients SetSEODescription([MaxLength(500)] string seoDescription)
        {
            SEODescription = seoDescription;
            return this;
        }
        /// <summary>
        /// 设置排序
        /// </summary>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ApplicationClients SetSort(int sort)
        {
            // Any int is accepted, including negatives.
            Sort = sort;
            return this;
        }
    }
}
