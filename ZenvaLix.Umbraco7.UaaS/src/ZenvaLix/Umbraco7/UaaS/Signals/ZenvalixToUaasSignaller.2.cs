/*
 * Forwards Courier item-changed signals to the cache event manager. When no manager is available,
 * the null-conditional call sends nothing.
 */
using Umbraco.Courier.Core;
using Concorde.CacheHandler.Managers;

namespace ZenvaLix.Umbraco7.UaaS.Signals
{
    public class ZenvalixToUaasSignaller : IItemChangedSignaller
    {
        public void ItemChanged<T>(ItemIdentifier itemIdentifier, string name) where T : Item
        {
            BasicEventManager.GetBasicEventManager?.SendToCache<T>(itemIdentifier, name);
        }
    }
}
