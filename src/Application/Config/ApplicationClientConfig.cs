using System.ComponentModel.DataAnnotations;

namespace QuaviNia.XTime.Site.Application.Config;

/// <summary>
/// Settings for one client application, grouped into update, app credential, refund and payment
/// fields. The MaxLength limits cap stored length only; none of the properties is initialized or
/// required, so each stays null until set, and IsCanRefund does not by itself require RefundKey or
/// RefundCert to be filled.
/// </summary>
public class ApplicationClientConfig
{
    #region 客户端自动更新地址配置
    /// <summary>
    /// 客户端更新版本号
    /// </summary>
    [MaxLength(200)]
    public string Version { get; set; }

    /// <summary>
    /// 客户端更新摘要
    /// </summary>
    [MaxLength(500)]
    public string VersionSynopsis { get; set; }
    #endregion

    #region 客户端app认证和支付配置

    /// <summary>
    /// 客户端app分配的appid
    /// </summary>
    [MaxLength(200)]
    public string PlatformAppId { get; set; }

    /// <summary>
    /// 客户端app分配的秘钥
    /// </summary>
    [MaxLength(200)]
    public string PlatformAppSecret { get; set; }

    /// <summary>
    /// 客户端pkcs证书
    /// </summary>
    [MaxLength(500)]
    public string PKCSCert { get; set; }

    /// <summary>
    /// 客户端app是否可以退款
    /// </summary>
    public bool IsCanRefund { get; set; }

    /// <summary>
    /// 客户端app退款文件密钥
    /// </summary>
    [MaxLength(200)]
    public string RefundKey { get; set; }

    /// <summary>
    /// 客户端app退款证书
    /// </summary>
    [MaxLength(500)]
    public string RefundCert { get; set; }

    /// <summary>
    /// 客户端支付用的平台的appid
    /// </summary>
    [MaxLength(50)]
    public string PlatfromPayId { get; set; }

    /// <summary>
    /// 客户端支付用的平台的secret
    /// </summary>
    [MaxLength(200)]
    public string PlatfromPaySecret { get; set; }
    #endregion
}
