/*
 * Models a tenant-scoped shared code keyed by its Code string rather than a Guid. It stores an
 * optional config string, an optional user id, a type and an expiry date, which defaults to
 * DateTime.MaxValue, the latest representable date. The internal constructor sends every value
 * except Code through the public setters, so the enum check in SetType also runs at creation. Each
 * setter returns the instance so calls can be chained.
 */
using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Exceptions;
using static QuaviNia.XTime.Site.Enum.MysteryCode;

namespace QuaviNia.XTime.Site.Common;

/// <summary>
/// 神秘代码【分享】
/// </summary>
public class MysteryCodes : Entity, IMultiTenant
{
    /// <summary>
    ///  /站点id
    /// </summary>
    public Guid? TenantId { get; set; }

    /// <summary>
    /// 标识
    /// </summary>
    [MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")]
    public string Code { get; internal set; } = default!;

    /// <summary>
    /// 配置
    /// </summary>
    public string? Config { get; private set; }

    /// <summary>
    /// ** 当Type=User时填写用户Id **
    /// </summary>
    public Guid? UserId { get; private set; }

    /// <summary>
    /// 类型
    /// </summary> 
    public MysteryCodeType Type { get; private set; }

    /// <summary>
    /// 过期日期
    /// </summary>
    public DateTime ExpirationDate { get; private set; } = DateTime.MaxValue;

    /// <summary>
    /// ABP's keyless Entity base needs GetKeys to name the key, and returning only Code makes it
    /// the sole key.
    /// </summary>
    public override object[] GetKeys()
    {
        return [Code];
    }

    /// <summary>
    /// Protected, so code outside the class and its subclasses has to use the internal constructor.
    /// </summary>
    protected MysteryCodes()
    {

    }

    /// <summary>
    /// Internal, so only code in this assembly can create codes.
    /// </summary>
    internal MysteryCodes(string code, string? config, Guid? userId, MysteryCodeType type, DateTime expirationDate)
    {
        Code = code;
        SetConfig(config);
        SetUserId(userId);
        SetType(type);
        SetExpirationDate(expirationDate);
    }

    /// <summary>
    /// 设置配置
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public MysteryCodes SetConfig(string? config)
    {
        Config = config;
        return this;
    }

    /// <summary>
    /// 设置类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public MysteryCodes SetType(MysteryCodeType type)
    {
        // IsDefined rejects integers cast to MysteryCodeType that match no member, so the method
        // throws before Type changes.
        var s = System.Enum.IsDefined(typeof(MysteryCodeType), type);
        if (!s)
        {
            throw new ParameterValueErrorException(nameof(type));
        }
        Type = type;
        return this;
    }

    /// <summary>
    /// 设置UserId
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public MysteryCodes SetUserId(Guid? userId)
    {
        UserId = userId;
        return this;
    }

    /// <summary>
    /// 设置过期日期
    /// </summary>
    /// <param name="expirationDate"></param>
    /// <returns></returns>
    public MysteryCodes SetExpirationDate(DateTime expirationDate)
    {
        // Any DateTime is stored as given, including one already in the past.
        ExpirationDate = expirationDate;
        return this;
    }
}
