/*
 * Save contract: the Saving, Save and Saved events, each passing EntityCommandEventArgs of T.
 */
using System;
using ZenvaLix.Presentation.Views.Catalog;

namespace ZenvaLix.Presentation.Views
{
	public interface ISaveableView<T> : IView
	{
		event EventHandler<EntityCommandEventArgs<T>> Saving;
        event EventHandler<EntityCommandEventArgs<T>> Save;
		event EventHandler<EntityCommandEventArgs<T>> Saved;
	}
}
