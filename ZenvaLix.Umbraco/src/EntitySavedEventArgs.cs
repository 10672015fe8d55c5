/*
 * Carries the integer id of a saved entity as event data; the constructor sets it and nothing
 * outside the class can change it.
 */
using System;

namespace ZenvaLix.Umbraco
{
    public class EntitySavedEventArgs : EventArgs
    {
        private int _entityId;

        public int EntityId
        {
            get { return _entityId; }
            private set { _entityId = value;  }
        }

        public EntitySavedEventArgs(int entityId)
        {
            EntityId = entityId;
        }
    }
}
