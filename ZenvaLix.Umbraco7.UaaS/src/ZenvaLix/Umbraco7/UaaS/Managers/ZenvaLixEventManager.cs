/*
 * Gives the cache tasks one shared object through which an item type, identifier and name are
 * handed to the basic event manager.
 */
using Umbraco.Courier.Core;
using Concorde.CacheHandler.Managers;
using ZenvaLix.Umbraco7.UaaS.Items;

namespace ZenvaLix.Umbraco7.UaaS.Managers
{
    public class ZenvaLixEventManager
    {
        private static ZenvaLixEventManager _instance;

        private ZenvaLixEventManager()
        {
          
        }

        public static ZenvaLixEventManager Instance
        {
            get {
                // The instance is built on the first read of Instance, and every later read
                // returns that same object.
                if (_instance == null)
                {
                    _instance = BuildInstance();
                }
                return _instance;
            }
        }

        private static ZenvaLixEventManager BuildInstance()
        {
            return new ZenvaLixEventManager();
        }

        public void AddToCache<T>(ItemIdentifier itemIdentifier, string name) where T : Item
        {

            // The basic event manager is fetched again on every call, and the identifier and name
            // are passed through with the item type T unchanged.
            BasicEventManager instance = BasicEventManager.GetBasicEventManager;
            instance.SendToCache<T>(itemIdentifier, name);
        }
    }
}
