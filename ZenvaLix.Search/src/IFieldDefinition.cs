using System;

namespace ZenvaLix.Search
{
    /// <summary>
    /// One field of an index definition, whatever the model type (see FieldDefinition&lt;T&gt;).
    /// </summary>
    public interface IFieldDefinition
    {
        string Name { get; }
        Type Type { get; }
        IndexOptions Options { get; }
        string GetDisplayName(string cultureCode);
    }
}
