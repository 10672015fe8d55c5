/*
 * Exposes Save and Saving events, both raised with EntityCommandEventArgs typed by T.
 */
using System;
using ZenvaLix.Presentation.Views.Catalog;

namespace ZenvaLix.Presentation.Web
{
    public interface ISaveable<T>
    {
        event EventHandler<EntityCommandEventArgs<T>> Save;
        event EventHandler<EntityCommandEventArgs<T>> Saving;
    }
}
