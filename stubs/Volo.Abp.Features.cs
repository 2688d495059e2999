// Stand-in for the ABP package Volo.Abp.Features, which no registry here serves: feature
// definitions gathered from every FeatureDefinitionProvider, and the checker that reads the
// current tenant's value, else the definition's default.
using Volo.Abp.DependencyInjection;
using Volo.Abp.FeatureManagement;
using Volo.Abp.Localization;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Validation.StringValues;

namespace Volo.Abp.Features;

public abstract class FeatureDefinitionProvider : ITransientDependency
{
    public abstract void Define(IFeatureDefinitionContext context);
}

public interface IFeatureDefinitionContext
{
    FeatureGroupDefinition AddGroup(string name, LocalizableString? displayName = null);

    FeatureGroupDefinition? GetGroupOrNull(string name);
}

public class FeatureGroupDefinition
{
    public List<FeatureDefinition> Features { get; } = [];

    public FeatureDefinition AddFeature(string name, string? defaultValue = null, LocalizableString? displayName = null,
        LocalizableString? description = null, IStringValueType? valueType = null)
    {
        // In this stub the display name, description and value type are dropped, while ABP's
        // FeatureDefinition keeps them.
        var feature = new FeatureDefinition(name, defaultValue);
        Features.Add(feature);
        return feature;
    }
}

public class FeatureDefinition(string name, string? defaultValue)
{
    public string Name { get; } = name;

    public string? DefaultValue { get; } = defaultValue;
}

/// <summary>
/// Runs every provider once and holds the groups they define.
/// </summary>
public class FeatureDefinitionManager : IFeatureDefinitionContext, ISingletonDependency
{
    private readonly Dictionary<string, FeatureGroupDefinition> _groups = new();

    public FeatureDefinitionManager(IEnumerable<FeatureDefinitionProvider> providers)
    {
        foreach (var provider in providers)
        {
            provider.Define(this);
        }
    }

    public FeatureGroupDefinition AddGroup(string name, LocalizableString? displayName = null)
    {
        if (_groups.ContainsKey(name))
        {
            throw new AbpException($"There is already an existing feature group with name: {name}");
        }

        return _groups[name] = new FeatureGroupDefinition();
    }

    public FeatureGroupDefinition? GetGroupOrNull(string name)
    {
        return _groups.GetValueOrDefault(name);
    }

    public FeatureDefinition Get(string name)
    {
        return _groups.Values.SelectMany(group => group.Features).FirstOrDefault(feature => feature.Name == name)
               ?? throw new AbpException($"Undefined feature: {name}");
    }
}

public interface IFeatureChecker
{
    Task<string?> GetOrNullAsync(string name);
}

public class FeatureChecker(FeatureDefinitionManager definitions, FeatureManager featureManager, ICurrentTenant currentTenant)
    : IFeatureChecker, ITransientDependency
{
    public Task<string?> GetOrNullAsync(string name)
    {
        var feature = definitions.Get(name);
        // Only a stored tenant value or the default is read here; ABP's checker also asks its
        // other value providers, such as the edition's.
        if (currentTenant.Id.HasValue && featureManager.TenantValues.TryGetValue((currentTenant.Id.Value, name), out var value))
        {
            return Task.FromResult(value);
        }

        return Task.FromResult(feature.DefaultValue);
    }
}
