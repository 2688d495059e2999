/*
 * Soft-deletable record of one change to a user's capital: the amount added, the balance before
 * and after, the frozen amount, the capital type, the change type, a synopsis, and site and
 * channel ids. The constructor assigns fields directly and leaves SiteId and TenantId unset. The
 * enum checks in SetType and SetChanngeType therefore apply only when those setters are called,
 * not to constructor arguments.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Enum.User;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.User;

public class UserCapitalLogs : FullAuditedAggregateRoot<Guid>, IMultiTenant, ISoftDelete
{
    public Guid? TenantId { get; set; }

    /// <summary>
    /// 站点Id
    /// </summary>
    public Guid SiteId
    {
        get;
        internal set;
    }

    /// <summary>
    /// 渠道Id
    /// </summary>
    public Guid ChannelId
    {
        get;
        internal set;
    }

    public Guid UserId
    {
        get;
        private set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal AddCapital
    {
        get;
        private set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal OldCapital
    {
        get;
        private set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal NewCapital
    {
        get;
        private set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal FrozenCapital
    {
        get;
        private set;
    }

    public CapitalType Type
    {
        get;
        private set;
    }

    public CapitalChanngeType ChanngeType
    {
        get;
        private set;
    }

    [MaxLength(500)]
    public string Synopsis
    {
        get;
        private set;
    }

    protected UserCapitalLogs()
    {
    }

    /// <summary>
    /// Internal, so new logs are made only from within this assembly. No arithmetic ties the
    /// amounts together: NewCapital is stored as passed, not computed from OldCapital plus
    /// AddCapital.
    /// </summary>
    internal UserCapitalLogs(Guid id, Guid userId, decimal addCapital, decimal oldCapital, decimal newCapital, decimal frozenCapital, CapitalType type, CapitalChanngeType channgeType, string synopsis, Guid channelId) : base(id)
    {
        SetUserId(userId);
        AddCapital = addCapital;
        OldCapital = oldCapital;
        NewCapital = newCapital;
        FrozenCapital = frozenCapital;
        Type = type;
        ChanngeType = channgeType;
        Synopsis = synopsis;
        ChannelId = channelId;
    }

    /// <summary>
    /// Stores any id, Guid.Empty included, unlike SetUserId on the points log.
    /// </summary>
    public UserCapitalLogs SetUserId(Guid userId)
    {
        UserId = userId;
        return this;
    }

    public UserCapitalLogs SetAddCapital(decimal addCapital)
    {
        AddCapital = addCapital;
        return this;
    }

    public UserCapitalLogs SetOldCapital(decimal oldCapital)
    {
        OldCapital = oldCapital;
        return this;
    }

    public UserCapitalLogs SetNewCapital(decimal newCapital)
    {
        NewCapital = newCapital;
        return this;
    }

    public UserCapitalLogs SetFrozenCapital(decimal frozenCapital)
    {
        FrozenCapital = frozenCapital;
        return this;
    }

    /// <summary>
    /// Enum.IsDefined makes an integer cast to CapitalType that matches no declared member throw
    /// ParameterValueErrorException before Type changes.
    /// </summary>
    public UserCapitalLogs SetType(CapitalType type)
    {
        bool valid = System.Enum.IsDefined(typeof(CapitalType), type);
        if (!valid)
        {
            throw new ParameterValueErrorException(nameof(type));
        }
        Type = type;
        return this;
    }

    /// <summary>
    /// Same rule as SetType, applied to the change type.
    /// </summary>
    public UserCapitalLogs SetChanngeType(CapitalChanngeType channgeType)
    {
        bool valid = System.Enum.IsDefined(typeof(CapitalChanngeType), channgeType);
        if (!valid)
        {
            throw new ParameterValueErrorException(nameof(channgeType));
        }
        ChanngeType = channgeType;
        return this;
    }

    /// <summary>
    /// Stored as given; the 500-character limit is declared on the property, not checked here.
    /// </summary>
    public UserCapitalLogs SetSynopsis(string synopsis)
    {
        Synopsis = synopsis;
        return this;
    }
}
