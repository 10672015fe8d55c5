/*
 * Edits a price group and implements the view interface for it. Page_Load loads the price group,
 * new or looked up by id, and the non-deleted currencies. Page_Load also subscribes the page's own
 * handler to Save. A save click validates the page, then raises Saving, Save and Saved in that
 * order with one shared args object. It then refreshes the tree node and shows a saved message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Presentation.Web.Umbraco;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    public partial class EditPriceGroup : UmbracoProtectedPage, IHasTabView, IEditPriceGroupView {
        protected void Page_Load(object sender, EventArgs e) {
            // Subscribing in Page_Load attaches the handler before the save button's click event,
            // which ASP.NET raises after Page_Load.
            Save += EditPriceGroup_Save;
            PriceGroup = GetPriceGroupInstance();
            Currencies = Currency.All().Where(c => !c.Deleted).ToList();
        }

        private void EditPriceGroup_Save(object sender, EntityCommandEventArgs<PriceGroup> e) {
            // This handler is the only shown code that persists the price group.
            if (IsValid) e.Entity.Save();
        }

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView) {
            var builder = new TabViewBuilder();
            // Passing SaveButton_Clicked wires the tab view's save button to this page.
            builder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        public event EventHandler<EntityCommandEventArgs<PriceGroup>> Saving;
        public event EventHandler<EntityCommandEventArgs<PriceGroup>> Save;
        public event EventHandler<EntityCommandEventArgs<PriceGroup>> Saved;

        public IList<Currency> Currencies { get; set; }
        public PriceGroup PriceGroup { get; private set; }
        public int PriceGroupId { get { return Common.Id; } }
        public bool IsNew { get { return Common.IsNew; } }

        private PriceGroup GetPriceGroupInstance() {
            if (IsNew)
                return new PriceGroup();
            // Gives null when no price group has this id.
            return PriceGroup.SingleOrDefault(p => p.PriceGroupId == PriceGroupId);
        }

        /// <summary>
        /// Nothing is raised or saved when page validation fails.
        /// </summary>
        private void SaveButton_Clicked(object sender, ImageClickEventArgs e) {
            if (!Page.IsValid) return;

            // One args instance goes to all three events, so a Saving handler can alter the entity
            // that Save then persists.
            var eventArgs = new EntityCommandEventArgs<PriceGroup>(PriceGroup);
            OnSaving(eventArgs);
            OnSave(eventArgs);
            OnSaved(eventArgs);

            RefreshTreeNode(PriceGroup.Name);
            ShowSpeechBubble(speechBubbleIcon.save, "PriceGroupSavedHeader", "PriceGroupSavedBody", PriceGroup.Name);
        }

        private void OnSaving(EntityCommandEventArgs<PriceGroup> e) {
            if(Saving != null) Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<PriceGroup> e) {
            if (Save != null) Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<PriceGroup> e) {
            if (Saved != null) Saved(this, e);
        }

        /// <summary>
        /// Renames the tree node only. Unlike a save click, it shows no message.
        /// </summary>
        public void Refresh(PriceGroup entity) {
            RefreshTreeNode(entity.Name);
        }
    }
}
