/*
 * Modal dialog for editing a variant's prices, acting as the edit product view for its controls.
 * Every request loads the product from the query-string id, and data is bound only on the first
 * request. On save the page checks catalog edit rights and page validity, then raises Saving and
 * Save so subscribers can apply their changes to Product. It then saves the product directly with
 * Product.Save, raises Saved and closes the modal.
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
namespace ZenvaLix.Web.UI.Catalog.Dialogs
{

    public partial class EditVariantPrices : ProtectedPage, IEditProductView
    {
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so Product is set before the click
            // handler runs; new products are rejected here.
            LoadProperties();

            // Binding only on the first load keeps posted values from being overwritten on
            // postbacks.
            if (!Page.IsPostBack)
                DataBind();
        }

        public event EventHandler<EntityCommandEventArgs<Product>> Saving;

        public event EventHandler<EntityCommandEventArgs<Product>> Save;

        public event EventHandler<EntityCommandEventArgs<Product>> Saved;

        public int ProductId { get { return Common.Id; } }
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

        public bool IsNew { get { return false; } }

        public IList<string> PropertiesToBlackList { get; set; }

        /// <summary>
        /// Saves the button clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Edit rights come from the catalog of the parent category in the query string;
            // without them a permission message is registered and nothing is saved.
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

            // Invalid input returns without raising any events or saving.
            if (!Page.IsValid) return;

            // The same args instance is passed to all three events, so changes one subscriber
            // makes are visible to the later ones.
            var args = new EntityCommandEventArgs<Product>(Product);
            OnSaving(args);
            OnSave(args);

            // Unlike the description dialog, which saves the parent product through a pipeline,
            // this page saves the variant itself with Product.Save.
            Product.Save();
            
            // Saved fires only after Product.Save returns without throwing.
            OnSaved(args);
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(
                                                            JavaScriptFactory.CloseModalWindowFunction()));
        }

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

        public void RaiseDeleteVariant(EntityCommandEventArgs<Product> e)
        {
            if (DeleteVariant != null)
                DeleteVariant(this, e);
        }

        /// <summary>
        /// Raises only Save, skipping Saving, Saved and the save itself.
        /// </summary>
        public void RaiseSaveEvent(EntityCommandEventArgs<Product> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void LoadProperties()
        {
            // When Common.IsNew is set from the query string, the page throws before any product
            // is loaded.
            if (Common.IsNew)
                throw new InvalidOperationException("Prices cannot be edited for a new product.");

            Product = Product.Get(ProductId);
            ProductDefinition = Product.ProductDefinition;
        }
    }
}
