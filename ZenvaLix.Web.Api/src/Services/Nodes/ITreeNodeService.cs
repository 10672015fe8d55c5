/*
 * Contract for a tree source named by ServiceType: its root node and any node's children.
 */
using System.Collections.Generic;
using ZenvaLix.Tree;

namespace ZenvaLix.Web.Api.Services.Nodes
{
	public interface ITreeNodeService
	{
		string ServiceType { get;  }

		NodeItem RootItem();

		IList<NodeItem> Children(string contentType, string contentId);
	}
}
