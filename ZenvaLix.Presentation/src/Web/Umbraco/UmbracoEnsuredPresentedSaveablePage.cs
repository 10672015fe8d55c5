using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;

namespace ZenvaLix.Presentation.Web.Umbraco
{
    /// <summary>
    /// An umbraco ensured page that also supports save data provided by the ISaveable interface.
    /// </summary>
    /// <typeparam name="TPresenter">The presenter to inject.</typeparam>
    /// <typeparam name="TView">The view to inject.</typeparam>
    /// <typeparam name="TEntity">The entity that is saved.</typeparam>
    public abstract class UmbracoEnsuredPresentedSaveablePage<TPresenter, TView, TEntity> : UmbracoEnsuredPresentedPage<TPresenter, TView> where TPresenter : IPresenter<TView> where TView : IView
    {
        /// <summary>
        /// The three events are raised only through the On* methods below. Nothing here fixes their
        /// order; that is left to callers.
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<TEntity>> Saving;
        public event EventHandler<EntityCommandEventArgs<TEntity>> Save;
        public event EventHandler<EntityCommandEventArgs<TEntity>> Saved;

        protected virtual void OnSaving(EntityCommandEventArgs<TEntity> args)
        {
            // Raising with no subscribers does nothing.
            if (Saving != null)
                Saving(this, args);
        }

        protected virtual void OnSave(EntityCommandEventArgs<TEntity> args)
        {
            if (Save != null)
                Save(this, args);
        }

        protected virtual void OnSaved(EntityCommandEventArgs<TEntity> args)
        {
            if (Saved != null)
                Saved(this, args);
        }
    }
}
