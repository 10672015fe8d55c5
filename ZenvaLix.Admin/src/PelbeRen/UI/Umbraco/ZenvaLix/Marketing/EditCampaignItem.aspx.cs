/*
 * Campaign item edit page that also serves as the IEditCampaignItemView for its presenter. It
 * exposes the item, its campaign, the editor user control path, the display and apply targets and
 * the awards as view properties. The tab view wires its save button to SaveButton_Clicked. That
 * handler wraps CampaignItem in one event argument object and raises the saving, save and saved
 * events in that order. It then refreshes the item's tree node and shows a confirmation bubble
 * with the item name.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using umbraco.uicontrols;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Presentation.Presenters.Marketing;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing
{
    public partial class EditCampaignItem :
        UmbracoEnsuredPresentedSaveablePage<EditCampaignItemPresenter, IEditCampaignItemView, CampaignItem>,
        IEditCampaignItemView, IHasTabView
    {
        protected override IEditCampaignItemView ViewToInject { get { return this; } }

        public override void InitializeTabView(TabView tabView)
        {
            var tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        public Campaign Campaign { get; set; }

        public CampaignItem CampaignItem { get; set; }

        public string CampaignItemUserControl { get; set; }

        public ICollection<ITarget> DisplayTargets { get; set; }

        public ICollection<ITarget> ApplyTargets { get; set; }

        public ICollection<IAward> Awards { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // All three save events receive this same instance, so changes a handler makes to the
            // entity reach later handlers.
            var eventArgs = new EntityCommandEventArgs<CampaignItem>(CampaignItem);

            OnSaving(eventArgs);
            
            OnSave(eventArgs);
            
            OnSaved(eventArgs);
            // Runs only after the saved event, so the tree shows the name as it stands after the
            // save.
            RefreshTreeNode(CampaignItem.Name);
            
            ShowSpeechBubble("CampaignItemSavedHeader", "CampaignItemSavedBody", eventArgs.Entity.Name);
        }
    }
}
