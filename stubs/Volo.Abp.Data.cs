// Stand-in for the ABP package Volo.Abp.Data, which no registry here serves: data filters that
// can be switched off for a scope, and the data seeder that runs every registered contributor.
using System.Collections.Concurrent;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Data;

public interface IDataFilter
{
    IDisposable Disable<TFilter>() where TFilter : class;

    bool IsEnabled<TFilter>() where TFilter : class;
}

/// <summary>
/// A filter is enabled unless disabled in the current async flow; Dispose restores the former state.
/// </summary>
public class DataFilter : IDataFilter, ISingletonDependency
{
    private static readonly ConcurrentDictionary<Type, AsyncLocal<bool?>> States = new();

    public IDisposable Disable<TFilter>() where TFilter : class
    {
        var state = States.GetOrAdd(typeof(TFilter), _ => new AsyncLocal<bool?>());
        var previous = state.Value;
        state.Value = false;
        return new DisposeAction(() => state.Value = previous);
    }

    public bool IsEnabled<TFilter>() where TFilter : class
    {
        return !States.TryGetValue(typeof(TFilter), out var state) || state.Value != false;
    }
}

public interface IDataSeedContributor
{
    Task SeedAsync(DataSeedContext context);
}

public class DataSeedContext(Guid? tenantId = null)
{
    public Guid? TenantId { get; } = tenantId;
}

public interface IDataSeeder
{
    Task SeedAsync(DataSeedContext context);
}

public class DataSeeder(IEnumerable<IDataSeedContributor> contributors) : IDataSeeder, ITransientDependency
{
    public virtual async Task SeedAsync(DataSeedContext context)
    {
        foreach (var contributor in contributors)
        {
            await contributor.SeedAsync(context);
        }
    }
}

public static class DataSeederExtensions
{
    public static Task SeedAsync(this IDataSeeder seeder, Guid? tenantId = null)
    {
        return seeder.SeedAsync(new DataSeedContext(tenantId));
    }
}
