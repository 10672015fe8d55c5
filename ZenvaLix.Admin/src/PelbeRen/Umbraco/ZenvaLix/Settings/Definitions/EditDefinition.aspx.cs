/*
 * Edits a definition in a page that derives from a presented-page base parameterized with
 * EditDefinitionPresenter and supplies itself as the view through ViewToInject. The definition id,
 * definition type id, name and new flag that the view exposes come straight from the query string.
 * Clicking save on valid input raises Saving and then Save with the same arguments, then shows a
 * confirmation that names the entity.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Presenters.Settings.Definitions;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class EditDefinition :
        UmbracoEnsuredPresentedPage<EditDefinitionPresenter, IEditDefinitionView>,
        IEditDefinitionView, IHasTabView
    {
        public event EventHandler<EntityCommandEventArgs<Definition>> Saving;

        public event EventHandler<EntityCommandEventArgs<Definition>> Save;

        public event EventHandler<EntityCommandEventArgs<Definition>> Saved;

        private Definition _definition;

        public Definition Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }

        public DefinitionType DefinitionType { get; set; }

        public System.Collections.Generic.IList<Definition> Definitions { get; set; }

        public int DefinitionTypeId
        {
            get { return QueryString.Definitions.DefinitionTypeId; }
        }

        public int DefinitionId
        {
            get { return QueryString.Common.Id; }
        }
        public string Name
        {
            get { return QueryString.Common.Name; }
        }
        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        protected void Page_Load(object sender, System.EventArgs e) { }

        protected override IEditDefinitionView ViewToInject
        {
            get { return this; }
        }

        public override void InitializeTabView(TabView tabView)
        {
            new TabViewBuilder().BuildTabView(tabView, this, true,
                                              SaveButton_Clicked);
        }

        /// <summary>
        /// Virtual so a derived page can change how the event is raised; nothing is raised when no
        /// handler is attached.
        /// </summary>
        protected virtual void OnSave(EntityCommandEventArgs<Definition> e)
        {
            if (Save != null)
                Save(this, e);
        }

        protected virtual void OnSaving(EntityCommandEventArgs<Definition> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        private void SaveButton_Clicked(object sender, System.EventArgs e)
        {
            // Both events receive the same args object, and the bubble reads the name from
            // args.Entity after the handlers run, so it shows whatever entity the args hold at
            // that point.
            if (Page.IsValid)
            {
                var args = new EntityCommandEventArgs<Definition>(Definition);
                OnSaving(args);
                OnSave(args);
                ShowSpeechBubble("DefinitionSavedHeader",
                                 "DefinitionSavedBody",
                                 args.Entity.Name);
            }
        }
        /// <summary>
        /// Because of the cast, an entity of any other type throws InvalidCastException.
        /// </summary>
        void IRefreshableView.Refresh(INamedEntity entity) { Refresh((Definition)entity); }

        public void Refresh(Definition entity)
        {
            RefreshTreeNode(entity.Name);
        }
    }
}
