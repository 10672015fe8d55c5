/*
 * An internal enum listing three target award kinds: Act, Advertise and Award.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
    internal enum TargetAwardType
    {
        Act,
        Advertise,
        Award
    }
}
