using System;

namespace ZenvaLix.Presentation.Views.Catalog
{
	/// <summary>
	/// Carries the entity that a view's save, delete or create event acts on.
	/// </summary>
	public class EntityCommandEventArgs<T> : EventArgs
	{
		public EntityCommandEventArgs(T entity)
		{
			Entity = entity;
		}

		public T Entity { get; private set; }
	}
}
