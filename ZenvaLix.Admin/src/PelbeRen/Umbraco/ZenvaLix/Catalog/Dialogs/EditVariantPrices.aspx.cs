/*
 * Modal dialog page that serves as an IEditProductView for editing the prices of an existing
 * product. Page_Init loads the product named by the query string id, and the first load data-binds
 * the page. Saving raises Saving and Save, persists the product, raises Saved, then registers a
 * script that closes the modal. The IView members forward to the page's own postback, validity,
 * control loading and Load/Unload events.
 */
using System;
using System.Linq;
using System.Web.UI;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog.Dialogs
{
    public partial class EditVariantPrices : umbraco.BasePages.UmbracoEnsuredPage, IEditProductView
    {
        /// <summary>
        /// Runs in Init so that Product is set before the page's Load, and any handlers hooked
        /// through IView.Load, run.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            this.LoadProperties();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
                this.DataBind();
        }

        public umbraco.BusinessLogic.User UmbracoUser
        {
            get { return CurrentUser; }
        }

        public event EventHandler<EntityCommandEventArgs<Product>> Saving;
        public event EventHandler<EntityCommandEventArgs<Product>> Save;
        public event EventHandler<EntityCommandEventArgs<Product>> Saved;

        public int ProductId
        {
            get { return QueryString.Common.Id; }
        }

        private Product _product;

        public Product Product
        {
            get { return this._product; }
            set { this._product = value; }
        }

        private ProductDefinition _productDefinition;

        public ProductDefinition ProductDefinition
        {
            get { return this._productDefinition; }
            set { this._productDefinition = value; }
        }

        public int ProductDefinitionId
        {
            get { return this.ProductDefinition.ProductDefinitionId; }
        }

        public int ParentCategoryId
        {
            // Reading this on this page throws NotSupportedException.
            get { throw new NotSupportedException(); }
        }

        public bool IsNew
        {
            // Always false here, because LoadProperties rejects new products.
            get { return false; }
        }

        void LoadProperties()
        {
            if (QueryString.Common.IsNew)
                throw new InvalidOperationException("Prices cannot be edited for a new product.");

            // Single throws unless exactly one product has this id.
            this.Product = Product.Find(p => p.ProductId == ProductId).Single();
            this.ProductDefinition = this.Product.ProductDefinition;
        }

        protected void SaveButton_Clicked(object sender, EventArgs e)
        {
            // When validation fails, no events are raised and nothing is saved.
            if(Page.IsValid)
            {
                var args = new EntityCommandEventArgs<Product>(Product);
                // Saving and Save handlers run before Product.Save, so they can change the product
                // before it is persisted; Saved runs afterwards.
                this.OnSaving(args);
                this.OnSave(args);

                this.Product.Save();

                this.OnSaved(args);
                this.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(JavaScriptFactory.CloseModalWindowFunction()));
            }
        }

        void OnSaving(EntityCommandEventArgs<Product> args)
        {
            // The null check skips raising when no handler is attached.
            if (this.Saving != null)
                this.Saving(this, args);
        }

        void OnSave(EntityCommandEventArgs<Product> args)
        {
            if (this.Save != null)
                this.Save(this, args);
        }

        void OnSaved(EntityCommandEventArgs<Product> args)
        {
            if (this.Saved != null)
                this.Saved(this, args);
        }

        public event EventHandler<EntityCommandEventArgs<Product>> Deleting;
        public event EventHandler<EntityCommandEventArgs<Product>> Delete;
        public event EventHandler<EntityCommandEventArgs<Product>> Deleted;

        Control IView.LoadControl(string virtualPath)
        {
            return this.LoadControl(virtualPath);
        }

        bool IView.IsPostBack
        {
            get { return Page.IsPostBack; }
        }

        bool IView.IsValid
        {
            get { return Page.IsValid; }
        }

        /// <summary>
        /// Subscribing through IView attaches the handler directly to the page's own Load event.
        /// </summary>
        event EventHandler IView.Load
        {
            add { base.Load += value; }
            remove { base.Load -= value; }
        }

        event EventHandler IView.Unload
        {
            add { base.Unload += value; }
            remove { base.Unload -= value; }
        }
    }
}
