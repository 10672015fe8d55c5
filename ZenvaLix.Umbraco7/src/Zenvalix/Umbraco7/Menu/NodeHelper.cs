/*
 * Reads the numeric id from a node key of the form type_id. For example, "order_15" gives 15,
 * while "order" or "order_x" gives -1.
 */
namespace ZenvaLix.Umbraco7.Menu
{
    using System;
    using ZenvaLix.Presentation.Menu;

    public class NodeHelper : INodeHelper
    {
        public int GetNodeId(string nodeKey)
        {
            string[] split = nodeKey.Split(new[] { '_' });
            int nodeId;
            if (split.Length > 1)
            {
                if (!Int32.TryParse(split[1], out nodeId))
                {
                    nodeId = -1;
                }
            }
            else
            {
                nodeId = -1;
            }
            return nodeId;
        }
    }
}
