/*
 * Contract for announcing that a Courier item of type T, given by identifier and display name, has
 * changed.
 */
using ZenvaLix.EntitiesV2;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Signals {
    public interface IItemChangedSignaller {
        void ItemChanged<T>(ItemIdentifier itemIdentifier, string name) where T : Item;
    }
}
