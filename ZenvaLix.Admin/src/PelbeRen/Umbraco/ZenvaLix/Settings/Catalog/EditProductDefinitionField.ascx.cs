/*
 * Admin page for editing one field of a product definition, serving as its own view for the
 * generic presenter. Its save handler runs only when page validation passes. It wraps
 * ProductDefinitionField in a single event-args object, raises Saving, Save and Saved in that
 * order, and then shows an info bubble with the entity's name. Identifiers and the new-item flag
 * come from query string values, while DataTypes and ProductDefinitionField are assigned from
 * outside this class.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using ZenvaLix.Entities;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Settings.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    public class EditProductDefinitionField : UmbracoEnsuredPresentedPage<EditProductDefinitionFieldPresenter, IEditProductDefinitionFieldView>, IEditProductDefinitionFieldView
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override IEditProductDefinitionFieldView ViewToInject
        {
            get { return this; }
        }

        public override void InitializeTabView(global::umbraco.uicontrols.TabView tabView)
        {
            TabViewBuilder tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        #region IEditProductDefinitionFieldView Members

        public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Saving;
        public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Save;
        public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Saved;

        /// <summary>
        /// The parent definition's id comes from the catalog query string values, while the field's
        /// own id comes from the common Id value.
        /// </summary>
        public int ProductDefinitionId
        {
            get { return QueryString.Catalog.ProductDefinitionId; }
        }

        public int ProductDefinitionFieldId
        {
            get { return QueryString.Common.Id; }
        }

        public string ProductDefinitionFieldName
        {
            get { return QueryString.Common.Name; }
        }

        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        /// <summary>
        /// Nothing in this class sets this list; code using the view interface assigns it.
        /// </summary>
        public IList<DataType> DataTypes { get; set; }

        public ProductDefinitionField ProductDefinitionField { get; set; }

        #endregion

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                // Every stage receives the same args instance, so a handler's changes carry
                // through to later stages and to the bubble text.
                EntityCommandEventArgs<ProductDefinitionField> eventArgs = new EntityCommandEventArgs<ProductDefinitionField>(this.ProductDefinitionField);
                this.OnSaving(eventArgs);
                this.OnSave(eventArgs);
                this.OnSaved(eventArgs);
                this.ShowSpeechBubble(speechBubbleIcon.info, "ProductDefinitionFieldSavedHeader", "ProductDefinitionFieldSavedBody",
                    eventArgs.Entity.Name);
            }
        }

        /// <summary>
        /// Each raising helper checks for null, so a stage with no subscribers is skipped rather
        /// than throwing.
        /// </summary>
        private void OnSaving(EntityCommandEventArgs<ProductDefinitionField> args)
        {
            if (Saving != null) Saving(this, args);
        }

        private void OnSave(EntityCommandEventArgs<ProductDefinitionField> args)
        {
            if (Save != null) Save(this, args);
        }

        private void OnSaved(EntityCommandEventArgs<ProductDefinitionField> args)
        {
            if (Saved != null) Saved(this, args);
        }
    }
}
