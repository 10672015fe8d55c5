using System.Web;
using Zenvalix.Infrastructure.Components.Windsor;

namespace Zenvalix.Umbraco7.Menu.TreeNodeConverter
{
    /// <summary>
    /// Builds an identifier for a tree node from its type and entity id.
    /// </summary>
    public interface ITreeNodeConverterService
    {
        string GetNodeIdentifier(string type, int entityId);
    }
}
