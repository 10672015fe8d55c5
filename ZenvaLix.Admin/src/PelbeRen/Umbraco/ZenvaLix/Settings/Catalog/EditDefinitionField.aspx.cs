/*
 * Code-behind for the admin page that edits one DefinitionField of a definition. As with
 * EditDefinition, the page is injected as its own IEditDefinitionFieldView. The owning
 * definition's id comes from the catalog ProductDefinitionId query parameter, while the field's
 * id, name and new-flag come from the common query string. DefinitionField and DataTypes are plain
 * settable properties that other code fills. A valid save click raises Saving, Save and Saved in
 * that order, all with one args object, and then shows a save-icon bubble.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog {
    using System;
    using System.Collections.Generic;
    using System.Web.UI;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Presenters.Settings.Catalog;
    using global::ZenvaLix.Presentation.Views;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Catalog;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Web.Umbraco;
    using umbraco.uicontrols;

    public partial class EditDefinitionField
        : UmbracoEnsuredPresentedPage<EditDefinitionFieldPresenter, IEditDefinitionFieldView>, IEditDefinitionFieldView, IHasTabView {       

        /// <summary>
        /// Returning this makes the page the view the presenter reads from and subscribes to.
        /// </summary>
        override protected IEditDefinitionFieldView ViewToInject
        {
            get 
            {
                return this;
            }
        }
        public override void InitializeTabView(TabView tabView){
            TabViewBuilder builder = new TabViewBuilder();
            // Routes the tab view's save button to SaveButton_Clicked, the only place the three
            // save events are raised.
            builder.BuildTabView(tabView, this, true, new ImageClickEventHandler(SaveButton_Clicked));
        }
        

        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Saving;

        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Save;

        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Saved;

        public int DefinitionId {
            get {
                // This is a different query parameter from DefinitionFieldId, so the page needs
                // both the field id and its parent definition's id in the URL.
                return QueryString.Catalog.ProductDefinitionId;
            }
        }

        public int DefinitionFieldId {
            get {
                return QueryString.Common.Id;
            }
        }

        public string DefinitionFieldName
        {
            get
            {
                return QueryString.Common.Name;
            }
        }

        public bool IsNew {
            get {
                return QueryString.Common.IsNew;
            }
        }

        public IList<DataType> DataTypes { get; set; }

        public DefinitionField DefinitionField { get; set; }
        
        protected void Page_Load(object sender, EventArgs e) {
        }

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            // When validation fails, nothing is raised and no bubble appears.
            if (Page.IsValid)
            {
                EntityCommandEventArgs<DefinitionField> args = new EntityCommandEventArgs<DefinitionField>(DefinitionField);

                // Each stage sees the same args instance, so changes made by Saving handlers are
                // visible to Save and Saved handlers.
                OnSaving(args);
                OnSave(args);
                OnSaved(args);
                // The bubble uses the save icon and the entity's name after all three events have
                // run.
                ShowSpeechBubble(speechBubbleIcon.save, "DefinitionFieldSavedHeader", "DefinitionFieldSavedBody",
                                 args.Entity.Name);
            }
        }
        
        /// <summary>
        /// Each raiser checks for null because raising an event with no subscribers would otherwise
        /// throw.
        /// </summary>
        private void OnSaving(EntityCommandEventArgs<DefinitionField> args) {
            if(Saving != null)
                Saving(this, args);
        }

        private void OnSave(EntityCommandEventArgs<DefinitionField> args) {
            if(Save != null)
                Save(this, args);
        }

        private void OnSaved(EntityCommandEventArgs<DefinitionField> args) {
            if (Saved != null)
                Saved(this, args);
        }

    }
}
