/*
 * Brand entity that belongs to one channel and, through it, to one site, scoped to a tenant and
 * soft-deletable. Instances come from the internal constructor, which stores its arguments
 * unchecked. They are then adjusted with fluent setters that each return the same object, so calls
 * can be chained. Name and abbreviation reject null or whitespace through Check, and status must
 * be a declared Enum.Status member; the other setters store what they get. SiteId, ChannelId and
 * Code have internal setters and are filled in from the same assembly rather than through methods
 * here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Site
{
    /// <summary>
    /// 品牌
    /// </summary>
    public class Brands : Entity<Guid>, ISoftDelete, IMultiTenant
    {
        #region 属性

        /// <summary>
        /// 租户ID
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 站点ID
        /// </summary>
        public Guid SiteId { get; internal set; }

        /// <summary>
        /// 栏目ID
        /// </summary>
        public Guid ChannelId { get; internal set; }

        /// <summary>
        /// 名称
        /// </summary>
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Name { get; private set; }

        /// <summary>
        /// 简称
        /// </summary>
        public string? Abbreviation { get; private set; }

        /// <summary>
        /// 访问地址
        /// </summary>
        public string? ICO { get; private set; }

        /// <summary>
        /// 编码
        /// </summary>
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Code { get; internal set; }

        /// <summary>
        /// 首字母
        /// </summary>
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
        public string? Initial { get; private set; }

        /// <summary>
        /// 简介
        /// </summary>
        public string? Synopsis { get; private set; }

        /// <summary>
        /// 状态
        /// </summary>
        public Enum.Status Status { get; private set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int Sort { get; private set; }

        /// <summary>
        /// Part of ISoftDelete: while ABP's soft-delete data filter is on, rows with this flag set
        /// to true drop out of default queries.
        /// </summary>
        public bool IsDeleted { get; set; }

        #endregion

        /// <summary>
        /// Protected and empty, so only derived types can call it, and every property keeps its
        /// default; domain code goes through the internal constructor instead.
        /// </summary>
        protected Brands()
        {

        }

        /// <summary>
        /// Assigns each argument as given without calling the setters, so neither the whitespace
        /// check nor the enum check runs here; BrandsManager.CreateAsync passes empty placeholders
        /// this way and applies real values afterwards.
        /// </summary>
        internal Brands(Guid id, Guid siteId, Guid channelId, string name, string? abbreviation, string? iCO, string? code, string? initial, string? synopsis, Enum.Status status, int sort)
            : base(id)
        {
            SiteId = siteId;
            ChannelId = channelId;
            Name = name;
            Abbreviation = abbreviation;
            ICO = iCO;
            Code = code;
            Initial = initial;
            // Status is stored without the IsDefined check that SetStatus applies.
            Status = status;
            Sort = sort;
            Synopsis = synopsis;
        }

        /// <summary>
        /// 设置名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Brands SetName([MaxLength(200)] string name)
        {
            // Throws for null, empty or whitespace, so a brand can't be renamed to blank; the 200
            // limit on the parameter is not checked in this body.
            Check.NotNullOrWhiteSpace(name, nameof(name));
            Name = name;
            return this;
        }

        /// <summary>
        /// 设置首字母
        /// </summary>
        /// <param name="initial"></param>
        /// <returns></returns>
        public Brands SetInitial([MaxLength(50)] string initial)
        {
            // Stores the value as is, null included, with no check on its length or its letters.
            Initial = initial;
            return this;
        }

        /// <summary>
        /// 设置简称
        /// </summary>
        /// <param name="abbreviation"></param>
        /// <returns></returns>
        public Brands SetAbbreviation([MaxLength(200)] string abbreviation)
        {
            Check.NotNullOrWhiteSpace(abbreviation, nameof(abbreviation));
            Abbreviation = abbreviation;
            return this;
        }

        /// <summary>
        /// 设置图标
        /// </summary>
        /// <param name="ico"></param>
        /// <returns></returns>
        public Brands SetICO([MaxLength(500)] string ico)
        {
            // Stores the icon path unchanged; nothing here checks its format or length.
            ICO = ico;
            return this;
        }

        /// <summary>
        /// 设置简介
        /// </summary>
        /// <param name="synopsis"></param>
        /// <returns></returns>
        public Brands SetSynopsis([MaxLength(500)] string synopsis)
        {
            Synopsis = synopsis;
            return this;
        }

        /// <summary>
        /// 设置排序编号
        /// </summary>
        /// <param name="sort"></param>
        /// <returns></returns>
        public Brands SetSort(int sort)
        {
            // Any int is accepted, negatives included, and nothing here keeps sort numbers unique.
            Sort = sort;
            return this;
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="status">状态</param>
        /// <exception cref="ParameterTypeErrorException"></exception>
        public Brands SetStatus(Enum.Status status)
        {
            // IsDefined rejects an integer cast to Enum.Status that matches no declared member,
            // since an enum variable can hold such values.
            bool s = System.Enum.IsDefined(typeof(Enum.Status), status);
            if (!s)
            { throw new ParameterTypeErrorException(nameof(status)); }
            // Reached only after the check passes, so a rejected value leaves the previous Status
            // in place.
            Status = status;
            return this;
        }
    }
}
