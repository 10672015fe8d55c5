/*
 * Builds node identifiers as type, an underscore and the id; for example ("Category", 12) gives
 * Category_12.
 */
namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class TreeNodeConverterService : ITreeNodeConverterService
    {
        public string GetNodeIdentifier(string type, int entityId)
        {
            return $"{type}_{entityId}";
        }
    }
}
