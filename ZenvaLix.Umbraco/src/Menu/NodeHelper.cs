/*
 * Parses the second underscore-separated part of a node key as an int, else -1: "Order_42_x" gives
 * 42.
 */
using System;

namespace ZenvaLix.Umbraco.Menu
{
	public class NodeHelper : ZenvaLix.Presentation.Menu.INodeHelper
	{
		public int GetNodeId(string nodeKey)
		{
			var nodeKeyParts = nodeKey.Split('_');
			int nodeId;
			if (nodeKeyParts.Length > 1)
			{
				if (!int.TryParse(nodeKeyParts[1], out nodeId))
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
