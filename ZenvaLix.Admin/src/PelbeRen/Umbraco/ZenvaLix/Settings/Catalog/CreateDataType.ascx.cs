/*
 * Dialog that creates a catalog data type from a typed name: a server-side validator rejects names
 * held by a non-deleted data type, and the click handler then saves the type and sends the client
 * to its edit page.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    using System;
    using System.Linq;
    using System.Web.UI;
    using umbraco.cms.businesslogic.web;
    using global::ZenvaLix;
    using global::ZenvaLix.Documentation;
    using global::ZenvaLix.Entities;
    using global::ZenvaLix.Umbraco;
    using global::ZenvaLix.Umbraco.UI;
    

    public class CreateDataType : UmbracoCreateEntityUserControl
    {
        protected System.Web.UI.WebControls.TextBox NameTextBox;
        protected System.Web.UI.WebControls.Button CreateButton;
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            // A deleted type with the same name passes the validator, so it is reused and revived
            // here instead of a second type being created; otherwise a new type with factory
            // defaults is built.
            DataType dataType = DataType.SingleOrDefault(x => x.TypeName == NameTextBox.Text) ?? new DataTypeFactory().NewWithDefaults(NameTextBox.Text);
            dataType.Deleted = false;
            dataType.Save();

            BuildAndRegisterCreatedScript("/umbraco/zenvalix/settings/catalog/editdatatype.aspx?id=" + dataType.DataTypeId);
        }

        private bool DataTypeNameIsTaken()
        {
            return DataType.Exists(d => d.TypeName.Equals(NameTextBox.Text) && !d.Deleted);
        }

        protected void NameValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            args.IsValid = !DataTypeNameIsTaken();
        }
    }
}
