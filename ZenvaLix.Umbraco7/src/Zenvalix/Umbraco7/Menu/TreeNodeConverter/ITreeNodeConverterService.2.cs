/*
 * Builds a string identifier for a tree node from its type and entity id.
 */
namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter
{
    public interface ITreeNodeConverterService
    {
        string GetNodeIdentifier(string type, int entityId);
    }
}
