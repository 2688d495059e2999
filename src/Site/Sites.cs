using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Site
{
    /// <summary>
    /// 站点
    /// </summary>
    public class Sites : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        #region 属性

        /// <summary>
        /// 租户ID
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Name { get; private set; }

        /// <summary>
        /// 编码
        /// </summary>
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
        [MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")]
        public string? Code { get; internal set; }

        /// <summary>
        /// 标题
        /// </summary>
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Title { get; private set; }

        /// <summary>
        /// 域名。https://xxx.com
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Domain { get; private set; }

        /// <summary>
        /// 简介
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Synopsis { get; private set; }

        /// <summary>
        /// LOGO
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Logo { get; private set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? CompanyName { get; private set; }

        /// <summary>
        /// 公司地址
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? CompanyAddress { get; private set; }

        /// <summary>
        /// 公司电话
        /// </summary>
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? CompanyTel { get; private set; }

        /// <summary>
        /// 公司邮箱
        /// </summary>
        [MaxLength(100, ErrorMessage = "{0}长度不能超过{1}。")]
        [MinLength(7, ErrorMessage = "{0}长度不能小于{1}。")]
        public string? CompanyEmail { get; private set; }

        /// <summary>
        /// QQ号码
        /// </summary>
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? QQ { get; private set; }

        /// <summary>
        /// 微信号码
        /// </summary>
        [MaxLength(100, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? WeChat { get; private set; }

        /// <summary>
        /// 版权信息
        /// </summary>
        [MaxLength(2000, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Copyright { get; private set; }

        /// <summary>
        /// SEO标题
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? SEOTitle { get; private set; }

        /// <summary>
        /// SEO关键词
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? SEOKeyword { get; private set; }

        /// <summary>
        /// SEO描述
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? SEODescription { get; private set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int Sort { get; private set; }

        /// <summary>
        /// 状态
        /// </summary>
        public Enum.Status Status { get; set; }

        #endregion

        #region 构造函数

        /// <summary>
        /// Protected and empty, so only derived types can call it, and every property keeps its
        /// default.
        /// </summary>
        protected Sites()
        {

        }

        /// <summary>
        /// Assigns all eighteen properties directly, so neither the whitespace check in SetName nor
        /// the IsDefined check in SetStatus is applied to the values passed here.
        /// </summary>
        internal Sites(Guid id, string name, string? code,
            string? title, string? domain, string? synopsis, string? logo, string? companyName,
            string? companyAddress, string? companyTel, string? companyEmail,
            string? qq, string? weChat, string? copyright,
            string? seoTitle, string? seoKeyword, string? seoDescription,
            Enum.Status status, int sort)
            : base(id)
        {
            Name = name;
            // Code is stored as given. The MinLength 3 and MaxLength 50 attributes on the property
            // take effect only where data-annotation validation is run on the object.
            Code = code;
            Title = title;
            Domain = domain;
            Synopsis = synopsis;
            Logo = logo;
            CompanyName = companyName;
            CompanyAddress = companyAddress;
            CompanyTel = companyTel;
            // The email is stored without a format check here; its length attributes apply only
            // when annotation validation runs.
            CompanyEmail = companyEmail;
            QQ = qq;
            WeChat = weChat;
            Copyright = copyright;
            SEOTitle = seoTitle;
            SEOKeyword = seoKeyword;
            SEODescription = seoDescription;
            // An undefined Enum.Status value passed here is stored, because IsDefined is only
            // called in SetStatus.
            Status = status;
            Sort = sort;
        }

        #endregion

        /// <summary>
        /// 设置名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Sites SetName([Required][MaxLength(200)] string name)
        {
            // Throws for null, empty or whitespace. The Required and MaxLength attributes on the
            // parameter are not checked in this body.
            Check.NotNullOrWhiteSpace(name, nameof(name));
            Name = name;
            return this;
        }

        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public Sites SetTitle([MaxLength(200)] string title)
        {
            // Unlike SetName, the title is not validated, so a null or blank value is stored.
            Title = title;
            return this;
        }

        /// <summary>
        /// 设置顶级域名
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        public Sites SetDomain([MaxLength(500)] string domain)
        {
            // Stores the domain string as given, with no check for a scheme, a trailing slash or
            // its format.
            Domain = domain;
            return this;
        }

        /// <summary>
        /// 设置简介
        /// </summary>
        /// <param name="synopsis"></param>
        /// <returns></returns>
        public Sites SetSynopsis([MaxLength(500)] string synopsis)
        {
            // Replaces the synopsis outright, null included.
            Synopsis = synopsis;
            return this;
        }

        /// <summary>
        /// 设置Logo
        /// </summary>
        /// <param name="logo"></param>
        /// <returns></returns>
        public Sites SetLogo([MaxLength(500)] string logo)
        {
            // Stores the logo path unchanged; no file or address check is made.
            Logo = logo;
            return this;
        }

        /// <summary>
        /// 设置公司名称
        /// </summary>
        /// <param name="companyName"></param>
        /// <returns></returns>
        public Sites SetCompanyName([MaxLength(200)] string companyName)
        {
            // Company name is stored as given; the 200 limit is not checked in this body.
            CompanyName = companyName;
            return this;
        }

        /// <summary>
        /// 设置公司地址
        /// </summary>
        /// <param name="companyAddress"></param>
        /// <returns></returns>
        public Sites SetCompanyAddress([MaxLength(500)] string companyAddress)
        {
            // Stores the address text unchanged.
            CompanyAddress = companyAddress;
            return this;
        }

        /// <summary>
        /// 设置公司电话
        /// </summary>
        /// <param name="companyTel"></param>
        /// <returns></returns>
        public Sites SetCompanyTel([MaxLength(200)] string companyTel)
        {
            // The phone value is free text, with no digit or format check.
            CompanyTel = companyTel;
            return this;
        }

        /// <summary>
        /// 设置公司邮箱
        /// </summary>
        /// <param name="companyEmail"></param>
        /// <returns></returns>
        public Sites SetCompanyEmail([MaxLength(100)] string companyEmail)
        {
            // No format or length check runs here. For example, a six-character value is stored by
            // this call even though the property carries MinLength 7, which applies only when
            // annotation validation runs.
            CompanyEmail = companyEmail;
            return this;
        }

        /// <summary>
        /// 设置QQ
        /// </summary>
        /// <param name="qq"></param>
        /// <returns></returns>
        public Sites SetQQ([MaxLength(50)] string qq)
        {
            // Stored as text, so leading zeros or letters are kept as passed.
            QQ = qq;
            return this;
        }

        /// <summary>
        /// 设置微信号
        /// </summary>
        /// <param name="weChat"></param>
        /// <returns></returns>
        public Sites SetWeChat([MaxLength(100)] string weChat)
        {
            // Stores the value unchanged, null included.
            WeChat = weChat;
            return this;
        }

        /// <summary>
        /// 设置版权信息
        /// </summary>
        /// <param name="copyright"></param>
        /// <returns></returns>
        public Sites SetCopyright([MaxLength(2000)] string copyright)
        {
            // Accepts long text; the 2000 limit on the parameter and the property is not checked
            // in this body.
            Copyright = copyright;
            return this;
        }

        /// <summary>
        /// 设置SEO标题
        /// </summary>
        /// <param name="seoTitle"></param>
        /// <returns></returns>
        public Sites SetSEOTitle([MaxLength(500)] string seoTitle)
        {
            // SEO setters here do no trimming or null check, and each new value replaces the old
            // one.
            SEOTitle = seoTitle;
            return this;
        }

        /// <summary>
        /// 设置SEO关键词
        /// </summary>
        /// <param name="seoKeyword"></param>
        /// <returns></returns>
        public Sites SetSEOKeyword([MaxLength(500)] string seoKeyword)
        {
            // Keywords stay a single string, with no splitting or de-duplication.
            SEOKeyword = seoKeyword;
            return this;
        }

        /// <summary>
        /// 设置SEO描述
        /// </summary>
        /// <param name="seoDescription"></param>
        /// <returns></returns>
        public Sites SetSEODescription([MaxLength(500)] string seoDescription)
        {
            // Stores the description as given.
            SEODescription = seoDescription;
            return this;
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        /// <exception cref="ParameterValueErrorException"></exception>
        public Sites SetStatus(Enum.Status status)
        {
            // IsDefined guards against integers cast to Enum.Status that match no declared member,
            // so such a value throws instead of being stored.
            bool s = System.Enum.IsDefined(typeof(Enum.Status), status);
            if (!s)
            {
                // Throws ParameterValueErrorException, while Brands.SetStatus throws
                // ParameterTypeErrorException for the same condition, so a caller catching one
                // type won't catch the other.
                throw new ParameterValueErrorException(nameof(status)); 
            }

            // Reached only after the check passes, so a rejected value leaves the previous Status
            // in place.
            Status = status;
            return this;
        }

        /// <summary>
        /// 设置排序编号
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        public Sites SetSort(int sort)
        {
            // Any int is stored, including negatives and numbers already used by other sites.
            Sort = sort;
            return this;
        }
    }
}
