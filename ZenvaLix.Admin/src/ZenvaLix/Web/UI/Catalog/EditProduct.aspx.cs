/*
 * Product edit page that acts as its own IEditProductView, raising save and delete events for
 * whatever handles them. Page_Load loads the non-deleted product definitions and hooks
 * EditProduct_Saving, so each save first copies the name from the tab view into the product.
 * InitializeTabView builds the tabbed UI, passing in the save and delete handlers here. Each
 * handler checks a permission against the parent category's catalog, runs a three-stage event
 * sequence, then emits a client script that reloads the content frame. Product id, new flag,
 * definition id and parent category id all come from the query string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Presenters.Catalog;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditProduct : EnsuredPresentedPage<EditProductPresenter, IEditProductView>, IEditProductView, ITabView, INamed
    {
        #region Page events

        protected void Page_Load(object sender, EventArgs e)
        {
            // Loaded on every request, including postbacks.
            ProductDefinitions = ProductDefinition.Find(x => !x.Deleted);

			// Hooked on each request, because a new page instance is created per request and
			// earlier subscriptions are gone.
			Saving += EditProduct_Saving;
        }
        #endregion

        #region Public properties

        public int ProductId
        {
            get
            {
                return QueryString.Common.Id;
            }
        }

        public Product Product { get; set; }

        public ProductDefinition ProductDefinition { get; set; }

        public IList<ProductDefinition> ProductDefinitions { get; set; }

        public int ProductDefinitionId
        {
            get
            {
                // Existing products already carry their definition, so the query-string value is
                // only meaningful when creating.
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

        /// <summary>
        /// Supplies this page itself as the view instance.
        /// </summary>
        protected override IEditProductView ViewToInject
        {
            get
            {
                return this;
            }
        }

        #endregion

        #region IEditProductView Members
        public bool IsNew
        {
            get
            {
                return QueryString.Common.IsNew;
            }
        }

        public IList<string> PropertiesToBlackList { get; set; }

        #endregion

        #region IDeletableView<Product> Members

        public event EventHandler<EntityCommandEventArgs<Product>> DeleteVariant;
        public void RaiseDeleteVariant(EntityCommandEventArgs<Product> e)
        {
            if (DeleteVariant != null)
                DeleteVariant(this, e);
        }

        /// <summary>
        /// Raises only the Save stage, without Saving or Saved around it.
        /// </summary>
        public void RaiseSaveEvent(EntityCommandEventArgs<Product> e)
        {
            if(Save!=null)
                Save(this,e);
        }

        /// <summary>
        /// Set by InitializeTabView; EditProduct_Saving casts it to SectionGroup to read the edited
        /// name.
        /// </summary>
        private System.Web.UI.Control TabView { get; set; }
        #endregion

        #region ISaveableView<Product> Members

        public event EventHandler<EntityCommandEventArgs<Product>> Saving;
        public event EventHandler<EntityCommandEventArgs<Product>> Save;
        public event EventHandler<EntityCommandEventArgs<Product>> Saved;

        #endregion

        #region ITabView Members

        public System.Web.UI.Control InitializeTabView()
        {
            var tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();

            TabView = tabViewBuilder.BuildTabView(this, SaveButton_Clicked, DeleteButton_Clicked);

            return TabView;
        }

        #endregion

        #region Save / Delete

        private void DeleteButton_Clicked(object sender, ImageClickEventArgs e)
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
        	// Permission is checked against the product catalog of the category named by the query
        	// string's parent id.
        	var parentCategory = Category.Get(ParentCategoryId);
            if (!securityService.CanDeleteProduct(parentCategory.ProductCatalog))
            {
                var message = Resources.Admin.delete_product_error_message;
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                                JavaScriptFactory.CreateJavascript(
                                                                    JavaScriptFactory.ShowSpeechBubbleFunction(false, "Permission error", message)));   
                
                // A denied user sees a client-side speech bubble and nothing is deleted.
                return;
            }
            
            // With no loaded product there is nothing to delete and no redirect.
            if (Product == null)
                return;

            var deleteEvent = new EntityCommandEventArgs<Product>(Product);

            // Deleting, Delete and Deleted fire in that order with one shared args object, so
            // every stage sees the same entity.
            OnDeleting(deleteEvent);
            OnDelete(deleteEvent);
            OnDeleted(deleteEvent);

            // After deleting, the browser returns to the parent category; a missing parent id
            // throws instead.
            if(ParentCategoryId > 0)
            {
                RedirectToParentCategory(ParentCategoryId, Product.Sku);
			}
			else
			{
                throw new InvalidOperationException("'parentCategory' missing from query string.");
			}
        }

        private void RedirectToParentCategory(int parentCategoryId, string productSku)
        {
            if(parentCategoryId <= 0)
                throw new InvalidOperationException("Cannot redirect to parent category as ParentCategoryId is missing from query string.");

            // The SKU is URL-encoded so characters like & or spaces cannot break the query string,
            // e.g. "A&B 1" becomes "A%26B+1".
            string redirectAddress = string.Format("/catalog/EditCategory.aspx?id={0}&deletedProductSku={1}", parentCategoryId, HttpUtility.UrlEncode(productSku));

            // Registered under the key "refresh", as the permission messages are; the script
            // manager emits only one block per type and key in a response.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(
                                                        JavaScriptFactory.ContentFrameFunction(redirectAddress),
                                                        JavaScriptFactory.FindAndSelectNode(string.Format("Category_{0}", parentCategoryId))
                                                            ));

        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
        	var parentCategory = Category.Get(ParentCategoryId);
            if (!securityService.CanEditProduct(parentCategory.ProductCatalog))
            {
                var message = Resources.Admin.edit_product_error_message;
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                                JavaScriptFactory.CreateJavascript(
                                                                    JavaScriptFactory.ShowSpeechBubbleFunction(false, "Permission error", message)));

                return;
            }

            // A failed page validation stops here, before any save event fires.
            if (!IsValid)
                return;

            var saveEvent = new EntityCommandEventArgs<Product>(Product);

            // Same three-stage order as delete; the feedback below uses the entity's name after
            // all three have run.
            OnSaving(saveEvent);
            OnSave(saveEvent);
            OnSaved(saveEvent);

            ShowFeedback(true, "ProductSavedHeader", "ProductSavedBody", saveEvent.Entity.Name);

            if (IsNew)
            {
                // The newly created base product is found by SKU with a null or empty VariantSku;
                // Single throws unless exactly one such product exists.
                var productFromRepo = Product.Find(p => p.Sku == Product.Sku && (p.VariantSku == null || p.VariantSku.Equals(""))).Single();
                RedirectToEditMode(productFromRepo);
            }
        }

        private void RedirectToEditMode(Product product)
        {     
            // Reloads this page in edit mode for the new id, keeping the parent category id.
            var returnTo = string.Format("/catalog/EditProduct.aspx?id={0}&parentcategoryid={1}", product.ProductId, QueryString.Catalog.ParentCategoryId);
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                                                        JavaScriptFactory.CreateJavascript(JavaScriptFactory.ContentFrameFunction(returnTo)));
        }
        #endregion

        #region ISaveableView<Product> Members
        private void OnSaving(EntityCommandEventArgs<Product> e)
        {
            if (Saving != null)
            {
                Saving(this, e);
            }
        }
        private void OnSave(EntityCommandEventArgs<Product> e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }
        private void OnSaved(EntityCommandEventArgs<Product> e)
        {
            if (Saved != null)
            {
                Saved(this, e);
            }
        }

        #endregion

        #region IDeletableView<Product> Members
        private void OnDeleting(EntityCommandEventArgs<Product> e)
        {
            if (Deleting != null)
            {
                Deleting(this, e);
            }
        }
        private void OnDelete(EntityCommandEventArgs<Product> e)
        {
            if (Delete != null)
            {
                Delete(this, e);
            }
        }
        private void OnDeleted(EntityCommandEventArgs<Product> e)
        {
            if (Deleted != null)
            {
                Deleted(this, e);
            }
        }
        public event EventHandler<EntityCommandEventArgs<Product>> Deleting;
        public event EventHandler<EntityCommandEventArgs<Product>> Delete;
        public event EventHandler<EntityCommandEventArgs<Product>> Deleted;

        #endregion

        #region IEditVariantSaveGeneralDescriptionView Members

        public bool IsReadonly()
        {
            // The product form is never read-only here.
            return false;
        }
        #endregion

        #region INamed Members

        public event EventHandler SaveName;
        public event EventHandler save;

        /// <summary>
        /// Reads and writes straight through Product, so Product must be set before Name is used.
        /// </summary>
        public string Name
        {
            get { return Product.Name; }
            set { Product.Name = value; }
        }


        private void EditProduct_Saving(object sender, EntityCommandEventArgs<Product> e)
        {
            // Copies the edited name into Product before the Save stage; the cast throws if
            // TabView is not a SectionGroup.
            Name = ((SectionGroup) TabView).GetName();
        }

        #endregion
    }
}
