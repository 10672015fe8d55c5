/*
 * Finds the property row for an entity, a definition field and a culture, or creates one when none
 * exists. It then writes the value through PropertyExtensions.UpdateValue and saves the row.
 */
namespace ZenvaLix.Catalog.Impl
{
    using System;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Infrastructure.Components.Windsor;

    /// <summary>
    /// Stores a user-defined field of a store or catalog as an entity property: one row per entity,
    /// field and culture, created on the first write.
    /// </summary>
    public class UpdateEntityProperty : IUpdateEntityProperty
    {
        [Mandatory]
        public IRepository<EntityProperty> EntityPropertyRepository { get; set; }

        [Mandatory]
        public IRepository<DefinitionField> DefinitionFieldRepository { get; set; }

        public void Update(UpdateEntityPropertyArgs args)
        {
            // SingleOrDefault expects at most one row per entity, field and culture, and the
            // culture is matched exactly.
            var property = EntityPropertyRepository.SingleOrDefault(x => x.EntityId == args.EntityGuid
                                                                          && x.DefinitionField.Guid == args.DefinitionFieldGuid
                                                                          && x.CultureCode == args.CultureCode);
            if (property == null)
            {
                // The definition field is only looked up for a new row. An unknown field guid
                // throws NotFoundException before anything is written.
                var definitionField = DefinitionFieldRepository.SingleOrDefault(x => x.Guid == args.DefinitionFieldGuid)
                                      ?? throw new NotFoundException(string.Format("Definition field with GUID {0} not found.", args.DefinitionFieldGuid));

                property = new EntityProperty
                {
                    EntityId = args.EntityGuid,
                    DefinitionField = definitionField,
                    CultureCode = args.CultureCode,
                    Guid = Guid.NewGuid()
                };
            }

            // The field's data type decides how Value or Selected becomes the stored string. When
            // both are null, an empty string is stored.
            property.UpdateValue(args.Value, args.Selected, property.DefinitionField);

            EntityPropertyRepository.Save(property);
        }
    }
}
