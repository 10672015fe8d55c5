/*
 * Contract for turning one ITreeNodeContent into a NodeItem.
 */
using ZenvaLix.Tree;

namespace ZenvaLix.Web.Api.Services.Nodes
{
	public interface ITreeNodeContentToTreeNodeConverter
	{
		NodeItem Convert(ITreeNodeContent node);
	}
}
