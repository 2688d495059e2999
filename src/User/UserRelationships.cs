/*
 * Records, within a tenant, that a user was invited by another user, with a layer number and a
 * status. CreateDate comes from local server time when the object is built. The public constructor
 * sets only the ids and the status, leaving Layer at zero, and does not validate the status.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Enum.User;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.User;

public class UserRelationships : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserId
    {
        get;
        internal set;
    }

    public Guid InviterId
    {
        get;
        internal set;
    }

    public int Layer
    {
        get;
        internal set;
    }

    public UserRelationshipStatus Status
    {
        get;
        private set;
    }

    public DateTime CreateDate
    {
        get;
        internal set;
    } = DateTime.Now;

    protected UserRelationships()
    {
    }

    public UserRelationships(Guid id, Guid userId, Guid inviterId, UserRelationshipStatus status) : base(id)
    {
        UserId = userId;
        InviterId = inviterId;
        Status = status;
    }

    /// <summary>
    /// An undefined status throws ParameterTypeErrorException before Status changes.
    /// </summary>
    public UserRelationships SetStatus(UserRelationshipStatus status)
    {
        if (!System.Enum.IsDefined(typeof(UserRelationshipStatus), status))
        {
            throw new ParameterTypeErrorException("status");
        }
        Status = status;
        return this;
    }
}
