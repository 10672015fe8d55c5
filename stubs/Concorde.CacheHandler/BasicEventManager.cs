// Stand-in for Concorde's BasicEventManager (Concorde.CacheHandler.Managers; the Umbraco cloud host's, not rebuilt): one
// per site; it keeps the identifiers of the changed items, each once, with the name it was sent under.
using System.Collections.Generic;
using Umbraco.Courier.Core;

namespace Concorde.CacheHandler.Managers
{
    public class BasicEventManager
    {
        private static readonly BasicEventManager _manager = new BasicEventManager();
        private readonly Dictionary<ItemIdentifier, string> _changed = new Dictionary<ItemIdentifier, string>();

        public static BasicEventManager GetBasicEventManager
        {
            get { return _manager; }
        }

        /// <summary>The changed items not yet deployed, with their names.</summary>
        public IDictionary<ItemIdentifier, string> Changed
        {
            get { return _changed; }
        }

        public void SendToCache<T>(ItemIdentifier itemIdentifier, string name) where T : Item
        {
            lock (_changed)
            {
                _changed[itemIdentifier] = name;
            }
        }
    }
}
