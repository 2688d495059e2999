using System;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Enum;
using static QuaviNia.XTime.Site.Enum.Pay;

namespace QuaviNia.XTime.Site.Application
{
    /// <summary>
    /// Payment configuration scoped to a tenant, site, application and client. Every property has a
    /// public setter and nothing is validated, so the constructor stores whatever it receives.
    /// </summary>
    public class Payments : Entity<Guid>, IMultiTenant, ISoftDelete
    {
        /// <summary>
        /// 租户ID
        /// </summary>
        public Guid? TenantId { get; set; }

        /// <summary>
        /// 站点Id
        /// </summary>
        public Guid? SiteId { get; internal set; }

        /// <summary>
        /// 应用程序Id
        /// </summary>
        public Guid ApplicationId { get; set; }

        /// <summary>
        /// 应用客户端实例Id
        /// </summary>
        public Guid ClientId { get; set; }

        /// <summary>
        /// 支付名称
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 副标题
        /// </summary>
        public string SubTitle { get; set; }

        /// <summary>
        /// logo
        /// </summary>
        public string ICO { get; set; }

        /// <summary>
        /// 随机数 32位字符串
        /// </summary>
        public string CertificatePrivateKey { get; set; }

        /// <summary>
        /// 微信支付后台支付证书 获取路径 wechat/certificate/apiclient_cert.pem
        /// </summary>
        public string CertificatePublicKey { get; set; }

        /// <summary>
        /// 商户API证书序列号 获取路径 wechat/certificate/apiclient_cert.pem
        /// </summary>
        public string CertificateSerialNumber { get; set; }

        /// <summary>
        /// 商户ID
        /// </summary>
        public string MerchantId { get; set; }


        /// <summary>
        /// 支付回调
        /// </summary>
        public string NotifyUrl { get; set; }


        /// <summary>
        /// 商户秘钥  可以自己设置
        /// </summary>
        public string Secret { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public PayType Type { get; set; }

        /// <summary>
        /// Uses the shared Status enum from QuaviNia.XTime.Enum, fully qualified to separate it
        /// from the site's own enum namespace.
        /// </summary>
        public XTime.Enum.Status Status { get; set; }

        /// <summary>
        /// 默认支付0
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// Through ISoftDelete, ABP filters rows with IsDeleted set to true out of normal queries
        /// instead of removing them.
        /// </summary>
        public bool IsDeleted { get; set; }

        protected Payments()
        {
        }

        /// <summary>
        /// The tenant is passed in explicitly rather than taken from the current tenant context, so
        /// the caller chooses the owning tenant.
        /// </summary>
        public Payments(Guid id, Guid? tenantId, Guid? siteId, Guid applicationId, Guid clientId, string title, string subTitle, string iCO,
                        string certificatePrivateKey, string certificatePublicKey, string certificateSerialNumber,
                        string merchantId, string notifyUrl, string secret, PayType type, XTime.Enum.Status status, bool isDefault, int sort, bool isDeleted) : base(id)
        {
            TenantId = tenantId;
            SiteId = siteId;
            ApplicationId = applicationId;
            ClientId = clientId;
            Title = title;
            SubTitle = subTitle;
            ICO = iCO;
            CertificatePrivateKey = certificatePrivateKey;
            CertificatePublicKey = certificatePublicKey;
            CertificateSerialNumber = certificateSerialNumber;
            MerchantId = merchantId;
            NotifyUrl = notifyUrl;
            Secret = secret;
            Type = type;
            Status = status;
            IsDefault = isDefault;
            Sort = sort;
            IsDeleted = isDeleted;
        }
    }
}
