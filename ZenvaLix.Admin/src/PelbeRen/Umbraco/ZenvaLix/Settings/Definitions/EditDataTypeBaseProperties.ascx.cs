using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public partial class EditDataTypeBaseProperties : ViewEnabledControl<IEditDataTypeView>
    {
        protected TextBox NameTextBox;
        protected DropDownList DefinitionDropDown;
        protected CheckBox NullableCheckBox;
        protected TextBox ValidationExpressionTextBox;
        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;

            // Only the first load binds and sets the dropdown, so a postback does not overwrite the
            // user's selection. On the host's tab view the builder binds the tabs; the back office's
            // does not, so the control binds itself.
            if (!Page.IsPostBack)
            {
                DataBind();
                SetControlState();
            }
        }

        private void SetControlState()
        {
            // An empty definition name leaves the dropdown at its default item, avoiding an
            // invalid SelectedValue.
            if (!string.IsNullOrEmpty(View.DataType.DefinitionName))
            {
                DefinitionDropDown.SelectedValue = View.DataType.DefinitionName;
            }
        }

        /// <summary>
        /// Copies the form into the entity only when the page is valid; otherwise the entity keeps
        /// its current values.
        /// </summary>
        void View_Saving(object sender, EntityCommandEventArgs<DataType> e)
        {
            if (Page.IsValid)
            {
                e.Entity.TypeName = NameTextBox.Text;
                e.Entity.DefinitionName = DefinitionDropDown.SelectedValue;
                e.Entity.Nullable = NullableCheckBox.Checked;
                e.Entity.ValidationExpression = ValidationExpressionTextBox.Text;
            }
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Deleted data types and the one being edited, by query-string id, are excluded, so
            // reusing a deleted type's name is allowed.
            args.IsValid = !DataType.Exists(d => d.TypeName.Equals(NameTextBox.Text) && d.DataTypeId != global::ZenvaLix.Presentation.Web.QueryString.Common.Id && !d.Deleted);
        }
    }
}
