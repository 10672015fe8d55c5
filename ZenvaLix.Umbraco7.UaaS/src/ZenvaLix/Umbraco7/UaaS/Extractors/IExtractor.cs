/*
 * Contract for a step that takes a Courier item and returns an item.
 */
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Extractors {
    public interface IExtractor {
        Item Extract(Item item);
    }
}
