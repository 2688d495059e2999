// Stand-in for the ABP package Volo.Abp.MultiTenancy, which no registry here serves: the current
// tenant is ambient to the async flow, and null is the host.
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy;

public interface IMultiTenant
{
    Guid? TenantId { get; }
}

public interface ICurrentTenant
{
    Guid? Id { get; }

    IDisposable Change(Guid? id);
}

public class CurrentTenant : ICurrentTenant, ITransientDependency
{
    private static readonly AsyncLocal<Guid?> CurrentId = new();

    public virtual Guid? Id => CurrentId.Value;

    public IDisposable Change(Guid? id)
    {
        var previous = CurrentId.Value;
        CurrentId.Value = id;
        return new DisposeAction(() => CurrentId.Value = previous);
    }
}
