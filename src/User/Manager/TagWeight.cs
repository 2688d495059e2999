/*
 * Plain holder that pairs a tag name with a decimal weight.
 */
namespace QuaviNia.XTime.Site.User.Manager;

public class TagWeight
{
    public string TagName
    {
        get;
        set;
    }

    public decimal Weight
    {
        get;
        set;
    }
}
