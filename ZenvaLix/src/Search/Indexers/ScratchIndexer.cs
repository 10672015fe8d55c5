/*
 * Index is virtual and does nothing here; derived classes may override it.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Search.Indexers
{
	public class ScratchIndexer : IScratchIndexer
	{
		public virtual void Index()
		{
		}

	}
}
