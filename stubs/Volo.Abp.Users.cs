// Stand-in for the signed-in user of ABP's Volo.Abp.Security (sign-in is not rebuilt): an ambient
// user id that the host or a test sets for the current async flow.
namespace Volo.Abp.Users;

public static class CurrentUser
{
    private static readonly AsyncLocal<Guid?> CurrentId = new();

    public static Guid? Id
    {
        get => CurrentId.Value;
        set => CurrentId.Value = value;
    }
}
