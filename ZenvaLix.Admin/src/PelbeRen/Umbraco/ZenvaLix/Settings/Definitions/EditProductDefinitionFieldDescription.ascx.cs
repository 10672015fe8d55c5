/*
 * Edits one culture's display name for a product definition field. The description for CultureCode
 * is fetched lazily from View.ProductDefinitionField, so CultureCode must be set before the first
 * access. When the view raises Saved, the description is linked to the saved field, given the text
 * box value and saved.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Umbraco;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
  public class EditProductDefinitionFieldDescription : ViewEnabledControl<IEditProductDefinitionFieldView>, IMultiLingual
    {
        protected TextBox DisplayNameTextBox;

        private ProductDefinitionFieldDescription _description;
        protected ProductDefinitionFieldDescription Description
        {
            // Cached after the first read, so later changes to CultureCode do not load another
            // description.
            get { return _description ?? (_description = View.ProductDefinitionField.GetDescription(CultureCode)); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saved += View_Saved;
        }

        public string CultureCode
        {
            get;
            set;
        }

        #region Event handlers
        private void View_Saved(object sender, EntityCommandEventArgs<ProductDefinitionField> e)
        {
            // Linking to e.Entity, the field just saved, before Save ties the description to the
            // persisted field.
            Description.ProductDefinitionField = e.Entity;
            Description.DisplayName = DisplayNameTextBox.Text;
            Description.Save();
        }
        #endregion
    }
}
