namespace ZenvaLix.Catalog
{
    /// <summary>
    /// The kind of a data type; stored by name in DataType.DefinitionName.
    /// </summary>
    public enum DataTypeDefinition
    {
        Text,
        Boolean,
        Enum
    }
}
