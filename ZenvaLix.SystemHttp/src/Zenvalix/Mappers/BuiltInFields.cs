using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Builds the two halves of a built-in field: its description for the meta mappers and its
    /// value for the data mappers, both under the field's fixed id.
    /// </summary>
    internal static class BuiltInFields
    {
        public static DefinitionField Describe(string guid, string label, string editor, bool required = false, IEnumerable<Option> options = null)
        {
            return new DefinitionField
            {
                Guid = new Guid(guid),
                Label = label,
                Placeholder = label,
                Editor = editor,
                Multilingual = false,
                Validation = new Validation { Required = required },
                Options = options ?? new List<Option>()
            };
        }

        public static object Value(string guid, object value)
        {
            return new { Guid = new Guid(guid), Value = value };
        }

        /// <summary>
        /// A chosen option: its name as the value and its key in Selected; nothing chosen gives an
        /// empty selection.
        /// </summary>
        public static object Selection(string guid, string name, object key)
        {
            return new { Guid = new Guid(guid), Value = name, Selected = key == null ? new object[0] : new[] { key } };
        }
    }
}
