/*
 * Delete contract: the Deleting, Delete and Deleted events, each passing EntityCommandEventArgs of
 * T.
 */
using System;
using ZenvaLix.Presentation.Views.Catalog;

namespace ZenvaLix.Presentation.Views
{
	public interface IDeletableView<T> : IView
	{
		event EventHandler<EntityCommandEventArgs<T>> Deleting;
        event EventHandler<EntityCommandEventArgs<T>> Delete;
		event EventHandler<EntityCommandEventArgs<T>> Deleted;
	}
}
