/*
 * Joins a type name and an entity ID with an underscore: ("EmailProfileType", 7) gives
 * "EmailProfileType_7".
 */
namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class TreeNodeConverterService : ITreeNodeConverterService
    {
        public string GetNodeIdentifier(string type, int entityId)
        {
            return string.Format("{0}_{1}", type, entityId);
        }
    }
}
