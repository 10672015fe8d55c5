/*
 * Edits one country in the Umbraco admin: it loads the country on every request, then saves it
 * when the tab view's save button is clicked. A save raises Saving and Save, persists the entity,
 * raises Saved, then renames the tree node and shows a confirmation bubble. Subscribers see the
 * same Country instance throughout, so anything they set before the write is stored.
 */
using System;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Orders
{
    public partial class EditCountry : UmbracoProtectedPage, IEditCountryView
    {
        public event EventHandler<EntityCommandEventArgs<Country>> Saving;
        public event EventHandler<EntityCommandEventArgs<Country>> Save;
        public event EventHandler<EntityCommandEventArgs<Country>> Saved;

        public Country Country { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on every request, postbacks included, and Page_Load comes before the click
            // handler, so Country is always loaded before SaveButton_Clicked reads it.
            InitializeView();
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // If any validator on the page failed, nothing is raised or saved.
            if (!Page.IsValid) return;

            EntityCommandEventArgs<Country> args = new EntityCommandEventArgs<Country>(Country);

            // Saving and Save run before Country.Save(), which gives subscribers a chance to copy
            // form values onto the entity first.
            OnSaving(args);
            OnSave(args);

            Country.Save();

            OnSaved(args);

            // The tree node takes the possibly changed name after the write.
            Refresh(Country);
            ShowSpeechBubble(umbraco.BasePages.BasePage.speechBubbleIcon.save, "SavedHeader", string.Empty);
        }

        private void OnSaving(EntityCommandEventArgs<Country> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<Country> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<Country> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
            TabViewBuilder builder = new TabViewBuilder();
            // This hands SaveButton_Clicked to the tab view as its save action.
            builder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        private void InitializeView()
        {
            if (QueryString.Common.IsNew)
            {
                // A new country is created in memory with the name from the query string, and it
                // is stored only on save.
                Country = new Country { Name = QueryString.Common.Name };
            }
            else
            {
                Country = Country.SingleOrDefault(c => c.CountryId == QueryString.Common.Id);
            }
        }

        public void Refresh(Country entity)
        {
            RefreshTreeNode(entity.Name);
        }
    }
}
