using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.SystemHttp.Models;

namespace ZenvaLix.SystemHttp.Mappers
{
    /// <summary>
    /// Builds the values the criteria adapters hand out: a field's value (and the values selected
    /// in it), or the meta part naming the criterion and its definition.
    /// </summary>
    public static class CriteriaDataMapper
    {
        public static object MapTo(string guid, string value)
        {
            return new Property
            {
                Guid = new Guid(guid),
                Value = value
            };
        }

        public static object MapTo(string guid, string value, IEnumerable<string> selected)
        {
            return new
            {
                Guid = new Guid(guid),
                Value = value,
                Selected = (selected ?? Enumerable.Empty<string>()).ToArray()
            };
        }

        public static object MapTo(string entityGuid, string nodeType, string definitionGuid, string definitionName)
        {
            return new
            {
                Guid = new Guid(entityGuid),
                Type = nodeType,
                Definition = new Definition
                {
                    Guid = new Guid(definitionGuid),
                    Name = definitionName
                }
            };
        }
    }
}
