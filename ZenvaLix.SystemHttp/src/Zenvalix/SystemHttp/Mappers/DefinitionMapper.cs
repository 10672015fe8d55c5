using System;
using System.Collections.Generic;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Mappers
{
    /// <summary>
    /// Builds the definition descriptions the criteria adapters hand out: a definition by guid and
    /// name, or one field of it with its editor and choices.
    /// </summary>
    public static class DefinitionMapper
    {
        public static Definition MapTo(string guid, string name)
        {
            return new Definition
            {
                Guid = new Guid(guid),
                Name = name
            };
        }

        public static DefinitionField MapTo(string guid, bool multilingual, string label, string placeholder, string editor = null, IEnumerable<Option> options = null)
        {
            return new DefinitionField
            {
                Guid = new Guid(guid),
                Multilingual = multilingual,
                Label = label,
                Placeholder = placeholder,
                Editor = editor,
                Validation = new Validation(),
                Options = options ?? new List<Option>()
            };
        }
    }
}
