using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.XTime.Site.Application
{
    /// <summary>
    /// 应用客户端协议实体
    /// </summary>
    public class ApplicationClientAgreements : Entity<Guid>, IMultiTenant, ISoftDelete
    {
        /// <summary>
        /// Tenant is set only from the constructor argument; no site link exists on this entity.
        /// </summary>
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 应用客户端ID
        /// </summary>
        public Guid ApplicationClientId { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Title { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Code { get; set; }
        /// <summary>
        /// 协议
        /// </summary>
        public string Agreement { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; }
        /// <summary>
        /// 是否已删除
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Parameterless constructor for Entity Framework Core materialization only.
        /// </summary>
        protected ApplicationClientAgreements()
        {
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="tenantId">租户ID</param>
        /// <param name="applicationClientId">应用客户端ID</param>
        /// <param name="title">标题</param>
        /// <param name="code">编码</param>
        /// <param name="agreement">协议</param>
        /// <param name="sort">排序</param>
        public ApplicationClientAgreements(Guid id, Guid? tenantId, Guid applicationClientId, string title, string code, string agreement, int sort) : base(id)
        {
            // Fields are stored as given; no length, null or duplicate checks run in this
            // constructor.
            TenantId = tenantId;
            ApplicationClientId = applicationClientId;
            Title = title;
            Code = code;
            Agreement = agreement;
            Sort = sort;
        }
    }
}
