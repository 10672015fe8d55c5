/*
 * Contract for rebuilding a Courier item from its identifier and its serialized bytes.
 */
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Deserializers {
    public interface ICourierItemDeserializer {
        Item HandleDeserialize(ItemIdentifier id, byte[] item);
    }
}
