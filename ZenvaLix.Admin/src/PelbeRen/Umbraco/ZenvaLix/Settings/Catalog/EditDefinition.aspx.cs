/*
 * Code-behind for the admin page that edits one Definition. The page is its own view: ViewToInject
 * hands `this` to EditDefinitionPresenter, and the id, name and new-flag are read from the common
 * query string. TabViewBuilder wires the tab view's save button to SaveButton_Clicked. When the
 * page is valid, that handler raises Saving and then Save with one shared event-args object
 * wrapping Definition, and then shows a confirmation bubble. Refresh renames the matching tree
 * node.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog {
    using System;
    using System.Web.UI;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Catalog;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Presenters.Settings.Catalog;
    using global::ZenvaLix.Presentation.Web.Umbraco;
    using umbraco.uicontrols;

    public partial class EditDefinition
        : UmbracoEnsuredPresentedPage<
            EditDefinitionPresenter,
            IEditDefinitionView>, IEditDefinitionView, IHasTabView {
      
        public Definition Definition { get; set; }

        public int DefinitionId {
            get {
                return QueryString.Common.Id;
            }
        }

        public string Name {
            get {
                return QueryString.Common.Name;
            }
        }

        public bool IsNew {
            get {
                return QueryString.Common.IsNew;
            }
        }

        /// <summary>
        /// Returns this page, so the presenter works against the page's own properties and events
        /// as IEditDefinitionView.
        /// </summary>
        override protected IEditDefinitionView ViewToInject
        {
            get 
            {
                return this;
            }
        }
        public override void InitializeTabView(TabView tabView){
            TabViewBuilder builder = new TabViewBuilder();
            // The image-click handler passed here is the only route into the save sequence below.
            builder.BuildTabView(tabView, this, true, new ImageClickEventHandler(SaveButton_Clicked));
        }
        

        protected void Page_Load(object sender, EventArgs e) {

        }

        protected virtual void OnSave(EntityCommandEventArgs<Definition> e) {
            if (Save != null)
                Save(this, e);
        }

        public event EventHandler<EntityCommandEventArgs<Definition>> Saving;
        public event EventHandler<EntityCommandEventArgs<Definition>> Save;
        public event EventHandler<EntityCommandEventArgs<Definition>> Saved;

        protected virtual void OnSaving(EntityCommandEventArgs<Definition> e) {
            if (Saving != null)
                Saving(this, e);
        }

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Any failed validator, such as the unique-name check in EditDefinitionBaseProperties,
            // stops the sequence, so no event fires and no bubble shows.
            if (!Page.IsValid)
                return;
            EntityCommandEventArgs<Definition> args = new EntityCommandEventArgs<Definition>(Definition);
            // Saving runs before Save, and both get the same args instance. Handlers on Saving
            // therefore act on the Definition before any Save handler sees it.
            OnSaving(args);
            OnSave(args);
            // The bubble text uses args.Entity.Name as read after both events have run.
            ShowSpeechBubble("DefinitionSavedHeader", "DefinitionSavedBody", args.Entity.Name);
        }

        public void Refresh(Definition entity)
        {
            // Only the entity's Name is passed on, to relabel the node in the tree.
            RefreshTreeNode(entity.Name);
        }
    }
}
