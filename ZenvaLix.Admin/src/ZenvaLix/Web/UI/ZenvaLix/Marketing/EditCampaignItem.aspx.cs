/*
 * Edits one CampaignItem with the same flow as the campaign page: a tab view from the resolved
 * ITabViewBuilder, a server-side name validator attached to it, and a save click that raises
 * Saving, Save and Saved in order when the page is valid. The Saving handler from Page_Load copies
 * the SectionGroup's name onto CampaignItem before Save. Section controls such as the ad editors
 * subscribe to the same Saving event to write their own fields. Of the view properties, this page
 * itself reads only CampaignItem and, in the name check, Campaign.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Presenters.Marketing;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
    public partial class EditCampaignItem : EnsuredPresentedSaveablePage<EditCampaignItemPresenter, IEditCampaignItemView, CampaignItem>, ITabView, IEditCampaignItemView, INamed
    {
        protected override IEditCampaignItemView ViewToInject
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

        public Campaign Campaign { get; set; }
        public CampaignItem CampaignItem { get; set; }
        public string CampaignItemUserControl { get; set; }
        public ICollection<ITarget> DisplayTargets { get; set; }
        public ICollection<ITarget> ApplyTargets { get; set; }
        public ICollection<IAward> Awards { get; set; }
        
        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // This is attached during Load, which comes before the click event, so it is in place
            // when OnSaving fires.
            Saving += EditCampaignItem_Saving;
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // An invalid page, such as a duplicate or empty name, skips every save stage and shows
            // no feedback.
            if (!Page.IsValid)
                return;

            var eventArgs = new EntityCommandEventArgs<CampaignItem>(CampaignItem);
            // Saving runs first so the name and the sections' fields reach CampaignItem before
            // Save.
            OnSaving(eventArgs);
            OnSave(eventArgs);
            OnSaved(eventArgs);

            ShowFeedback("CampaignItemSavedHeader", "CampaignItemSavedBody", eventArgs.Entity.Name);
            Refresh(CampaignItem);
        }

        public string Name
        {
            get { return CampaignItem.Name; }
            set { CampaignItem.Name = value; }
        }

        private void EditCampaignItem_Saving(object sender, EntityCommandEventArgs<CampaignItem> e)
        {
            // This assumes the builder produced a SectionGroup; otherwise the cast gives null and
            // the call throws.
            Name = (TabView as SectionGroup).GetName();
        }

        public void AddValidators(Control tabView)
        {
            var nameValidator = new CustomValidator();
            nameValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            nameValidator.ServerValidate += Validator_ServerValidate;
            // The error is not displayed inline next to a field.
            nameValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(nameValidator);
        }

        private void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var name = (TabView as SectionGroup).GetName();

            // Names must be unique only among undeleted items of the same campaign, and this
            // item's own id is excluded. For example, "Banner" may exist under both campaign 3 and
            // campaign 4, but a second undeleted "Banner" in campaign 3 fails. Campaign must be
            // set, or reading its id throws.
            args.IsValid = !string.IsNullOrEmpty(name) && !CampaignItem.Exists(x => x.Name == name && x.CampaignItemId != CampaignItem.CampaignItemId && x.Campaign.CampaignId == Campaign.CampaignId && !x.Deleted);
        }
    }
}
