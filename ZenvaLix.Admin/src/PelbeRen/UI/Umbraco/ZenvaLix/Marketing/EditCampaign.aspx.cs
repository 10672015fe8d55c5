/*
 * Campaign edit page that also serves as the IEditCampaignView for its presenter. The tab view is
 * built with a save button that calls SaveButton_Clicked. On a valid page it raises the saving,
 * save and saved events in that order with one shared argument object. It then refreshes the
 * campaign's tree node and shows a confirmation bubble.
 */
using System;
using System.Web;
using System.Web.UI;
using umbraco.uicontrols;
using ZenvaLix.Presentation.Presenters.Marketing;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing
{
    public partial class EditCampaign : UmbracoEnsuredPresentedSaveablePage<EditCampaignPresenter, IEditCampaignView, Campaign>,
        IHasTabView, IEditCampaignView
    {
        public Campaign Campaign { get; set; }

        /// <summary>
        /// The page injects itself as the view.
        /// </summary>
        protected override IEditCampaignView ViewToInject { get { return this; } }

        #region IHasTabView Members

        public override void InitializeTabView(TabView tabView)
        {
            var tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // An invalid page returns before any save event is raised.
            if (!Page.IsValid) return;

            var eventArgs = new EntityCommandEventArgs<Campaign>(Campaign);

            OnSaving(eventArgs);
            
            OnSave(eventArgs);
            
            OnSaved(eventArgs);

            RefreshTreeNode(Campaign.Name);

            // The bubble text takes the name from the event arguments.
            ShowSpeechBubble("CampaignSavedHeader", "CampaignSavedBody", eventArgs.Entity.Name);
        }
    }
}
