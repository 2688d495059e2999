using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.XTime.Site.File;

/// <summary>
/// A tenant-scoped storage server with credentials and a bucket. FileServersManager keeps the Code
/// unique and allows only one server to be default.
/// </summary>
public class FileServers : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    [Required(ErrorMessage = "{0}不能为空。")]
    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Title { get; private set; } = default!;

    /// <summary>
    /// 标识
    /// </summary>
    [Required(ErrorMessage = "{0}不能为空。")]
    [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Code { get; internal set; } = default!;

    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? ICO { get; private set; }

    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? LinkAddress { get; private set; }

    /// <summary>
    /// AK
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? AccessKey { get; private set; }

    /// <summary>
    /// SK
    /// </summary>
    [MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? SecretKey { get; private set; }

    /// <summary>
    /// 空间名称
    /// </summary>
    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string? Bucket { get; private set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; private set; }

    /// <summary>
    /// 是否默认
    /// </summary>
    public bool IsDefault { get; internal set; } = false;

    /// <summary>
    /// 实例化
    /// </summary>
    protected FileServers()
    {

    }

    /// <summary>
    /// 实例化
    /// </summary>
    /// <param name="id"></param>
    /// <param name="title"></param>
    /// <param name="code"></param>
    /// <param name="iCO"></param>
    /// <param name="linkAddress"></param>
    /// <param name="accessKey"></param>
    /// <param name="secretKey"></param>
    /// <param name="bucket"></param>
    /// <param name="sort"></param>
    /// <param name="isDefault"></param>
    internal FileServers(Guid id, [NotNull] string title, [NotNull] string code, string? iCO, string? linkAddress, string? accessKey, string? secretKey, string? bucket, int sort, bool isDefault) : base(id)
    {
        // Assigns the values unchecked; FileServersManager passes empty placeholders here and then
        // fills each field through the setters.
        Title = title;
        Code = code;
        ICO = iCO;
        LinkAddress = linkAddress;
        AccessKey = accessKey;
        SecretKey = secretKey;
        Bucket = bucket;
        Sort = sort;
        IsDefault = isDefault;
    }

    /// <summary>
    /// 修改名称
    /// </summary>
    /// <param name="title"></param>
    /// <returns></returns>
    public FileServers SetTitle([MaxLength(200)] string title)
    {
        // Title is the only setter that rejects null or whitespace; the others accept null.
        Check.NotNullOrWhiteSpace(title, nameof(title));
        Title = title;
        return this;
    }

    /// <summary>
    /// 准备修改图标
    /// </summary>
    /// <param name="ico"></param>
    /// <returns></returns>
    public FileServers SetICO([MaxLength(500)] string? ico)
    {
        ICO = ico;
        return this;
    }

    /// <summary>
    /// 设置访问地址
    /// </summary>
    /// <param name="linkAddress"></param>
    /// <returns></returns>
    public FileServers SetLinkAddress([MaxLength(500)] string? linkAddress)
    {
        LinkAddress = linkAddress;
        return this;
    }

    /// <summary>
    /// 设置访问密钥
    /// </summary>
    /// <param name="accessKey"></param>
    /// <returns></returns>
    public FileServers SetAccessKey([MaxLength(500)] string? accessKey)
    {
        AccessKey = accessKey;
        return this;
    }

    /// <summary>
    /// 设置访问密钥
    /// </summary>
    /// <param name="secretKey"></param>
    /// <returns></returns>
    public FileServers SetSecretKey([MaxLength(500)] string? secretKey)
    {
        SecretKey = secretKey;
        return this;
    }

    /// <summary>
    /// 设置存储空间
    /// </summary>
    /// <param name="bucket"></param>
    /// <returns></returns>
    public FileServers SetBucket([MaxLength(200)] string? bucket)
    {
        Bucket = bucket;
        return this;
    }

    /// <summary>
    /// 设置排序
    /// </summary>
    /// <param name="sort"></param>
    /// <returns></returns>
    public FileServers SetSort(int sort)
    {
        Sort = sort;
        return this;
    }
}
