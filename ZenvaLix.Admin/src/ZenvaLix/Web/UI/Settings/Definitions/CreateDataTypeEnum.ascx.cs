/*
 * Adds an enum value to the data type chosen in the settings tree. It reuses a stored value of the
 * same name under that data type when one exists, otherwise it builds one from the factory. The
 * value is then attached to its parent and saved through the "SaveDataType" pipeline, and a script
 * is registered that opens the edit page. The click handler does nothing until the server
 * validator has confirmed the value is not already live under that parent.
 */
namespace ZenvaLix.Web.UI.Settings.Definitions
{
  using System;
  using System.Linq;
  using System.Web.UI;
  using System.Web.UI.WebControls;

  using global::ZenvaLix.EntitiesV2;
  using global::ZenvaLix.EntitiesV2.Factories;
  using global::ZenvaLix.Infrastructure;
  using global::ZenvaLix.Presentation.UI;
  using global::ZenvaLix.Presentation.Web;
  using global::ZenvaLix.Presentation.Web.Pages;

  using Definition = global::ZenvaLix.EntitiesV2.Definition;

  public class CreateDataTypeEnum : CreateEntityUserControl
  {
    protected TextBox NameTextBox;
    protected Button CreateButton;

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void CreateButton_Clicked(object sender, EventArgs e)
    {
      if (!Page.IsValid)
      {
        return;
      }

      // The validator has already rejected live duplicates, so any match found here is a deleted
      // entry, which is revived below instead of duplicated.
      DataTypeEnum dataTypeEnum = DataTypeEnum.SingleOrDefault(x => x.Value == NameTextBox.Text && x.DataType.DataTypeId == GetParentId()) ?? new DataTypeEnumFactory().NewWithDefaults(TextSanitizer.SanitizeInput(NameTextBox.Text));

      dataTypeEnum.Deleted = false;
      dataTypeEnum.DataType = DataType.Get(GetParentId());

      DataType dataType = DataType.Get(GetParentId());
      // The enum is saved by adding it to the parent's collection and passing the parent, not the
      // enum, to the pipeline.
      dataType.DataTypeEnums.Add(dataTypeEnum);
        

      ObjectFactory.Instance.Resolve<global::ZenvaLix.Pipelines.IPipeline<DataType>>("SaveDataType").Execute(dataType);
                
      // For example, enum 7 under data type 12 gives "editdatatypeenum.aspx?id=7&parent=12".
      BuildAndRegisterCreatedScript(string.Concat("/settings/definitions/editdatatypeenum.aspx?id=", dataTypeEnum.DataTypeEnumId, "&parent=", this.GetParentId()));
    }

    private int GetParentId()
    {
      // Strips the tree prefix from nodeID, so "settingsDefinitionsDataType_12" yields 12.
      // Int32.Parse throws when the remainder is not a number, and Replace throws when nodeID is
      // absent.
      return Int32.Parse(Request.QueryString["nodeID"].Replace("settingsDefinitionsDataType_", String.Empty));
    }

    protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
      int parentId = this.GetParentId();
      // Deleted entries are ignored, so a value that was removed can be entered again and is then
      // revived by the click handler.
      args.IsValid = !DataTypeEnum.Exists(x => x.DataType.DataTypeId == parentId && x.Value == NameTextBox.Text && !x.Deleted);
    }
  }
}
