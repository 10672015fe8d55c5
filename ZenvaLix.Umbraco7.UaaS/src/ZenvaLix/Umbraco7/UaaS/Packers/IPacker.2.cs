/*
 * Contract that builds a Courier Item from a given ItemIdentifier.
 */
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Helpers;

namespace ZenvaLix.Umbraco7.UaaS.Packers
{
    public interface IPacker
    {
        Item PackAsItem(ItemIdentifier itemIdentifier);
    }
}
