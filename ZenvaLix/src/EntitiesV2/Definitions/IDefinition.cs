using System;
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Definitions
{
    /// <summary>
    /// A metadata definition. Allows you to attach custom metadata to definitions in Zenvalix.
    /// </summary>
    public interface IDefinition : INamedEntity
    {
        /// <summary>
        /// Gets the unique guid.
        /// </summary>
        /// <value>
        /// The unique guid.
        /// </value>
        Guid Guid { get; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; set; }

        /// <summary>
        /// Gets the meta data.
        /// </summary>
        /// <returns></returns>
        ICollection<IProperty> GetMetaData();

        /// <summary>
        /// Gets the definition fields.
        /// </summary>
        /// <returns></returns>
        ICollection<IDefinitionField> GetDefinitionFields();

        /// <summary>
        /// Gets the parent definitions.
        /// </summary>
        /// <returns></returns>
        ICollection<IDefinition> GetParentDefinitions();
    }
}
