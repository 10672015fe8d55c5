/*
 * Builds a node identifier string from a type name and an entity id.
 */
using System.Web;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter
{
    public interface ITreeNodeConverterService
    {
        string GetNodeIdentifier(string type, int entityId);
    }
}
