/*
 * Links a user to an external login identity for one application client: open id, union id, a
 * status, and subscribe and unsubscribe times. It is a plain entity, neither audited nor
 * soft-deletable. Of its setters only SetStatus validates; the ids and times are stored as given.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Enum.User;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.User;

public class UserLoginProviders : Entity<Guid>, IMultiTenant
{
    [MaxLength(36, ErrorMessage = "{0}长度不能超过{1}。")]
    public Guid? TenantId { get; set; }

    public Guid UserId
    {
        get;
        set;
    }

    [MaxLength(36, ErrorMessage = "{0}长度不能超过{1}。")]
    public Guid ApplicationClientId
    {
        get;
        internal set;
    }

    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string OpenId
    {
        get;
        private set;
    }

    [MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。")]
    public string UnionId
    {
        get;
        private set;
    }

    /// <summary>
    /// 微信用户状态
    /// </summary>
    public LoginProviderStatus Status
    {
        get;
        private set;
    }

    /// <summary>
    /// 关注时间
    /// </summary>
    public DateTime? SubscribeTime
    {
        get;
        private set;
    }

    /// <summary>
    /// 取消日期
    /// </summary>
    public DateTime? UnSubscribeTime
    {
        get;
        private set;
    }

    protected UserLoginProviders()
    {
    }

    /// <summary>
    /// Assigns every field directly, so a status passed here skips the Enum.IsDefined check that
    /// SetStatus applies. TenantId is not set here.
    /// </summary>
    internal UserLoginProviders(Guid id, Guid userId, Guid applicationClientId, string openId, string unionId, LoginProviderStatus status, DateTime? subscribeTime, DateTime? unSubscribeTime) : base(id)
    {
        UserId = userId;
        ApplicationClientId = applicationClientId;
        OpenId = openId;
        UnionId = unionId;
        Status = status;
        SubscribeTime = subscribeTime;
        UnSubscribeTime = unSubscribeTime;
    }

    public UserLoginProviders SetOpenId(string openId)
    {
        OpenId = openId;
        return this;
    }

    public UserLoginProviders SetUnionId(string unionId)
    {
        UnionId = unionId;
        return this;
    }

    /// <summary>
    /// A value that is not a declared LoginProviderStatus member throws
    /// ParameterValueErrorException before Status changes.
    /// </summary>
    public UserLoginProviders SetStatus(LoginProviderStatus status)
    {
        if (!System.Enum.IsDefined(typeof(LoginProviderStatus), status))
        {
            throw new ParameterValueErrorException("status");
        }
        Status = status;
        return this;
    }

    /// <summary>
    /// Nullable, so passing null clears a stored time. Nothing checks this time against the
    /// unsubscribe time.
    /// </summary>
    public UserLoginProviders SetSubscribeTime(DateTime? subscribeTime)
    {
        SubscribeTime = subscribeTime;
        return this;
    }

    public UserLoginProviders SetUnSubscribeTime(DateTime? unSubscribeTime)
    {
        UnSubscribeTime = unSubscribeTime;
        return this;
    }
}
