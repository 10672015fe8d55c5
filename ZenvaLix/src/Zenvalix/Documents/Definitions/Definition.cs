/*
 * Describes a definition document as a list of fields, each naming a data type by id and carrying
 * a sort order plus flags for editor rendering and multilingual values.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents.Definitions
{
    public class Definition
    {
        public Definition()
        {
            Fields = new List<Field>();
            Properties = new PropertyList();
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public IList<Field> Fields { get; set; }

        public PropertyList Properties { get; set; }

        public string Defintion { get; set; }

        /// <summary>
        /// Unlike Fields and Properties, the constructor leaves this list null, so check it before
        /// adding.
        /// </summary>
        public IList<string>ParentDefinitions { get; set;}
    }

    public class Field
    {
        public string Name { get; set; }

        public string DataTypeId { get; set; }

        public int SortOrder { get; set; }

        public bool RenderInEditor { get; set; }

        public bool Multilingual { get; set; }

        /// <summary>
        /// Field has no constructor, so this starts as null on a new field.
        /// </summary>
        public PropertyList Properties { get; set; }
    }
}
