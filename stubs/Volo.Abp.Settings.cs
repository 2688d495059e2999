// Stand-in for the ABP package Volo.Abp.Settings, which no registry here serves.
namespace Volo.Abp.Settings;

public interface ISettingDefinitionContext
{
}

public abstract class SettingDefinitionProvider
{
    public abstract void Define(ISettingDefinitionContext context);
}
