// Stand-in for the ABP package Volo.Abp.Ddd.Application, which no registry here serves.
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.Application.Services;

public abstract class ApplicationService
{
    protected ICurrentTenant CurrentTenant { get; } = new CurrentTenant();
}
