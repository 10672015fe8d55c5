using System.Collections.Generic;
using ZenvaLix.Catalog.Models;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// The meta part of a resource that is sent as a dictionary: the same fields EntityDataMapper
    /// puts under Meta on a dynamic object.
    /// </summary>
    public abstract class EntityDictionaryDataMapper
    {
        public IDictionary<string, object> AddMeta(IDictionary<string, object> entity, EntityMetaBase item, string entityType)
        {
            entity["Meta"] = new
            {
                Definition = item.Definition == null ? null : new Definition { Guid = item.Definition.Guid, Name = item.Definition.Name },
                item.Guid,
                item.CreatedBy,
                item.CreatedOn,
                item.ModifiedBy,
                item.ModifiedOn,
                Type = entityType
            };

            return entity;
        }
    }
}
