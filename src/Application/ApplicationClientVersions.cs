/*
 * Holds one version record of an application client, soft-deletable and tenant-scoped. The public
 * constructor sends every value except the client id through the Set methods, so creation and
 * later edits follow the same rules. SetVersion parses the text with System.Version and copies its
 * four parts into Major, Minor, Build and Revision, which keeps the numeric columns in step with
 * the string. SetStatus rejects values that the enum does not declare, and SetConfig turns null or
 * empty into "{}". Each setter returns the same instance, so calls can be chained.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Application
{
    /// <summary>
    /// 应用客户端版本实体
    /// </summary>
    public class ApplicationClientVersions : Entity<Guid>, IMultiTenant, ISoftDelete
    {
        /// <summary>
        /// 租户ID
        /// </summary>
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 应用程序ID
        /// </summary>
        public Guid ApplicationId { get; set; }
        /// <summary>
        /// 应用客户端ID
        /// </summary>
        public Guid ApplicationClientId { get; set; }
        /// <summary>
        /// 版本
        /// </summary> 
        [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。"), MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")]
        public string Version { get; internal set; }
        /// <summary>
        /// 主版本
        /// </summary> 
        public int Major { get; set; }
        /// <summary>
        /// 副版本
        /// </summary> 
        public int Minor { get; set; }
        /// <summary>
        /// Build编号;
        /// </summary> 
        public int Build { get; set; }
        /// <summary>
        /// 修订编号。
        /// </summary> 
        public int Revision { get; set; }
        /// <summary>
        /// 简介
        /// </summary>
        [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
        public string Synopsis { get; private set; }
        /// <summary>
        /// 状态
        /// </summary>
        public Enum.Application.ApplicationClients.ApplicationClientVersionStatus Status { get; set; }
        /// <summary>
        /// 配置
        /// </summary>
        public string Config { get; set; }
        /// <summary>
        /// 排序
        /// </summary> 
        public int Sort { get; private set; }
        /// <summary>
        /// 是否已删除
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Runs none of the Set methods, so an instance built this way gets no version parsing, no
        /// enum check and no config default.
        /// </summary>
        protected ApplicationClientVersions()
        {
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="applicationClientId">应用客户端ID</param>
        /// <param name="version">版本</param>
        /// <param name="synopsis">简况</param>
        /// <param name="status">状态</param>
        /// <param name="config">配置</param>
        /// <param name="sort">排序</param>
        public ApplicationClientVersions(Guid id, Guid applicationClientId, string version, string synopsis, Enum.Application.ApplicationClients.ApplicationClientVersionStatus status, string config, int sort) : base(id)
        {
            ApplicationClientId = applicationClientId;
            // The version is set first, so text that System.Version cannot parse throws here and
            // the constructor never finishes.
            SetVersion(version);
            SetSynopsis(synopsis);
            SetStatus(status);
            SetConfig(config);
            SetSort(sort);
        }
        /// <summary>
        /// 设置版本
        /// </summary>
        /// <param name="version">版本</param>
        public ApplicationClientVersions SetVersion([MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。"), MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string version)
        {
            Version = version;
            var v = System.Version.Parse(version);
            Major = v.Major;
            Minor = v.Minor;
            Build = v.Build;
            Revision = v.Revision;
            return this;
        }
        /// <summary>
        /// 设置简介
        /// </summary>
        /// <param name="synopsis">简介</param>
        public ApplicationClientVersions SetSynopsis([MaxLength(500)] string synopsis)
        {
            Synopsis = synopsis;
            return this;
        }
        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="status">状态</param>
        public ApplicationClientVersions SetStatus(Enum.Application.ApplicationClients.ApplicationClientVersionStatus status)
        {
            // IsDefined checks the exact value, so an integer cast into the enum that matches no
            // declared member fails here.
            var s = System.Enum.IsDefined(typeof(Enum.Application.ApplicationClients.ApplicationClientVersionStatus), status);
            if (!s)
            {
                // Thrown before the assignment, so Status keeps its previous value.
                throw new ParameterValueErrorException(nameof(status));
            }
            Status = status;
            return this;
        }
        /// <summary>
        /// 设置排序
        /// </summary>
        /// <param name="sort">排序</param>
        public ApplicationClientVersions SetSort(int sort)
        {
            // Any int is accepted, negatives included, with no range check.
            Sort = sort;
            return this;
        }
        /// <summary>
        /// 设置配置
        /// </summary>
        /// <param name="config">配置</param>
        public ApplicationClientVersions SetConfig(string config)
        {
            // Null and "" both become "{}", so Config is never empty after this call. Whitespace
            // such as " " is not caught by IsNullOrEmpty and is stored as given.
            if (string.IsNullOrEmpty(config))
            {
                config = "{}";
            }
            Config = config;
            return this;
        }
    }
}
