/*
 * Edits one Campaign inside a tab view built by an ITabViewBuilder that is resolved from the
 * object factory and also receives the save click handler. InitializeTabView attaches a
 * server-side name validator to that tab view. On a valid postback the save handler raises the
 * Saving, Save and Saved stages in that order. The Saving handler hooked in Page_Load copies the
 * typed name onto Campaign before Save. After saving, the page shows feedback, refreshes with the
 * campaign and registers a script that refreshes child views.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Presenters.Marketing;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
    public partial class EditCampaign : EnsuredPresentedSaveablePage<EditCampaignPresenter, IEditCampaignView, Campaign>, ITabView, IEditCampaignView, INamed
    {
        public Campaign Campaign { get; set; }

        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        protected override IEditCampaignView ViewToInject
        {
            get { return this; }
        }

        public Control InitializeTabView()
        {
            var tabViewBuilder = Infrastructure.ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            TabView = tabViewBuilder.BuildTabView(this, SaveButton_Clicked);

            AddValidators(TabView);

            return TabView;
        }

        public Control TabView { get; set; }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Page_Load runs before the button's click event in a postback, so this handler is
            // attached by the time OnSaving fires.
            Saving += EditCampaign_Saving;
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // Stops before any save stage when a validator, such as the name check, has failed.
            if (!Page.IsValid)
                return;

            var eventArgs = new EntityCommandEventArgs<Campaign>(Campaign);
            // Saving comes first so EditCampaign_Saving writes the entered name into Campaign
            // ahead of Save.
            OnSaving(eventArgs);
            OnSave(eventArgs);
            OnSaved(eventArgs); 
            
            ShowFeedback("CampaignSavedHeader", "CampaignSavedBody", eventArgs.Entity.Name);
            Refresh(Campaign);
            
            RefreshCampaignItems();
        }

        public void RefreshCampaignItems()
        {
            string script = JavaScriptFactory.CreateJavascript(
                JavaScriptFactory.RefreshChildren()
            );

            // Registering with this type and the "refreshChildren" key means a second registration
            // in the same request adds no second script.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refreshChildren", script);
        }
        
        public string Name
        {
            get { return Campaign.Name; }
            set { Campaign.Name = value; }
        }

        private void EditCampaign_Saving(object sender, EntityCommandEventArgs<Campaign> e)
        {
            // The cast expects the builder to have returned a SectionGroup; any other control
            // gives null here and the call throws.
            Name = (TabView as SectionGroup).GetName();
        }

        public void AddValidators(Control tabView)
        {
            var nameValidator = new CustomValidator();
            nameValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            nameValidator.ServerValidate += Validator_ServerValidate;
            // With Display set to None, the error message is not rendered inline beside a field.
            nameValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(nameValidator);
        }

        private void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var name = (TabView as SectionGroup).GetName();

            // The name is valid only if it is non-empty and no other undeleted campaign has it.
            // The campaign's own id is excluded, so saving it with an unchanged name passes. For
            // example, renaming id 5 to "Spring" fails if id 7 is "Spring", and passes if id 7 is
            // deleted.
            args.IsValid = !string.IsNullOrEmpty(name) && !Campaign.Exists(x => x.Name == name && x.CampaignId != Campaign.CampaignId && !x.Deleted);
        }
    }
}
