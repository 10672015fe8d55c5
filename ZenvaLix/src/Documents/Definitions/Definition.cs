using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents.Definitions
{
    /// <summary>
    /// This defines a definition for data types
    /// </summary>
    public class Definition
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Definition()
        {
            // ParentDefinitions is not created here and stays null until it is set.
            Fields = new List<Field>();
            Properties = new PropertyList();
        }

        /// <summary>
        /// Unique identifier.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Name of the type
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// List of fields
        /// </summary>
        public IList<Field> Fields { get; set; }

        /// <summary>
        /// List of properties.
        /// </summary>
        public PropertyList Properties { get; set; }

        /// <summary>
        /// What definition type does this definition have.
        /// </summary>
        public string Defintion { get; set; }

        /// <summary>
        /// List of the definition's parent definitions. Empty if none.
        /// </summary>
        public IList<string> ParentDefinitions { get; set; }
    }
}
