/*
 * Defines two security checks: IpCheck is 0 and ClientAuthentication is 1 by default.
 */
namespace ZenvaLix.Transactions.Payments.GlobalCollect
{
    public enum GlobalCollectSecurityCheck
    {
        IpCheck,
        ClientAuthentication,
    }
}
