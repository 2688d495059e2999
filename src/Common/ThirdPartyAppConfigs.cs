using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.XTime.Site.Common;

public class ThirdPartyAppConfigs : Entity<Guid>, IMultiTenant, ISoftDelete
{
    /// <summary>
    /// 站点id
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary> 
    /// 站点Id
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    public Guid SiteId { get; internal set; }

    /// <summary> 
    /// 配置名称
    /// </summary>
    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Title { get; private set; }

    /// <summary> 
    /// 配置标识
    /// </summary>
    [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
    [MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")]
    public string Code { get; internal set; } = default!;

    /// <summary> 
    /// 配置简介
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Synopsis { get; private set; }

    /// <summary> 
    /// 图标
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Logo { get; private set; }

    /// <summary>
    /// 身份认证凭据
    /// </summary>
    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? AppID { get; set; }

    /// <summary>
    /// 通信密钥
    /// </summary>
    public string? APIKey { get; set; }
    /// <summary>
    /// 通信密钥
    /// </summary>
    public string? SecretKey { get; set; }

    /// <summary>
    /// 其他配置 json类型
    /// </summary>
    public string? Config { get; set; }

    /// <summary>
    /// 软删除
    /// </summary>
    public bool IsDeleted { get; set; } = false;

    /// <summary> 
    /// Constructor
    /// </summary>
    protected ThirdPartyAppConfigs()
    {

    }

    /// <summary>
    /// Code is assigned directly, and the other fields go through setters, so an empty title or
    /// AppID throws here.
    /// </summary>
    internal ThirdPartyAppConfigs(Guid id, Guid siteId, [NotNull] string title, [NotNull] string code, string? synopsis, string? logo, string appID, string aPIKey, string secretKey, string config)
        : base(id)
    {
        SiteId = siteId;
        Code = code;
        SetTitle(title);
        SetSynopsis(synopsis);
        SetLogo(logo);
        SetAppID(appID);
        SetAPIKey(aPIKey);
        SetSecretKey(secretKey);
        SetConfig(config);
    }

    /// <summary> 
    /// 设置配置名称 
    /// </summary>
    /// <param name="title">配置名称</param>
    /// <returns></returns>
    public ThirdPartyAppConfigs SetTitle([MaxLength(200)] string title)
    {
        Check.NotNullOrWhiteSpace(title, nameof(title));

        Title = title;

        return this;
    }

    /// <summary> 
    /// 设置简介 
    /// </summary>
    /// <param name="synopsis">简介</param>
    /// <returns></returns>
    public ThirdPartyAppConfigs SetSynopsis([MaxLength(500)] string? synopsis)
    {
        Synopsis = synopsis;

        return this;
    }

    /// <summary> 
    /// 设置图标 
    /// </summary>
    /// <param name="logo">图标</param>
    /// <returns></returns>
    public ThirdPartyAppConfigs SetLogo([MaxLength(500)] string? logo)
    {
        Logo = logo;

        return this;
    }

    /// <summary> 
    /// 设置配置 
    /// </summary>
    /// <param name="config">配置</param>
    /// <returns></returns>
    public ThirdPartyAppConfigs SetConfig(string config)
    {
        // Null or empty config is stored as "{}" so that Config always holds a JSON object text.
        if (string.IsNullOrEmpty(config))
        {
            config = "{}";
        }

        Config = config;

        return this;
    }

    /// <summary>
    /// 设置接口凭证
    /// </summary>
    /// <param name="appID"></param>
    /// <returns></returns>
    public ThirdPartyAppConfigs SetAppID([MaxLength(200)] string? appID)
    {
        // AppID is required once set through here, even though the property's public setter allows
        // null.
        Check.NotNullOrWhiteSpace(appID, nameof(appID));

        AppID = appID;

        return this;
    }

    /// <summary>
    /// 设置接口调用密钥
    /// </summary>
    /// <param name="apiKey"></param>
    /// <returns></returns>
    public ThirdPartyAppConfigs SetAPIKey(string? apiKey)
    {
        APIKey = apiKey;

        return this;
    }

    /// <summary>
    /// 设置第三方凭据
    /// </summary>
    /// <param name="secretKey"></param>
    /// <returns></returns>
    public ThirdPartyAppConfigs SetSecretKey(string? secretKey)
    {
        SecretKey = secretKey;
        return this;
    }
}
