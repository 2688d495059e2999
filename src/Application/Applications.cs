using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Enum;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Application
{
    /// <summary>
    /// 应用程序实体
    /// </summary>
    public class Applications : FullAuditedAggregateRoot<Guid>, IMultiTenant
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
        /// 状态
        /// </summary>
        public QuaviNia.XTime.Enum.Status Status { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public ApplicationType Type { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; private set; }

        protected Applications()
        {
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="siteId">站点ID</param>
        /// <param name="name">名称</param>
        /// <param name="code">编码</param>
        /// <param name="synopsis">简介</param>
        /// <param name="status">状态</param>
        /// <param name="type">类型</param>
        internal Applications(Guid id, Guid? siteId, string name, string code, string synopsis, QuaviNia.XTime.Enum.Status status, ApplicationType type, int sort) : base(id)
        {
            // Assigns directly, so the status and type checks are skipped here and Status may hold
            // an undefined value.
            SiteId = siteId;
            Name = name;
            Code = code;
            Synopsis = synopsis;
            Status = status;
            Type = type;
            Sort = sort;
        }

        /// <summary>
        /// 设置名称
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public Applications SetName([MaxLength(200)] string name)
        {
            // Null, empty or whitespace names throw; length is not checked here.
            Check.NotNullOrWhiteSpace(name, nameof(name));
            Name = name;
            return this;
        }
        /// <summary>
        /// 设置简介
        /// </summary>
        /// <param name="synopsis">简介</param>
        /// <returns></returns>
        public Applications SetSynopsis([MaxLength(500)] string synopsis)
        {
            Synopsis = synopsis;
            return this;
        }
        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="status">状态</param>
        /// <returns></returns>
        public Applications SetStatus(QuaviNia.XTime.Enum.Status status)
        {
            // Rejects numeric values cast to Status without a named member.
            var s = System.Enum.IsDefined(typeof(QuaviNia.XTime.Enum.Status), status);
            if (!s)
            {
                throw new ParameterValueErrorException(nameof(status));
            }
            Status = status;
            return this;
        }
        /// <summary>
        /// 设置排序
        /// </summary>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public Applications SetSort(int sort)
        {
            // Any int is stored as given.
            Sort = sort;
            return this;
        }
    }
}
