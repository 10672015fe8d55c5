namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter
{
    /// <summary>
    /// Builds the key of a tree node (its NodeID) from its type and entity id.
    /// </summary>
    public interface ITreeNodeConverterService
    {
        string GetNodeIdentifier(string type, int entityId);
    }
}
