using Volo.Abp.Features;
using Volo.Abp.Localization;
using Volo.Abp.Validation.StringValues;
using QuaviNia.XTime.Site.Localization;

namespace QuaviNia.XTime.Site.Settings
{
    /// <summary>
    /// 定义租户级别特征
    /// </summary>
    /// <remarks>初始化模块特征<br />
    /// 通过特征分组视图可为每个租户选择授权使用的模块<br />
    /// 当前特征定义对象继承自定义租户级别特征基类
    /// </remarks>
    class FeaturesDefinitionProvider : FeatureDefinitionProvider
    {
        /// <summary>
        /// 添加特征定义
        /// </summary>
        /// <remarks>当特征不存在时添加至「模块」特征分组</remarks>
        /// <param name="context">定义租户特征上下文</param>
        public override void Define(IFeatureDefinitionContext context)
        {
            // The "Module" group may already be defined by another module's provider. Adding it
            // twice would fail, so it is reused when present.
            var moduleFeatures = context.GetGroupOrNull("Module");
            if (moduleFeatures == null)
            {
                moduleFeatures = context.AddGroup("Module", LocalizableString.Create<SiteResource>("XTime.Module"));
                // The default of "true" switches the site module on for every tenant until a
                // tenant turns it off.
                moduleFeatures.AddFeature("XTime.Site", "true", LocalizableString.Create<SiteResource>("XTime.Site"), null, new ToggleStringValueType());
            }
            else
            {
                // The feature is added in both branches, so it always ends up in the "Module"
                // group.
                moduleFeatures.AddFeature("XTime.Site", "true", LocalizableString.Create<SiteResource>("XTime.Site"), null, new ToggleStringValueType());
            }
            // No default: a tenant whose limit is not set may create no site (see SitesManager).
            moduleFeatures.AddFeature("Site.EnableCreateSiteCount", null, LocalizableString.Create<SiteResource>("Site.EnableCreateSiteCount"));
        }
    }
}
