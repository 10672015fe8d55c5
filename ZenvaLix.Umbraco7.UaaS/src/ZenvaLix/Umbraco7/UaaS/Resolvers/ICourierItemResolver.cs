/*
 * Contract for deciding whether an item needs handling for a given Courier event, and for
 * processing an item during packaging.
 */
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Enums;

namespace ZenvaLix.Umbraco7.UaaS.Resolvers {
    public interface ICourierItemResolver {
        bool ShouldExecute(Item item, ItemEvent itemEvent);
        void Packaging(Item item);
    }
}
