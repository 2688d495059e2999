// Stand-in for the ABP package Volo.Abp.FeatureManagement.Domain, which no registry here serves:
// the module, and the feature manager that keeps each tenant's values of defined features in memory.
using System.Collections.Concurrent;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Features;
using Volo.Abp.Modularity;

namespace Volo.Abp.FeatureManagement;

public class AbpFeatureManagementDomainModule : AbpModule
{
    /// <summary>
    /// A provider is registered as its own class; it is also made available as a
    /// FeatureDefinitionProvider so that the definition manager finds it.
    /// </summary>
    public override void PostConfigureServices(ServiceConfigurationContext context)
    {
        var providerTypes = context.Services
            .Select(descriptor => descriptor.ImplementationType)
            .Where(type => type != null && type.IsSubclassOf(typeof(FeatureDefinitionProvider)))
            .Distinct()
            .ToList();
        foreach (var providerType in providerTypes)
        {
            context.Services.AddTransient(typeof(FeatureDefinitionProvider), providerType!);
        }
    }
}

public interface IFeatureManager
{
    Task SetForTenantAsync(Guid tenantId, string name, string? value, bool forceToSet = false);
}

public class FeatureManager(FeatureDefinitionManager definitions) : IFeatureManager, ISingletonDependency
{
    internal ConcurrentDictionary<(Guid TenantId, string Name), string?> TenantValues { get; } = new();

    public Task SetForTenantAsync(Guid tenantId, string name, string? value, bool forceToSet = false)
    {
        TenantValues[(tenantId, definitions.Get(name).Name)] = value;
        return Task.CompletedTask;
    }
}
