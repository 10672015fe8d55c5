/*
 * Edits a price group, new or loaded by the query string id, shown as a tab view built by an
 * ITabViewBuilder. Page_Load checks the settings role and hooks this page's own Saving handler,
 * which copies the name from the section group, and its Save handler, which persists when valid.
 * It then loads the entity and the non-deleted currencies. A save click raises Saving, Save and
 * Saved in that order on one shared argument object. Tab controls that subscribe to Saving
 * therefore fill in their fields before Save persists the entity, and feedback and a refresh
 * follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security.GuardExtensions;
using System.Web.UI.WebControls;

namespace PelbeRen.UI.Settings.Catalog
{
    public partial class EditPriceGroup : ProtectedPage, ITabView, IEditPriceGroupView, INamed
	{
		protected void Page_Load(object sender, EventArgs e)
		{

			// The role guard runs before any handler is hooked or any data is loaded.
			Guard.Against.NoSettingsRole();
			// Event subscriptions do not survive a postback, so both handlers are hooked again on
			// every request.
			Save += EditPriceGroup_Save;
            Saving += EditPriceGroup_Saving;
			// Child tabs read View.PriceGroup in their own handlers and validators, so it must be
			// set here on every request.
			PriceGroup = GetPriceGroupInstance();

			Currencies = Currency.All().Where(x => !x.Deleted).ToList();
		}

		private void EditPriceGroup_Save(object sender, EntityCommandEventArgs<PriceGroup> e)
		{
			// Validity is checked again because this handler can be raised from anywhere OnSave is
			// called.
			if (Page.IsValid)
				e.Entity.Save();
		}

		public Control InitializeTabView()
		{
			var builder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();

			// The tab view is built with this page and SaveButton_Clicked as its save click
			// handler.
			TabView = builder.BuildTabView(this,
										   SaveButton_Clicked);

		    // The name validator is added to the finished tab view so it takes part in page
		    // validation.
		    AddValidators(TabView);

			return TabView;
		}

		public Control TabView { get; set; }


		public event EventHandler<EntityCommandEventArgs<PriceGroup>> Saving;
        public event EventHandler<EntityCommandEventArgs<PriceGroup>> Save;
        public event EventHandler<EntityCommandEventArgs<PriceGroup>> Saved;

	    public IList<Currency> Currencies { get; set; }

		public PriceGroup PriceGroup { get; private set; }

		public int PriceGroupId
		{
			get { return Common.Id; }
		}
		
		public bool IsNew
		{
			get { return Common.IsNew; }
		}

		private PriceGroup GetPriceGroupInstance()
		{
			PriceGroup priceGroup;
			// A new group is only an in-memory instance until the Save event persists it.
			if(IsNew)
			{
				priceGroup = new PriceGroup();
			}
			else
			{
				priceGroup = PriceGroup.Get(PriceGroupId);
			}
			return priceGroup;
		}

		private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}

			// All three events receive this same argument object, so changes made in Saving are
			// visible to Save and Saved.
			var commandArgs = new EntityCommandEventArgs<PriceGroup>(PriceGroup);
			OnSaving(commandArgs);
			OnSave(commandArgs);
			OnSaved(commandArgs);
			// The feedback shows the name as set by the Saving handler.
			ShowFeedback(true, "PriceGroupSavedHeader", "PriceGroupSavedBody", new[] { PriceGroup.Name });
            Refresh(commandArgs.Entity);
		}

		private void OnSaving(EntityCommandEventArgs<PriceGroup> e)
		{
			EventHandler<EntityCommandEventArgs<PriceGroup>> handler = Saving;
			if (handler != null) handler(this, e);
		}

		private void OnSave(EntityCommandEventArgs<PriceGroup> e)
		{
			EventHandler<EntityCommandEventArgs<PriceGroup>> handler = Save;
			if (handler != null) handler(this, e);
		}

		private void OnSaved(EntityCommandEventArgs<PriceGroup> e)
		{
			EventHandler<EntityCommandEventArgs<PriceGroup>> handler = Saved;
			if (handler != null) handler(this, e);
		}

        public string Name
        {
            get { return PriceGroup.Name; }
            set { PriceGroup.Name = value; }
        }

        void EditPriceGroup_Saving(object sender, EntityCommandEventArgs<PriceGroup> e)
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
            // With Display None, the message is not shown inline and appears only through a
            // validation summary.
            nameValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(nameValidator);
	    }


	    void Validator_ServerValidate(object source, ServerValidateEventArgs args)
	    {
	        var name = (TabView as SectionGroup).GetName();

	        // Example: while editing group 5, another group with id 7 already named Retail makes
	        // Retail invalid, but keeping group 5's own name passes because its id is excluded. An
	        // empty name always fails, and deleted groups also count as clashes here.
	        args.IsValid =
	            !PriceGroup.Exists(pg => pg.Name.Equals(name) && pg.PriceGroupId != PriceGroupId) && !string.IsNullOrEmpty(name);
	    }
	}
}
