/*
 * Edits the basic properties of a data type (name, definition, nullability and validation
 * expression) for the edit view it is bound to. On the first load it preselects the stored
 * definition. When the view raises Saving, it copies the form values onto the entity being saved.
 * A server-side validator rejects a name already used by another data type that is not deleted.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Entities;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.UI.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    public class EditDataTypeBaseProperties : ViewEnabledControl<IEditDataTypeView>
    {
        protected TextBox NameTextBox;
        protected DropDownList DefinitionDropDown;
        protected CheckBox NullableCheckBox;
        protected TextBox ValidationExpressionTextBox;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached on every request, postbacks included, because event
            // subscriptions do not carry over between requests and Saving fires during a postback.
            View.Saving += View_Saving;

            // The selection is set only on the first load, so on a postback the user's choice is
            // kept rather than reset to the stored value.
            if (!Page.IsPostBack)
            {
                SetControlState();
            }
        }

        /// <summary>
        /// For a new data type, or one with no definition name, the dropdown keeps its default
        /// selection.
        /// </summary>
        private void SetControlState()
        {
            // Set selected definition if it exists
            if (!View.DataType.IsNew() && !string.IsNullOrEmpty(View.DataType.DefinitionName))
                DefinitionDropDown.SelectedValue = View.DataType.DefinitionName;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<DataType> e)
        {
            // If any validator failed, the entity is left unchanged.
            if (Page.IsValid)
            {
                e.Entity.TypeName = NameTextBox.Text;
                e.Entity.DefinitionName = DefinitionDropDown.SelectedValue;
                e.Entity.Nullable = NullableCheckBox.Checked;
                e.Entity.ValidationExpression = ValidationExpressionTextBox.Text;
            }
        }

        protected void NameValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            // The name is rejected when a data type with the same name exists, matched
            // case-sensitively, whose id differs from the query-string id and which is not
            // deleted. For example, editing id 5 as "Text" fails if id 7 is also "Text".
            args.IsValid = !DataType.Exists(d => d.TypeName.Equals(NameTextBox.Text) && d.DataTypeId != QueryString.Common.Id && !d.Deleted);
        }

    }
}
