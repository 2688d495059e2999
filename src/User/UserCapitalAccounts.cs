/*
 * Capital account of one user in a tenant, identified by the user id rather than its own id. It
 * holds total, frozen, non-withdrawable and withdrawable amounts as two-decimal columns. Balances
 * have internal setters, so after construction only code in this assembly changes them. The
 * constructor stores the four amounts as given and checks nothing about how they relate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;


namespace QuaviNia.XTime.Site.User;

public class UserCapitalAccounts : FullAuditedAggregateRoot, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserId
    {
        get;
        internal set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal TotalCapital
    {
        get;
        internal set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal TotalFrozenCapital
    {
        get;
        internal set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal NonWithdrawalCapital
    {
        get;
        internal set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal WithdrawalCapital
    {
        get;
        internal set;
    }


    protected UserCapitalAccounts()
    {
    }

    public UserCapitalAccounts(Guid userId, decimal totalCapital, decimal totalFrozenCapital, decimal nonWithdrawalCapital, decimal withdrawalCapital)
    {
        UserId = userId;
        TotalCapital = totalCapital;
        TotalFrozenCapital = totalFrozenCapital;
        NonWithdrawalCapital = nonWithdrawalCapital;
        WithdrawalCapital = withdrawalCapital;
    }

    /// <summary>
    /// UserId is the entity's only key, which makes the user id the account's identity.
    /// </summary>
    public override object[] GetKeys()
    {
        return new object[] { UserId };
    }
}
