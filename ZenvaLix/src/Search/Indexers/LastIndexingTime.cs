/*
 * Stores one last-indexing timestamp; Id always returns 1.
 */
using System;

namespace ZenvaLix.Search.Indexers
{
	public class LastIndexingTime
	{
		public int Id
		{
			get { return 1; }
		}

		public DateTime LastIndexTime { get; set; }
	}
}
