/*
 * Contract that turns an item identifier and raw bytes into a Courier Item.
 */
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Deserializers
{
    public interface ICourierItemDeserializer
    {
        Item HandleDeserialize(ItemIdentifier id, byte[] item);
    }
}
