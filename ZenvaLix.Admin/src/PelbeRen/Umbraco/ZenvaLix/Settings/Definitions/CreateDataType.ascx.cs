/*
 * Creates a data type from a name and a chosen definition, saves it, then registers a script that
 * opens its edit page. The validator rejects names held by non-deleted data types. So when
 * creation finds a record by name, it is normally a deleted one, and it gets revived.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class CreateDataType : UmbracoCreateEntityUserControl
    {
        protected TextBox NameTextBox;
        protected DropDownList DefinitionDropDownList;
        protected Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid) return;
            // An existing record with this name is reused rather than adding a second one. Only
            // when none is found is a new one built with factory defaults.
            DataType dataType = DataType.SingleOrDefault(x => x.TypeName == NameTextBox.Text)
                ?? new global::ZenvaLix.EntitiesV2.Factories.DataTypeFactory().NewWithDefaults(NameTextBox.Text);
            dataType.Deleted = false; // If we create new we make sure that its nog deleted.
            dataType.DefinitionName = DefinitionDropDownList.SelectedValue;
            dataType.Save();
            BuildAndRegisterCreatedScript(
              "/umbraco/zenvalix/settings/definitions/editdatatype.aspx?id=" + dataType.DataTypeId);
        }

        private bool DataTypeNameIsTaken()
        {
            return DataType.Exists(d => d.TypeName.Equals(NameTextBox.Text) && !d.Deleted);
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = !DataTypeNameIsTaken();
        }
    }
}
