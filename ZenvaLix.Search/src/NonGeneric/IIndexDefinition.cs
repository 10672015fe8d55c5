using System;
using System.Collections.Generic;

namespace ZenvaLix.Search.NonGeneric
{
    /// <summary>
    /// An index definition seen without its model type (see IIndexDefinition&lt;T&gt;).
    /// </summary>
    public interface IIndexDefinition
    {
        Type ModelType { get; }
        string IdFieldName { get; }
        string GetId(object x);

        /// <summary>
        /// Null when no field of that name is defined.
        /// </summary>
        IFieldDefinition GetFieldDefinition(string name);

        /// <summary>
        /// Every field of the definition by name.
        /// </summary>
        Dictionary<string, IFieldDefinition> Fields { get; }

        Dictionary<string, IFacetDefinition> GetFacets();
    }
}
