/*
 * Returns the stored value of one field for one entity. The first overload finds the field by name
 * on the definition, then hands it to the second overload. The second overload looks in the
 * repository for the property with the same entity id and field Guid. A null definition, an
 * unknown field name or a missing property all give string.Empty instead of null.
 */
using System;
using System.Linq;
using ZenvaLix.Runtime;

namespace ZenvaLix.EntitiesV2.Definitions
{
	public class EntityPropertyValueService : IEntityPropertyValueService
	{
		private readonly IRepository<EntityProperty> _entityPropertyRepository;

		public EntityPropertyValueService(IRepository<EntityProperty> entityPropertyRepository)
		{
			_entityPropertyRepository = entityPropertyRepository;
		}

		public virtual object GetPropertyValue(Definition definition, Guid entityGuid, string definitionFieldName)
		{
			if (definition == null)
			{
				return string.Empty;
			}

			// Takes the first field whose name matches exactly. If none matches, null is passed on
			// and the overload returns string.Empty.
			var definitionField = definition.GetDefinitionFields().FirstOrDefault(x => x.Name == definitionFieldName);

			return GetPropertyValue(entityGuid, definitionField);
		}

		public virtual object GetPropertyValue(Guid entityGuid, IDefinitionField definitionField)
		{
			if (definitionField != null)
			{
				// Matches on the field's Guid rather than its reference, so a field object loaded
				// separately still finds its stored property.
				var entityProperty = _entityPropertyRepository.Select().FirstOrDefault(x => x.EntityId == entityGuid && x.DefinitionField.Guid == definitionField.Guid);
				if (entityProperty != null)
				{
					return entityProperty.Value;
				}
			}

			return string.Empty;
		}
	}
}
