/*
 * Edit page for a category whose content is a tab view built by an ITabViewBuilder, with OnSave as
 * its save callback. A save is checked by the page validators, including the name validator added
 * to the tab view. It then raises Saving, Save and Saved in that order, shows feedback and
 * refreshes. The section controls hook Saving to copy their input into Category, and the page's
 * own Saving handler copies the name from the SectionGroup. Ids and the new flag come from the
 * query string.
 */
namespace ZenvaLix.Web.UI.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.WebControls;
	using EntitiesV2;
	using Infrastructure;
	using Infrastructure.Configuration;
	using Presentation;
	using Presentation.Presenters.Catalog;
	using Presentation.UI;
	using Presentation.Views.Catalog;
	using Presentation.Web;
	using Presentation.Web.Pages;
	using UI;
    using CategoryDefinition = EntitiesV2.Definition;

	public partial class EditCategory : EnsuredPresentedPage<EditCategoryPresenter, IEditCategoryView>, IEditCategoryView, INamed
	{
		protected void Page_Load(object sender, EventArgs e)
		{
	        // Event subscriptions are not kept between requests, so Saving is hooked on every
	        // load, before the save callback fires on a postback.
	        CategoryDefinitions = Definition.Find(x => x.DefinitionType.Name == "Category Definitions" && x.Deleted == false).ToList();			
			Saving += EditCategory_Saving;
		}

	    protected override void OnPreRender(EventArgs e)
	    {
	        base.OnPreRender(e);
	        // Shows the deleted-product feedback only when the query carries a non-empty
	        // DeletedProductSku value.
	        ShowBubbleIfRedirectFromDeletedProduct();
	    }

	    private void ShowBubbleIfRedirectFromDeletedProduct()
	    {
		    string deletedProductSku = QueryString.Catalog.DeletedProductSku;
                
		    if (!string.IsNullOrEmpty(deletedProductSku))
                ShowFeedback("ProductDeletedHeader", "ProductDeletedBody", deletedProductSku);            
	    }

		protected override IEditCategoryView ViewToInject { get { return this; } }
		private Control TabView { get; set; }

		public Control InitializeTabView()
		{
			var tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
			// The built control is kept in TabView because the name validator and
			// EditCategory_Saving read the name back from it as a SectionGroup.
			TabView = tabViewBuilder.BuildTabView(this as Presentation.Views.IView, OnSave);
			AddValidators(TabView);

			return TabView;
		}

		private void OnSave(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			EntityCommandEventArgs<Category> eventArgs = new EntityCommandEventArgs<Category>(Category);

			// IsValid covers every validator on the page, including the one added by
			// AddValidators. On failure no event is raised and no feedback shows.
			if (IsValid)
			{
				// Saving must come first, so handlers copy form input into Category before Save
				// receives it; Saved follows.
				OnSaving(eventArgs);
				OnSave(eventArgs);
				OnSaved(eventArgs);

				ShowFeedback(true, "CatgorySavedHeader", "CategorySavedBody", eventArgs.Entity.Name);
				Refresh(eventArgs.Entity);
			}
		}

		private void OnSaving(EntityCommandEventArgs<Category> e)
		{
			if (Saving != null)
				Saving(this, e);
		}

		private void OnSave(EntityCommandEventArgs<Category> e)
		{
			if (Save != null)
				Save(this, e);
		}

		private void OnSaved(EntityCommandEventArgs<Category> e)
		{
			if (Saved != null)
				Saved(this, e);
		}

		public event EventHandler<EntityCommandEventArgs<Category>> Saving;
		public event EventHandler<EntityCommandEventArgs<Category>> Save;
		public event EventHandler<EntityCommandEventArgs<Category>> Saved;

		public event EventHandler<EntityCommandEventArgs<Category>> Deleting;
		public event EventHandler<EntityCommandEventArgs<Category>> Delete;
		public event EventHandler<EntityCommandEventArgs<Category>> Deleted;

		public Category Category { get; set; }
		public IList<Category> Categories { get; set; }
		public int CategoryId { get { return QueryString.Common.Id; } }
        public int ParentCategoryId { get { return QueryString.Catalog.ParentCategoryId; } }
        public int ProductCatalogId { get { return QueryString.Catalog.ProductCatalogId; } }
		public ProductCatalog ProductCatalog { get; set; }
		public IList<Definition> CategoryDefinitions { get; set; }
		public Category ParentCategory { get; set; }
	    public bool IsNew { get { return QueryString.Common.IsNew; } }
        public IList<string> PropertiesToBlackList { get; set; }

        #region ITabView

        public string GetName()
        {
            return Category.Name;
        }

        public bool IsReadonly()
        {
            return true;
        }

        #endregion

        #region INamed
        public string Name { get { return Category.Name; } set { Category.Name = value; } }
        #endregion

        private void EditCategory_Saving(object sender, EntityCommandEventArgs<Category> e)
        {
            // The cast assumes InitializeTabView built a SectionGroup. This handler was subscribed
            // in the page's Page_Load, so it runs before the handlers that sections add in their
            // own loads.
            Name = (TabView as SectionGroup).GetName();
        }

        public void AddValidators(Control tabView)
        {
            var validator = new CustomValidator();            
            // Display None keeps the message out of the tab view layout, so it can appear only in
            // a validation summary.
            validator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
			validator.ServerValidate += new ServerValidateEventHandler(validator_ServerValidate);
            validator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(validator);
        }

        private void validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            string categoryName = (TabView as SectionGroup).GetName();

            // Throws instead of marking the input invalid; the check needs a catalog id above 0 to
            // limit the search.
            if(Category.ProductCatalog.ProductCatalogId <= 0)
            {
                throw new InvalidOperationException("Cannot validate category name without ProductCatalogId.");
            }

            if (ObjectFactory.Instance.Resolve<CatalogConfiguration>().EnforceCategoryNameUniquenessWithinCatalogs)
            {
                // Excludes the category's own id, so saving category 5 still named Shoes does not
                // clash with itself. Another non-deleted Shoes in the same catalog fails, and so
                // does an empty name.
                args.IsValid = !global::ZenvaLix.EntitiesV2.Category.Exists(x => x.Name.Equals(categoryName) && x.ProductCatalog.ProductCatalogId == Category.ProductCatalog.ProductCatalogId && x.CategoryId != CategoryId && !x.Deleted) && !string.IsNullOrEmpty(categoryName);
            }
            else
            {
                // With uniqueness off, only an empty or null name fails.
                args.IsValid = !string.IsNullOrEmpty(categoryName);
            }
        }
	}
}
