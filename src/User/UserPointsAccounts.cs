/*
 * Points account of one user in a tenant, identified by the user id and holding total, normal and
 * exchange-money points as integers. The constructor and the three chainable setters store values
 * as given. Nothing keeps the total equal to the sum of the other two.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;


namespace QuaviNia.XTime.Site.User;

public class UserPointsAccounts : FullAuditedAggregateRoot, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserId
    {
        get;
        internal set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public int TotalPoints {
        get;
        internal set;
    } = 0;

    [Column(TypeName = "decimal(18,2)")]
    public int NormalPoints
    {
        get;
        internal set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public int ExchangeMoneyPoints
    {
        get;
        internal set;
    }

    protected UserPointsAccounts()
    {
    }

    public UserPointsAccounts(Guid userId, int totalPoints, int normalPoints, int exchangeMoneyPoints)
    {
        UserId = userId;
        TotalPoints = totalPoints;
        NormalPoints = normalPoints;
        ExchangeMoneyPoints = exchangeMoneyPoints;
    }

    /// <summary>
    /// The body stores the value without enforcing the zero-and-up range declared on the parameter.
    /// </summary>
    public UserPointsAccounts SetTotalPoints([Range(0d, (double)decimal.MaxValue, ErrorMessage = "{0}范围需要在{1}和{2}之间。")] int totalPoints)
    {
        TotalPoints = totalPoints;
        return this;
    }

    public UserPointsAccounts SetNormalPoints([Range(0d, (double)decimal.MaxValue, ErrorMessage = "{0}范围需要在{1}和{2}之间。")] int normalPoints)
    {
        NormalPoints = normalPoints;
        return this;
    }
    public UserPointsAccounts SetExchangeMoneyPoints([Range(0d, (double)decimal.MaxValue, ErrorMessage = "{0}范围需要在{1}和{2}之间。")] int exchangeMoneyPoints)
    {
        ExchangeMoneyPoints = exchangeMoneyPoints;
        return this;
    }


    /// <summary>
    /// UserId is the only key, so the account is identified by its user id.
    /// </summary>
    public override object[] GetKeys()
    {
        return new object[] { UserId };
    }
}
