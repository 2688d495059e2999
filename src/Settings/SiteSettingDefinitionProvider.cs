/*
 * Define adds no settings, so this provider registers nothing.
 */
using Volo.Abp.Settings;

namespace QuaviNia.XTime.Site.Settings;

public class SiteSettingDefinitionProvider : SettingDefinitionProvider
{
    public override void Define(ISettingDefinitionContext context)
    {
    }
}
