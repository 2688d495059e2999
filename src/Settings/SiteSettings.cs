/*
 * Holds two string constants: the settings group name and the module name.
 */
namespace QuaviNia.XTime.Site.Settings;

public static class SiteSettings
{
    public const string GroupName = "Site";
    public const string ModuleName = "XTime.Site";
}
