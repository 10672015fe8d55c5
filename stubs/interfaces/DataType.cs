// Stand-in for the Umbraco 4/6 host's data type contracts (umbraco.interfaces.IDataEditor, IData; a CMS host, not
// rebuilt): the editor control of a data type, which saves what was entered into its data, and that data's value.
namespace umbraco.interfaces
{
    public interface IDataEditor
    {
        void Save();
    }

    public interface IData
    {
        object Value { get; set; }
    }
}
