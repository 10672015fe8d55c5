/*
 * Back-office page for editing a product catalog that serves as its own view for
 * EditProductCatalogPresenter. The tab view builder wires the tab's save action to OnSave. On a
 * valid page, OnSave raises Saving, then Save, then Saved, all with one shared event args wrapping
 * Catalog, and then shows a saved message. The catalog id and the new flag are read from the query
 * string on each access.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Presenters.Catalog;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views;
using umbraco.cms.businesslogic.member;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public partial class EditProductCatalog : UmbracoEnsuredPresentedPage<EditProductCatalogPresenter, IEditProductCatalogView>, IEditProductCatalogView
        , IHasTabView
    {
        #region IEditProductCatalogView-implementation

        public event EventHandler<EntityCommandEventArgs<ProductCatalog>> Save;
        public event EventHandler<EntityCommandEventArgs<ProductCatalog>> Saving;
        public event EventHandler<EntityCommandEventArgs<ProductCatalog>> Saved;

        protected override IEditProductCatalogView ViewToInject { get { return this; } }

        #endregion

        public override void InitializeTabView(TabView tabView)
        {
            var tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, true, OnSave);
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        private void OnSave(object sender, System.EventArgs e)
        {
            if (Page.IsValid)
            {
                // One args instance is shared by all three events, so anything Saving handlers put
                // on args.Entity is what Save and Saved receive.
                var args = new EntityCommandEventArgs<ProductCatalog>(Catalog);
                OnSaving(args);
                // With no Save subscriber, Saved and the message are skipped, but Saving has
                // already been raised.
                if (Save != null)
                {
                    Save(this, args);
                    OnSaved(args);
                    // The message shows the entity's name as it stands after the Save handlers
                    // have run.
                    ShowSpeechBubble(global::umbraco.BasePages.BasePage.speechBubbleIcon.save, "CatalogSavedHeader", "CatalogSavedBody", new[] { args.Entity.Name });
                }
            }
        }

        private void OnSaved(EntityCommandEventArgs<ProductCatalog> args)
        {
            if (Saved != null) Saved(this, args);
        }

        private void OnSaving(EntityCommandEventArgs<ProductCatalog> e)
        {
            if (Saving != null) Saving(this, e);
        }


        #region IEditProductCatalog-implementation

        public ProductCatalog Catalog { get; set; }

        public IList<ProductCatalogAccess> CatalogAccess { get; set; }

        public IList<ProductCatalogGroup> CatalogGroups { get; set; }

        public IList<PriceGroup> PriceGroups { get; set; }

        public MemberGroup[] MemberGroups { get; set; }

        public int ProductCatalogId
        {
            get { return QueryString.Common.Id; }
        }

        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        /// <summary>
        /// Only the tree node's label is refreshed, using the entity's name.
        /// </summary>
        public void Refresh(ProductCatalog entity)
        {
            RefreshTreeNode(entity.Name);
        }
        #endregion
    }
}
