/*
 * Forwards Courier item-changed signals to the cache handler's event manager, passing the item
 * type, identifier and name through unchanged. When no event manager is available, the signal is
 * dropped.
 */
using Concorde.CacheHandler.Managers;
using Umbraco.Courier.Core;

namespace ZenvaLix.Umbraco7.UaaS.Signals
{
    public class ZenvaLixToUaasSignaller : IItemChangedSignaller
    {
        public void ItemChanged<T>(ItemIdentifier itemIdentifier, string name) where T : Item
        {
            var basicEventManager = BasicEventManager.GetBasicEventManager;
            if (basicEventManager != null)
            {
                basicEventManager.SendToCache<T>(itemIdentifier, name);
            }
        }
    }
}
