/*
 * Backs the page for editing one field of a product definition, built on a base page typed with
 * EditDefinitionFieldPresenter and this view interface. The identifiers are read straight from the
 * query string on each access, while DataTypes and DefinitionField are filled in from outside
 * through their setters. Clicking save on a valid page raises Saving, Save and Saved in that order
 * with one shared argument object, then refreshes the tree node and confirms. The page never
 * stores the field itself, so saving depends on whatever handles those events.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Presenters.Settings.Definitions;
using umbraco.BasePages;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class EditDefinitionField : UmbracoEnsuredPresentedPage<EditDefinitionFieldPresenter, IEditDefinitionFieldView>, IEditDefinitionFieldView, IHasTabView
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override IEditDefinitionFieldView ViewToInject
        {
            get { return this; }
        }

        public override void InitializeTabView(TabView tabView)
        {
            TabViewBuilder builder = new TabViewBuilder();
            builder.BuildTabView(tabView, this as IView, true, SaveButton_Clicked);
        }

        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Saving = delegate { };
        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Save = delegate { };
        public event EventHandler<EntityCommandEventArgs<DefinitionField>> Saved = delegate { };
        
        /// <summary>
        /// Read from the query string on every access, so the value always follows the current
        /// request and is never cached.
        /// </summary>
        public int DefinitionId
        {
            get { return QueryString.Catalog.ProductDefinitionId; }
        }

        public int DefinitionFieldId
        {
            get { return QueryString.Common.Id; }
        }

        public string DefinitionFieldName
        {
            get { return QueryString.Common.Name; }
        }

        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        public IList<DataType> DataTypes { get; set; }

        public DefinitionField DefinitionField { get; set; }

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (IsValid)
            {
                // The same args instance goes to all three events, so any change a handler makes
                // to its entity is seen by the later handlers and by the bubble below.
                var args = new EntityCommandEventArgs<DefinitionField>(DefinitionField);
                OnSaving(args);
                OnSave(args);
                OnSaved(args);
                RefreshTreeNode(DefinitionField.Name);
                ShowSpeechBubble(speechBubbleIcon.save, "DefinitionFieldSavedHeader", "DefinitionFieldSavedBody",
                                args.Entity.Name);
            }
        }

        private void OnSaving(EntityCommandEventArgs<DefinitionField> args)
        {
            Saving(this, args);
        }

        private void OnSave(EntityCommandEventArgs<DefinitionField> args)
        {
            Save(this, args);
        }

        private void OnSaved(EntityCommandEventArgs<DefinitionField> args)
        {
            Saved(this, args);
        }
    }
}
