/*
 * Backs the admin page for editing a product relation type. On load it fetches the entity by the
 * query-string id, or creates a new one when the query string marks it as new. The tab view's save
 * button drives saving: a click raises Saving, Save and Saved in that order, all with one shared
 * event-args object wrapping the loaded entity. Controls on the page can therefore copy their
 * input into the entity during Saving before the page's own Save handler persists it. Afterwards
 * the tree node is renamed and a confirmation bubble shows the entity's name.
 */
using System;
using System.Linq.Expressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Presentation.Views.Catalog;
using umbraco.BasePages;
using umbraco.uicontrols;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Settings.Catalog
{
	public class EditProductRelationType : global::ZenvaLix.Presentation.Web.Umbraco.UmbracoProtectedPage, global::ZenvaLix.Presentation.Web.Umbraco.IHasTabView, IEditProductRelationTypeView
    {
		public event System.EventHandler<global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ProductRelationType>> Saving;
        public event System.EventHandler<global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ProductRelationType>> Save;
        public event System.EventHandler<global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ProductRelationType>> Saved;

        /// <summary>
        /// Set in Page_Load on every request, so it is ready before the save events are raised
        /// later in the same request.
        /// </summary>
        public EntitiesV2.ProductRelationType ProductRelationType { get; private set; }
        public int ProductRelationTypeId { get { return global::ZenvaLix.Presentation.Web.QueryString.Common.Id; } }
        public bool IsNew { get { return global::ZenvaLix.Presentation.Web.QueryString.Common.IsNew; } }


        public void Refresh(ProductRelationType entity)
        {
            RefreshTreeNode(entity.Name);
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The page subscribes to its own Save event, so persisting happens as the middle step
            // of the three-event sequence, after any Saving subscribers have filled in the entity.
            Save += EditProductRelationType_Save;
            ProductRelationType = GetProductRelationTypeInstance();
        }

        private void EditProductRelationType_Save(object sender, global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ProductRelationType> e)
        {
            if (IsValid)
            {
                e.Entity.Save();
            }
        }

        private ProductRelationType GetProductRelationTypeInstance()
        {
            ProductRelationType productRelationType;

            if (IsNew)
            {
                productRelationType = new ProductRelationType();
            }
            else
            {
                // Looks up the existing record whose key matches the id read from the query
                // string.
                productRelationType = ProductRelationType.SingleOrDefault(p => p.ProductRelationTypeId == ProductRelationTypeId);
            }
            return productRelationType;
        }

        private void SaveButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (!Page.IsValid) return;

            // The same args instance goes to all three events, so whatever Saving handlers write
            // into the entity is what Save persists.
            EntityCommandEventArgs<ProductRelationType> args = new EntityCommandEventArgs<ProductRelationType>(ProductRelationType);
            
            OnSaving(args);
            OnSave(args);
            OnSaved(args);

            // Updates the tree node label with the name as it stands after saving.
            Refresh(ProductRelationType);

            ShowSpeechBubble(BasePage.speechBubbleIcon.save, "ProductRelationTypeSavedHeader", "ProductRelationTypeSavedBody", new string[] { ProductRelationType.Name });
        }

        private void OnSaving(global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ProductRelationType> e)
        {
            if (Saving != null)
            {
                Saving(this, e);
            }
        }

        private void OnSave(global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ProductRelationType> e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }

        private void OnSaved(global::ZenvaLix.Presentation.Views.Catalog.EntityCommandEventArgs<ProductRelationType> e)
        {
            if (Saved != null)
            {
                Saved(this, e);
            }
        }

        public override void InitializeTabView(TabView tabView)
		{
			global::ZenvaLix.Presentation.Web.Umbraco.TabViewBuilder builder = new global::ZenvaLix.Presentation.Web.Umbraco.TabViewBuilder();
			// Hands SaveButton_Clicked to the builder as the click handler for the tab view's save
			// button.
			builder.BuildTabView(tabView, this, true, this.SaveButton_Clicked);
		}
    }
}
