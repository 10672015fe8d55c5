using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// An entity with a name and a unique guid, e.g. one shown as a node in the back-office tree.
    /// </summary>
    public interface INamedEntity : IEntity, INamed
    {
        Guid Guid { get; }
    }
}
