/*
 * Contract for building a Courier item from the identifier given for packing.
 */
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Packers {
    public interface IPacker {
        Item PackAsItem(ItemIdentifier itemIdentifier);
    }
}
