/*
 * Edits a product relation type, new or loaded by the query string id, as a tab view built by an
 * ITabViewBuilder. Page_Load checks the settings role, hooks a Save handler that persists and
 * refreshes when valid, loads the entity, and hooks a Saving handler that copies the name from the
 * section group. A save click raises Saving, Save and Saved in order on one shared argument
 * object. Child tabs such as the base properties control fill the entity during Saving, before
 * Save persists it. Refresh is called both in the Save handler and again after Saved.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security.GuardExtensions;

namespace PelbeRen.UI.Settings.Catalog
{
	public partial class EditProductRelationType : ProtectedPage, ITabView, IEditProductRelationTypeView, INamed
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// The role guard runs before any handler is hooked or any entity is loaded.
			Guard.Against.NoSettingsRole();
			// Event subscriptions are not kept across postbacks, so this runs on every request.
			Save += EditProductRelationType_Save;

			// The entity must exist before any Saving, Save or validator code reads
			// ProductRelationType or Name.
			ProductRelationType = GetProductRelationTypeInstance();

            // Hooked after the entity is loaded. Handlers run only on the click, so the order of
            // these two subscriptions does not affect the result.
            Saving += EditProductRelationType_Saving;
		}

        private void EditProductRelationType_Save(object sender, EntityCommandEventArgs<ProductRelationType> e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            // The save happens only here, so a valid click with no Save subscriber would persist
            // nothing.
            e.Entity.Save();
        	Refresh(e.Entity);
        }


		private ProductRelationType GetProductRelationTypeInstance()
		{
			ProductRelationType productRelationType;
			if (IsNew)
			{
				// A new type stays unsaved until the Save event runs.
				productRelationType = new ProductRelationType();
			}
			else
			{
				productRelationType = ProductRelationType.Get(ProductRelationTypeId);
			}
			return productRelationType;
		}

		private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
		{
			// Includes the name validator added in AddValidators. An invalid page raises no
			// events.
			if (!Page.IsValid)
			{
				return;
			}

			// The same argument object flows through all three events, so changes made in Saving
			// reach Save.
			var commandArgs = new EntityCommandEventArgs<ProductRelationType>(ProductRelationType);
			OnSaving(commandArgs);
			OnSave(commandArgs);
			OnSaved(commandArgs);
			// The feedback uses the name as set by the Saving handler.
			ShowFeedback(true, "ProductRelationTypeSavedHeader", "ProductRelationTypeSavedBody", new[] { ProductRelationType.Name });
			Refresh(ProductRelationType);
		}


		private void OnSaving(EntityCommandEventArgs<ProductRelationType> e)
		{
			EventHandler<EntityCommandEventArgs<ProductRelationType>> handler = Saving;
			if (handler != null) handler(this, e);
		}

		private void OnSave(EntityCommandEventArgs<ProductRelationType> e)
		{
			EventHandler<EntityCommandEventArgs<ProductRelationType>> handler = Save;
			if (handler != null) handler(this, e);
		}

		private void OnSaved(EntityCommandEventArgs<ProductRelationType> e)
		{
			EventHandler<EntityCommandEventArgs<ProductRelationType>> handler = Saved;
			if (handler != null) handler(this, e);
		}

		public Control InitializeTabView()
		{
			var builder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();

			// SaveButton_Clicked becomes the click handler of the built tab view.
			TabView = builder.BuildTabView(this,
										   SaveButton_Clicked);

		    // Adds the name validator after the tab view is built so it joins page validation.
		    AddValidators(TabView);

			return TabView;
		}


		public Control TabView { get; set; }

		public event EventHandler<EntityCommandEventArgs<ProductRelationType>> Saving;
		public event EventHandler<EntityCommandEventArgs<ProductRelationType>> Save;
		public event EventHandler<EntityCommandEventArgs<ProductRelationType>> Saved;
		public ProductRelationType ProductRelationType { get; private set; }

        /// <summary>
        /// Comes from the common query string id, which is also used to exclude the edited type
        /// from name clashes.
        /// </summary>
        public int ProductRelationTypeId
		{
			get { return Common.Id; }
		}

		public bool IsNew
		{
			get { return Common.IsNew; }
		}

        public string Name
        {
            get { return ProductRelationType.Name; }
            set { ProductRelationType.Name = value; }
        }

        void EditProductRelationType_Saving(object sender, EntityCommandEventArgs<ProductRelationType> e)
        {
            // TabView must be a SectionGroup. Otherwise the as cast yields null and GetName
            // throws.
            this.Name = TextSanitizer.SanitizeInput((TabView as SectionGroup).GetName());
        }

        public void AddValidators(Control tabView)
	    {
            var nameValidator = new CustomValidator();
            nameValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            nameValidator.ServerValidate += Validator_ServerValidate;
            // With Display None, the message appears only in a validation summary.
            nameValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(nameValidator);
	    }


	    void Validator_ServerValidate(object source, ServerValidateEventArgs args)
	    {
	        var name = (TabView as SectionGroup).GetName();

	        // Example: while editing type 3, a different type with id 8 named Accessories makes
	        // Accessories invalid, but keeping type 3's own name passes. An empty name always
	        // fails.
	        args.IsValid =
	            !ProductRelationType.Exists(x => x.Name.Equals(name) && x.ProductRelationTypeId != ProductRelationTypeId) && !string.IsNullOrEmpty(name);
	    }
	}
}
