/*
 * Weighted tag attached to a user and keyed by the pair of user id and tag id. The tag name is
 * stored alongside, and the weight is a two-decimal column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp;
using Volo.Abp.Domain.Entities;


namespace QuaviNia.XTime.Site.User;

public class UserTags : Entity
{
    [Required(ErrorMessage = "{0}不能为空。")]
    public Guid UserId
    {
        get;
        set;
    }

    [Required(ErrorMessage = "{0}不能为空。")]
    public Guid TagId
    {
        get;
        set;
    }

    public string TagName
    {
        get;
        set;
    }

    [Column(TypeName = "decimal(18,2)")]
    public decimal Weight
    {
        get;
        set;
    }

    protected UserTags()
    {
    }

    internal UserTags(Guid userId, Guid tagId, string tagName, decimal weight)
    {
        UserId = userId;
        TagId = tagId;
        TagName = tagName;
        Weight = weight;
    }

    /// <summary>
    /// Composite key: a row is identified by the user id and tag id together.
    /// </summary>
    public override object[] GetKeys()
    {
        return new object[] { UserId, TagId };
    }
}
