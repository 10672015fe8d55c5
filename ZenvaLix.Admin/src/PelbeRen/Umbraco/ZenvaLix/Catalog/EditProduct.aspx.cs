/*
 * Code-behind for the admin page that creates and edits a product. It builds the page's tab view
 * with save and delete buttons, and each button raises a three-stage event sequence (before,
 * during, after) on one shared args object for whatever code subscribes to those events. The page
 * itself supplies the view to its presented-page base class. After saving or deleting, it
 * registers a client script block that reloads the admin content frame at a new address.
 */
using System;
using System.Linq;
using System.Web.UI;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.Presenters.Catalog;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class EditProduct : UmbracoEnsuredPresentedPage<EditProductPresenter, IEditProductView>, IEditProductView, IHasTabView
    {
        #region Event handling

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #region Properties

        #region Query string parameters

        /// <summary>
        /// Taken from the common "id" query parameter, so it is the product being edited.
        /// </summary>
        public int ProductId
        {
            get
            {
                return QueryString.Common.Id;
            }
        }

        public Product Product { get; set; }
        public ProductDefinition ProductDefinition { get; set; }


        /// <summary>
        /// Valid only on new-product requests; otherwise it throws, so callers must check IsNew
        /// first.
        /// </summary>
        public int ProductDefinitionId
        {
            get
            {
                if (!IsNew)
                    throw new InvalidOperationException("Product definition id only available when creating new products.");

                return QueryString.Catalog.ProductDefinitionId;
            }
        }

        public int ParentCategoryId
        {
            get
            {
                return QueryString.Catalog.ParentCategoryId;
            }
        }

        #endregion

        /// <summary>
        /// The page implements IEditProductView itself, so it hands back this instance.
        /// </summary>
        protected override IEditProductView ViewToInject
        {
            get { return this; }
        }

        public bool IsNew
        {
            get
            {
                return QueryString.Common.IsNew;
            }
        }

        #endregion

        #region View implementations

        #region Save

        public event EventHandler<EntityCommandEventArgs<Product>> Saving;
        public event EventHandler<EntityCommandEventArgs<Product>> Save;
        public event EventHandler<EntityCommandEventArgs<Product>> Saved;

        /// <summary>
        /// Connects the save and delete image-button clicks to this page's handlers before the
        /// active tab is chosen.
        /// </summary>
        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {

            TabViewBuilder builder = new TabViewBuilder();

            builder.BuildTabView(tabView, this, true, SaveButton_Clicked, DeleteButton_Clicked);

            SetActiveTab(tabView);
        }


        /// <summary>
        /// Returns without action when no Product is loaded. Deleting, Delete and Deleted share one
        /// args object, so each stage sees the same entity. Afterwards a positive ParentCategoryId
        /// returns the user to that category; any other value returns them to the dashboard.
        /// </summary>
        private void DeleteButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (this.Product == null)
                return;

            EntityCommandEventArgs<Product> entityCommandEventArgs = new EntityCommandEventArgs<Product>(this.Product);
            OnDeleting(entityCommandEventArgs);
            OnDelete(entityCommandEventArgs);
            OnDeleted(entityCommandEventArgs);

            if (ParentCategoryId > 0)
                RedirectToParentCategory(ParentCategoryId, Product.Sku);
            else
                RedirectToApp();
        }

        /// <summary>
        /// The script block is registered under the key "refresh", the same key the other redirects
        /// use.
        /// </summary>
        private void RedirectToApp()
        {
            string destinationUrl = string.Format("/umbraco/dashboard.aspx?app=zenvaLix");
            Page.ClientScript.RegisterClientScriptBlock(base.GetType(), "refresh", JavaScriptFactory.CreateJavascript(JavaScriptFactory.ContentFrameFunction(destinationUrl)));
        }

        /// <summary>
        /// For example, parentCategoryId 12 and SKU "ABC" give
        /// EditCategory.aspx?id=12&amp;deletedProductSku=ABC, and the tree node "Category_12" is
        /// selected.
        /// </summary>
        private void RedirectToParentCategory(int parentCategoryId, string productSku)
        {
            if (!(parentCategoryId > 0))
                throw new InvalidOperationException("Cannot redirect to parent category as ParentCategoryId is missing from query string.");


            string destinationUrl = string.Format("/umbraco/zenvalix/catalog/EditCategory.aspx?id={0}&deletedProductSku={1}", parentCategoryId, productSku);
            Page.ClientScript.RegisterClientScriptBlock(base.GetType(), "refresh", JavaScriptFactory.CreateJavascript(JavaScriptFactory.ContentFrameFunction(destinationUrl), JavaScriptFactory.FindAndSelectNode("Category_" + parentCategoryId)));
        }


        /// <summary>
        /// Does nothing if page validation fails. The confirmation bubble shows the entity's Name
        /// as it stands after all three save stages.
        /// </summary>
        private void SaveButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (!Page.IsValid)
                return;

            EntityCommandEventArgs<Product> entityCommandEventArgs = new EntityCommandEventArgs<Product>(this.Product);
            OnSaving(entityCommandEventArgs);
            OnSave(entityCommandEventArgs);
            OnSaved(entityCommandEventArgs);

            ShowSpeechBubble(speechBubbleIcon.info, "ProductSavedHeader", "ProductSavedBody", new string[] { entityCommandEventArgs.Entity.Name });

            if (IsNew)
            {
                // Looks up the saved base product by SKU with an empty VariantSku; Single throws
                // if zero or several products match.
                Product variant = Product.Find(p => p.Sku == this.Product.Sku && String.IsNullOrEmpty(p.VariantSku)).Single();

                RedirectToEditMode(variant);
            }
        }

        /// <summary>
        /// Loads the edit address for the new ProductId in the content frame, reports the added
        /// child node to the tree and closes the modal window.
        /// </summary>
        private void RedirectToEditMode(Product product)
        {
            JavaScriptFactory.RegisterZenvaLixScript();

            string destinationUrl = string.Format("/umbraco/zenvalix/catalog/EditProduct.aspx?id={0}", product.ProductId);
            Page.ClientScript.RegisterClientScriptBlock(base.GetType(), "refresh", JavaScriptFactory.CreateJavascript(JavaScriptFactory.ContentFrameFunction(destinationUrl), JavaScriptFactory.ChildNodeAddedFunction(), JavaScriptFactory.CloseModalWindowFunction()));
        }

        /// <summary>
        /// Raises the event only when it has subscribers; invoking a null delegate would throw.
        /// </summary>
        private void OnSaving(EntityCommandEventArgs<Product> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<Product> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<Product> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

        #endregion

        #region Delete

        public event EventHandler<EntityCommandEventArgs<Product>> Deleting;
        public event EventHandler<EntityCommandEventArgs<Product>> Delete;
        public event EventHandler<EntityCommandEventArgs<Product>> Deleted;

        private void OnDeleting(EntityCommandEventArgs<Product> e)
        {
            if (Deleting != null)
                Deleting(this, e);
        }

        private void OnDelete(EntityCommandEventArgs<Product> e)
        {
            if (Delete != null)
                Delete(this, e);
        }

        private void OnDeleted(EntityCommandEventArgs<Product> e)
        {
            if (Deleted != null)
                Deleted(this, e);
        }

        #endregion

        #endregion
    }
}
