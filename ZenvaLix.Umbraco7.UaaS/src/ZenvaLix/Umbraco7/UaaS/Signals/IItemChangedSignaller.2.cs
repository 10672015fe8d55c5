/*
 * Contract that reports a changed item by identifier and name, for an Item subtype T.
 */
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Helpers;

namespace ZenvaLix.Umbraco7.UaaS.Signals
{
    public interface IItemChangedSignaller
    {
        void ItemChanged<T>(ItemIdentifier itemIdentifier, string name) where T : Item;
    }
}
