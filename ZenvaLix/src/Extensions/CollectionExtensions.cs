/*
 * Small collection helpers that run an action per item, mark soft-deletable items as deleted (a
 * null source is ignored) and empty a collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Extensions
{
	public static class CollectionExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
				action(item);
		}

		public static void SetItemssInCollectionToBeDestroyed<TSoftDeletable>(this IEnumerable<TSoftDeletable> source)
		where TSoftDeletable : class, ISoftDeletableEntity
		{
			if (source == null)
				return;

			foreach(var item in source)
				item.Deleted = true;
		}

		public static void Clear<T>(this ICollection<T> source)
		{
			// Removes the first element until Count reaches zero, so each removal goes through the
			// collection's own Remove.
			while( source.Count > 0 ) {
				source.Remove(source.First());
			}
		}

	}
}
