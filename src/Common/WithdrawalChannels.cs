/*
 * Declares an internal class with no members beyond a parameterless constructor.
 */
namespace QuaviNia.XTime.Site.Common;

internal class WithdrawalChannels
{
    public WithdrawalChannels()
    {
    }
}
