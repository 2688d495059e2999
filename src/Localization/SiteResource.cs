namespace QuaviNia.XTime.Site.Localization;

/// <summary>
/// 站点模块的本地化资源
/// </summary>
public class SiteResource
{
}
