/*
 * Soft-deletable record of one points change for a user: points added, balance before and after,
 * synopsis, type, site and channel. RemainderPoints tracks how much of a positive grant is still
 * unused. SetAddPoints resets the remainder from the grant and UsePoints draws it down, so a grant
 * is consumed across later calls without changing AddPoints.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Enum.User;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.User;

public class UserPointsLogs : FullAuditedAggregateRoot<Guid>, IMultiTenant, ISoftDelete
{
    public Guid? TenantId { get; set; }

    public Guid UserId
    {
        get;
        private set;
    }

    public int AddPoints
    {
        get;
        private set;
    }

    public int OldPoints
    {
        get;
        private set;
    }

    public int NewPoints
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

    /// <summary>
    /// 积分类型
    /// </summary>
    public PointsType Type
    {
        get;
        private set;
    }

    public int RemainderPoints
    {
        get;
        internal set;
    }

    protected UserPointsLogs()
    {
    }

    /// <summary>
    /// Takes the remainder as its own argument instead of deriving it from addPoints. UserId stays
    /// Guid.Empty until SetUserId is called.
    /// </summary>
    internal UserPointsLogs(Guid id, int addPoints, int oldPoints, int newPoints, string synopsis, Guid channelId, PointsType type, int remainderPoints) : base(id)
    {
        AddPoints = addPoints;
        OldPoints = oldPoints;
        NewPoints = newPoints;
        Synopsis = synopsis;
        ChannelId = channelId;
        Type = type;
        RemainderPoints = remainderPoints;
    }

    /// <summary>
    /// Guid.Empty throws DataNotExistsErrorException; any other id is stored.
    /// </summary>
    public UserPointsLogs SetUserId(Guid userId)
    {
        if (userId == Guid.Empty)
        {
            throw new DataNotExistsErrorException(nameof(userId));
        }

        UserId = userId;
        return this;
    }

    /// <summary>
    /// Also resets the remainder: a positive amount becomes the full remainder, and zero or a
    /// deduction leaves none. Example: 50 gives a remainder of 50, and -20 gives 0.
    /// </summary>
    public UserPointsLogs SetAddPoints(int addPoints)
    {
        AddPoints = addPoints;
        RemainderPoints = addPoints > 0 ? addPoints : 0;

        return this;
    }

    public UserPointsLogs SetOldPoints(int oldPoints)
    {
        OldPoints = oldPoints;
        return this;
    }

    public UserPointsLogs SetNewPoints(int newPoints)
    {
        NewPoints = newPoints;
        return this;
    }

    public UserPointsLogs SetSynopsis(string synopsis)
    {
        Synopsis = synopsis;
        return this;
    }

    /// <summary>
    /// An undefined PointsType throws ParameterTypeErrorException, not the value error that the
    /// capital log uses.
    /// </summary>
    public UserPointsLogs SetType(PointsType type)
    {
        bool valid = System.Enum.IsDefined(typeof(PointsType), type);
        if (!valid)
        {
            throw new ParameterTypeErrorException(nameof(type));
        }

        Type = type;
        return this;
    }

    /// <summary>
    /// 使用API
    /// </summary>
    /// <param name="usedPoints">当次使用积分</param>
    /// <returns></returns>
    public UserPointsLogs UsePoints(int usedPoints)
    {
        // Asking for more than remains throws and leaves the remainder unchanged, while asking for
        // exactly the remainder brings it to zero. Example: with 30 remaining, using 20 leaves 10,
        // and then using 15 throws.
        if (this.RemainderPoints < usedPoints)
        {
            throw new ParameterValueErrorException(nameof(usedPoints));
        }

        RemainderPoints = this.RemainderPoints - usedPoints;
        return this;
    }
}
