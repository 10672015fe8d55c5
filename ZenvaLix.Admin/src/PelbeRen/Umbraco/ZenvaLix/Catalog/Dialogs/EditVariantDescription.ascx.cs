using System;
using System.Linq;
using System.Web.UI;

using umbraco.BasePages;
using umbraco.uicontrols;

using ZenvaLix.EntitiesV2;

using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog.Dialogs
{
    /// <summary>
    /// Represents the edit variant description dialog.
    /// </summary>
    public class EditVariantDescription : UmbracoProtectedPage, IEditProductView, IHasTabView
    {
        protected void Page_Init(Object sender, EventArgs e)
        {
            LoadProperties();
        }

        protected void Page_Load(Object sender, EventArgs e)
        {
            // Binds only on the first request, so a postback keeps the values the user entered.
            if (!Page.IsPostBack)
                DataBind();
        }

        /// <inheritdoc />
        public override void InitializeTabView(TabView tabView)
        {
            TabViewBuilder tabViewBuilder = new TabViewBuilder();

            // Wires SaveButton_Clicked as the tab view's save action.
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        /// <summary>
        /// Occurs when [saving].
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<Product>> Saving;

        /// <summary>
        /// Occurs when [save].
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<Product>> Save;

        /// <summary>
        /// Occurs when [saved].
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<Product>> Saved;

        /// <summary>
        /// Gets the id of the product to edit.
        /// </summary>
        /// <value>The product id.</value>
        public int ProductId { get { return QueryString.Common.Id; } }

        /// <summary>
        /// Gets or sets the product to edit.
        /// </summary>
        /// <value>The product to edit.</value>
        public Product Product { get; set; }

        /// <summary>
        /// Gets the product definition.
        /// </summary>
        /// <value>The product definition.</value>
        public ProductDefinition ProductDefinition { get; set; }

        /// <summary>
        /// Gets the product definition id.
        /// </summary>
        /// <value>The product definition id.</value>
        public int ProductDefinitionId { get { return ProductDefinition.ProductDefinitionId; } }

        /// <summary>
        /// Gets the parent category id. Not supported by this dialog.
        /// </summary>
        /// <value>The parent category id.</value>
        public int ParentCategoryId { get { throw new NotSupportedException(); } }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </value>
        public bool IsNew { get { return false; } }

        /// <summary>
        /// Runs from Page_Init, so Product and ProductDefinition are set before Page_Load binds
        /// data and before any postback event such as the save button fires. Throws when the
        /// address marks the product as new, so only stored products are edited.
        /// </summary>
        private void LoadProperties()
        {
            if (QueryString.Common.IsNew)
                throw new InvalidOperationException("Prices cannot be edited for a new product.");

            // Single throws unless exactly one product has this id, so an unknown id stops the
            // page instead of leaving Product null.
            Product = Product.GetRepository().Single(p => p.ProductId == ProductId);
            ProductDefinition = Product.ProductDefinition;
        }

        /// <summary>
        /// Called when [save button clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void SaveButton_Clicked(Object sender, EventArgs e)
        {
            // Skips all three events and the confirmation when page validation fails.
            if (Page.IsValid)
            {
                // One args instance is shared by all three events, so a change a Saving handler
                // makes to it is seen by the Save and Saved handlers.
                EntityCommandEventArgs<Product> args = new EntityCommandEventArgs<Product>(Product);
                
                // The order is fixed: Saving, then Save, then Saved. An exception in any handler
                // skips the later events and the confirmation bubble.
                OnSaving(args);

                OnSave(args);

                OnSaved(args);

                // The confirmation shows whether or not anything subscribed to Save, since each
                // raise does nothing when it has no handlers.
                ShowSpeechBubble(speechBubbleIcon.save, "DescriptionSavedHeader", "DescriptionSavedBody", new []{ Product.Name });
            }
        }

        private void OnSaving(EntityCommandEventArgs<Product> args)
        {
            // Checks for subscribers before invoking, because raising an event that has none would
            // throw a NullReferenceException.
            if (Saving != null)
                Saving(this, args);
        }

        private void OnSave(EntityCommandEventArgs<Product> args)
        {
            if (Save != null)
                Save(this, args);
        }

        private void OnSaved(EntityCommandEventArgs<Product> args)
        {
            if (Saved != null)
                Saved(this, args);
        }

        #region Implementation of IDeletableView<Product>

        /// <summary>
        /// Occurs when [deleting].
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<Product>> Deleting;
        
        /// <summary>
        /// Occurs when [delete].
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<Product>> Delete;
        
        /// <summary>
        /// Occurs when [deleted].
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<Product>> Deleted;
        #endregion
    }
}
