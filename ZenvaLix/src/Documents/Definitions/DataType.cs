using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Documents.Definitions
{
    /// <summary>
    /// Defines a data type description object which is relevant for the definition
    /// </summary>
    public class DataType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataType()
        {
            // Both collections start empty, so a new data type has no prevalues.
            Properties = new PropertyList();
            PreValues = new List<PreValue>();
        }
    
        /// <summary>
        /// Unique identifier
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the data type
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Definition name of the data type
        /// </summary>
        public string DefinitionName { get; set; }
        /// <summary>
        /// List of prevalues related to this datatype
        /// </summary>
        public IList<PreValue> PreValues { get; set; }

        /// <summary>
        /// Used for specifying properties on the fields.
        /// </summary>
        public PropertyList Properties { get; set; }

        /// <summary>
        /// Represents the specific implementation of the data type
        /// </summary>
        public string Definition { get; set; }
    }
}
