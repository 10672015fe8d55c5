/*
 * Culture-specific display-name editor embedded in a product definition field view: it waits for
 * the host view's Saved event and then writes its text box into the field's description for its
 * CultureCode.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    using System;
    using global::ZenvaLix;
    using global::ZenvaLix.Documentation;
    using global::ZenvaLix.Entities;
    using global::ZenvaLix.Extensions;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Presentation;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Web.Extensions;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Catalog;

    public class EditProductDefinitionFieldDescription : ViewEnabledControl<IEditProductDefinitionFieldView>, IMultiLingual
    {
        private ProductDefinitionFieldDescription _description;
        protected System.Web.UI.WebControls.TextBox DisplayNameTextBox;

        public string CultureCode { get; set; }

        protected ProductDefinitionFieldDescription Description
        {
            // Loaded lazily once per request on first use, so CultureCode must be set before then.
            get { return _description ?? (_description = View.ProductDefinitionField.GetDescription(CultureCode)); }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            View.Saved += View_Saved;
        }

        private void View_Saved(object sender, EntityCommandEventArgs<ProductDefinitionField> e)
        {
            // The field id is copied from the entity carried by Saved, which the host raises after
            // persisting the field.
            Description.ProductDefinitionFieldId = e.Entity.ProductDefinitionFieldId;
            Description.DisplayName = DisplayNameTextBox.Text;
            Description.Save();
        }
    }
}
