/*
 * Implements IRepository with members that do no work. Saves and deletes return without effect,
 * and Select and Get return null, so callers get null queries and entities.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Search
{
	public class SearchRepository : IRepository
	{
		public IQueryable<T> Select<T>() where T : class
		{
			return null;
		}

		public void Save<T>(T entity) where T : class
		{
		}

		public void SaveMany<T>(IEnumerable<T> items) where T : class
		{
		}

		public void Delete<T>(T entity) where T : class
		{
		}

		public void Delete<T>(IEnumerable<T> items) where T : class
		{
		}

		public void Delete<T>(IEnumerable<object> ids)
		{
		}

		public T Get<T>(object id) where T : class
		{
			return null;
		}
	}
}
