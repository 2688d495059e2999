/*
 * Address entity of a user inside a tenant, indexed by tenant and creator. It holds region ids
 * with their names, the street address, the recipient name, the mobile number and a default flag.
 * Region fields and the default flag have internal setters, so code in this assembly, such as the
 * address manager, assigns them directly. Address, name and mobile change only through the
 * chainable setters.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Microsoft.EntityFrameworkCore;

using Volo.Abp;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using QuaviNia.XTime.Site.Common;


namespace QuaviNia.XTime.Site.User;

[Index(nameof(TenantId))]
[Index(nameof(CreatorId))]
public class UserAddresses : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public int ProvinceId{ get; internal set; }

    [MaxLength(200)]
    public string Province{ get; internal set; }

    public int CityId{ get; internal set; }

    [MaxLength(200)]
    public string City{ get; internal set; }

    public int CountyId{ get; internal set; }

    [MaxLength(200)]
    public string County{ get; internal set; }

    [MaxLength(500)]
    public string Address{ get; private set; }

    [MaxLength(200)]
    public string UserName{ get; private set; }

    [MaxLength(100)]
    public string Mobile{ get; private set; }

    public bool IsDefault{ get; internal set; }

    /// <summary>
    /// Parameterless constructor for EF Core materialization.
    /// </summary>
    protected UserAddresses() { }

    internal UserAddresses(Guid id , int provinceId, string province, int cityId, string city, int countyId, string county, string address, string userName, string mobile, bool isDefault) : base(id)
    {
        ProvinceId = provinceId;
        Province = province;
        CityId = cityId;
        City = city;
        CountyId = countyId;
        County = county;
        Address = address;
        UserName = userName;
        Mobile = mobile;
        IsDefault = isDefault;
    }

    /// <summary>
    /// Check.NotNullOrWhiteSpace throws on null, empty or whitespace. Otherwise the value is stored
    /// as given, without trimming.
    /// </summary>
    public UserAddresses SetUserName([MaxLength(200, ErrorMessage = "{0}长度不能超过{1}。"), Required(ErrorMessage = "{0}不能为空。")] string userName)
    {
        UserName = Check.NotNullOrWhiteSpace(userName, nameof(userName));
        return this;
    }

    /// <summary>
    /// Same rule as SetUserName: a blank value throws, and anything else is stored untrimmed.
    /// </summary>
    public UserAddresses SetAddress([MaxLength(500, ErrorMessage = "{0}长度不能超过{1}。"), Required(ErrorMessage = "{0}不能为空。")] string address)
    {
        Address = Check.NotNullOrWhiteSpace(address, nameof(address));
        return this;
    }

    /// <summary>
    /// Assigns without any check in the body, so unlike the other two setters it accepts null or
    /// blank here.
    /// </summary>
    public UserAddresses SetMobile([RegularExpression("^1[3456789]\\d{9}$", ErrorMessage = "{0}格式不正确")]string mobile)
    {
        Mobile = mobile;
        return this;
    }
}
