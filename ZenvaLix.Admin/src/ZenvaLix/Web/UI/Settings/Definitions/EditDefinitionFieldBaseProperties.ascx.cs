using System;
using System.Linq;
using System.Web.UI;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class EditDefinitionFieldBaseProperties : ViewEnabledControl<IEditDefinitionFieldView>
    {        
        /// <summary>
        /// Resolved once per control instance when the field initializer runs.
        /// </summary>
        private readonly IRepository<Definition> _definitionRepository =
           ObjectFactory.Instance.Resolve<IRepository<Definition>>();

        /// <summary>
        /// Adds the metadata property editor to the panel and locks editing for built-in fields.
        /// The editor is created in OnInit so it exists before posted values are loaded, and its ID
        /// "PropertyList" is what View_Saving looks up. The panel is hidden when the field has no
        /// metadata.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            PropertyList propertyList = new PropertyList();
            propertyList.ID = "PropertyList";
            propertyList.Properties = View.DefinitionField.GetMetaData();

            PropertyPanel.Controls.Add(propertyList);
            PropertyPanel.Visible = propertyList.Properties.Any();

            DataTypeDropDown.Enabled = !View.DefinitionField.BuiltIn;
            PropertyPanel.Enabled = !View.DefinitionField.BuiltIn;
        }



        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        private void View_Saving(object sender, EntityCommandEventArgs<DefinitionField> e)
        {
            var propertyList = FindControl("PropertyList") as PropertyList;
            // Copies the edited metadata and the chosen data type onto the field being saved. The
            // dropdown value is parsed as a data type id.
            e.Entity.SetMetaData(propertyList.GetUpdatedPropertyValues());
            e.Entity.DataType = DataType.Get(int.Parse(DataTypeDropDown.SelectedValue));
        }

        protected void DataTypeDropDown_DataBound(object sender, EventArgs e)
        {
            // Runs after the items are bound, so the field's current data type can be selected
            // among them.
            DataTypeDropDown.SelectedValue = View.DefinitionField.DataType.Id.ToString();
        }

    
    }
}
