// Stand-in for the ABP package Volo.Abp.Guids, which no registry here serves.
namespace Volo.Abp.Guids;

public interface IGuidGenerator
{
    Guid Create();
}

public class SimpleGuidGenerator : IGuidGenerator
{
    public static SimpleGuidGenerator Instance { get; } = new();

    public virtual Guid Create()
    {
        return Guid.NewGuid();
    }
}
