using System;

namespace ZenvaLix.EntitiesV2.Definitions
{
    /// <summary>
    /// Reads one custom property value for an entity, either by definition and field name or by the
    /// definition field directly.
    /// </summary>
    public interface IEntityPropertyValueService
    {
        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <param name="entityGuid">The entity GUID.</param>
        /// <param name="definitionFieldName">Name of the definition field.</param>
        /// <returns></returns>
        object GetPropertyValue(Definition definition, Guid entityGuid, string definitionFieldName);
        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="entityGuid">The entity GUID.</param>
        /// <param name="definitionField">The definition field.</param>
        /// <returns></returns>
        object GetPropertyValue(Guid entityGuid, IDefinitionField definitionField);
    }
}
