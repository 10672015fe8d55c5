/*
 * Modal dialog for editing a variant's description through a tab view built by a resolved
 * ITabViewBuilder, with the page itself serving as the edit view. The product is loaded in
 * OnPreInit, so Product and ProductDefinition are set before the tab view is built. On save the
 * page checks catalog edit rights and page validity, then raises Saving and Save so subscribers
 * can apply their values. It then runs the SaveProduct pipeline on the product's ParentProduct,
 * raises Saved, shows feedback and closes the modal.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{

    public partial class EditVariantDescription : ProtectedPage, IEditProductView, ITabView, INamedReadOnly
    {
        /// <summary>
        /// The product id comes from the query string through Common.Id.
        /// </summary>
        public int ProductId
        {
            get
            {
                return Common.Id;
            }
        }

        public Product Product { get; set; }
        public ProductDefinition ProductDefinition { get; set; }
        public IList<ProductDefinition> ProductDefinitions { get; set; }

        public int ProductDefinitionId
        {
            get
            {
                return ProductDefinition.ProductDefinitionId;
            }
        }

        public int ParentCategoryId { get { return global::ZenvaLix.Presentation.Web.QueryString.Catalog.ParentCategoryId; } }

        /// <summary>
        /// The dialog only edits existing products, so IsNew is fixed to false.
        /// </summary>
        public bool IsNew { get { return false; } }

        public IList<string> PropertiesToBlackList { get; set; }

        /// <summary>
        /// Resolved on every access; here it sanitizes the product name for output.
        /// </summary>
        protected virtual ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); } }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {}

        /// <summary>
        /// LoadProperties runs after the base PreInit and before the page's Init and Load stages.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);

            // preloading the product to be able to determine fields to
            // be rendered
            LoadProperties();
        }

        /// <summary>
        /// SaveButton_Clicked is handed to the builder as the save handler. The built view is
        /// wrapped in a panel that comes after a close link and a Cancel button, both of which call
        /// the client-side closeModalWindow.
        /// </summary>
        public Control InitializeTabView()
        {
            var wrapperControl = ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this, SaveButton_Clicked);
            var rootControl = new Panel();
            rootControl.Attributes.Add("class", "modalTabView");

            var closeLink = new HtmlGenericControl("a");
            closeLink.Attributes.Add("class", "modal-close");
            closeLink.Attributes.Add("onclick", "ZenvaLixClientMgr.closeModalWindow();");
            closeLink.Attributes.Add("data-dismiss", "modal");
            closeLink.Attributes.Add("aria-hidden", "true");

            var closeButton = new HtmlGenericControl("button");
            closeButton.Attributes.Add("class", "button-modal-close dialog-cancelButton");
            closeButton.Attributes.Add("onclick", "ZenvaLixClientMgr.closeModalWindow();");
            closeButton.Attributes.Add("data-dismiss", "modal");
            closeButton.Attributes.Add("aria-hidden", "true");
            closeButton.InnerText = "Cancel";

            rootControl.Controls.Add(closeLink);
            rootControl.Controls.Add(closeButton);
            rootControl.Controls.Add(wrapperControl);

            return rootControl;
        }

        public event EventHandler<EntityCommandEventArgs<Product>> Saving;

        public event EventHandler<EntityCommandEventArgs<Product>> Save;

        public event EventHandler<EntityCommandEventArgs<Product>> Saved;

        /// <summary>
        /// Resolved once when the page object is constructed, unlike the properties that resolve on
        /// each access.
        /// </summary>
        private IPipeline<Product> _saveProductPipeline = ObjectFactory.Instance.Resolve<IPipeline<Product>>("SaveProduct");

        /// <summary>
        /// Saves the button clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void SaveButton_Clicked(object sender, EventArgs e)
        {

            // Edit rights are checked against the catalog of the parent category from the query
            // string; without them a permission message is shown and nothing is saved.
            if (!ObjectFactory.Instance.Resolve<ISecurityService>().CanEditProduct(Category.Get(ParentCategoryId).ProductCatalog))
            {
                string errorMessage = Resources.Admin.edit_product_error_message;
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                            JavaScriptFactory.CreateJavascript(
                                                                JavaScriptFactory.ShowSpeechBubbleFunction(
                                                                    false,
                                                                    "Permission error",
                                                                    errorMessage)));
                return;
            }
            if (Page.IsValid)
            {
                var args = new EntityCommandEventArgs<Product>(Product);
                // Order matters: Saving and Save let subscribers update Product before the
                // pipeline persists it, and Saved fires only afterwards.
                OnSaving(args);
                OnSave(args);
                // The pipeline runs on the parent product, not on the variant held in Product.
                _saveProductPipeline.Execute(Product.ParentProduct);
                OnSaved(args);

                // Shows success feedback named by the two resource keys, with the product name as
                // an argument.
                ShowFeedback(true, "DescriptionSavedHeader", "DescriptionSavedBody", Product.Name);

                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                            JavaScriptFactory.CreateJavascript(
                                                                JavaScriptFactory.CloseModalWindowFunction()));
            }
        }

        /// <summary>
        /// Each of these On methods invokes its event only when it has subscribers.
        /// </summary>
        private void OnSaving(EntityCommandEventArgs<Product> args)
        {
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

        public event EventHandler<EntityCommandEventArgs<Product>> Deleting;

        public event EventHandler<EntityCommandEventArgs<Product>> Delete;

        public event EventHandler<EntityCommandEventArgs<Product>> Deleted;

        public event EventHandler<EntityCommandEventArgs<Product>> DeleteVariant;

        /// <summary>
        /// Lets other code raise DeleteVariant on this page; nothing in this class raises it
        /// itself.
        /// </summary>
        public void RaiseDeleteVariant(EntityCommandEventArgs<Product> e)
        {
            if (DeleteVariant != null)
                DeleteVariant(this, e);
        }

        /// <summary>
        /// Raises only Save, without Saving or Saved and without running the pipeline.
        /// </summary>
        public void RaiseSaveEvent(EntityCommandEventArgs<Product> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void LoadProperties()
        {
            Product = Product.Get(ProductId);
            ProductDefinition = Product.ProductDefinition;
        }

        /// <summary>
        /// Returns the product name passed through SanitizeOutput.
        /// </summary>
        public string Name
        {
            get
            {
                return TextSanitizer.SanitizeOutput(Product.Name);
            }
        }
    }
}
