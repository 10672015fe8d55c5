/*
 * Describes a data type document and its named pre-values, each with its own culture-keyed
 * property list; the constructors start every list empty.
 */
using System;

using System.Collections.Generic;

namespace ZenvaLix.Documents.Definitions
{
    public class DataType
    {
        public DataType()
        {
            PreValues = new List<PreValue>();
            Properties = new PropertyList();
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string DefinitionName { get; set; }

        public IList<PreValue> PreValues { get; set; }

        public PropertyList Properties { get; set; }

        public string Definition { get; set; }
    }


    public class PreValue
    {
        public PreValue()
        {
            Properties = new PropertyList();
        }

        public string Name { get; set; }

        /// <summary>
        /// Stored as object, so readers must cast it to whatever type they expect.
        /// </summary>
        public object Value { get; set; }

        public PropertyList Properties { get; set; }
    }
}
