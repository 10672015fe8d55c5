/*
 * Maps a string node key to an integer node id.
 */
namespace ZenvaLix.Presentation.Menu
{
	public interface INodeHelper
	{
		int GetNodeId(string nodeKey);
	}
}
