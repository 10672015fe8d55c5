/*
 * Declares a contract that maps a DataType to a string definition value.
 */
namespace ZenvaLix.EntitiesV2.Definitions
{
    public interface IDataTypeDefinitionInspector
    {
        string GetDataTypeDefintion(DataType dataType);
    }
}
