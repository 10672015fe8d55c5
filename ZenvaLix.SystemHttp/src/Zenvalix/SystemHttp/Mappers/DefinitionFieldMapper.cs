/*
 * Builds field descriptions with a guid parsed from text, an empty validation and an empty option
 * list; the three-argument overload forwards to the full one.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Mappers
{
    /// <summary>
    /// Builds the field descriptions the discount adapters hand out.
    /// </summary>
    public static class DefinitionFieldMapper
    {
        public static DefinitionField MapTo(string guid, string label, bool multilingual)
        {
            // Editor and placeholder are passed as null, so fields built here have neither set.
            return MapTo(guid, label, null, null, multilingual);
        }

        public static DefinitionField MapTo(string guid, string label, string editor, string placeholder, bool multilingual)
        {
            // new Guid throws on a null or malformed guid string, so callers must pass valid guid
            // text.
            return new DefinitionField
            {
                Guid = new Guid(guid),
                Label = label,
                Editor = editor,
                Placeholder = placeholder,
                Multilingual = multilingual,
                Validation = new Validation(),
                Options = new List<Option>()
            };
        }
    }
}
