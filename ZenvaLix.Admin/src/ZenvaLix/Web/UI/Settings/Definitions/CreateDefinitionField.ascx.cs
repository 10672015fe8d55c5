/*
 * Adds a field to a Definition. On each load the data type drop-down is bound to all data types,
 * with no filter on Deleted. A click takes the definition id from nodeID and reuses that
 * definition's field of the same name or creates one. It links the field both ways, sets its data
 * type and flags, and saves the whole definition through "SaveDefinition". It then registers a
 * script that opens the field's edit page. The name is checked for uniqueness by
 * DefinitionValidatorNameIsUnique against all definitions.
 */
namespace ZenvaLix.Web.UI.Settings.Definitions
{
  using System;
  using System.Linq;
  using System.Web.UI.WebControls;

  using global::ZenvaLix.Catalog.Validation;
  using global::ZenvaLix.EntitiesV2;
  using global::ZenvaLix.Infrastructure;
  using global::ZenvaLix.Pipelines;
  using global::ZenvaLix.Presentation.UI;
  using global::ZenvaLix.Presentation.Web.Pages;

  public class CreateDefinitionField : CreateEntityUserControl
  {
    protected Localize Localize2;
    protected TextBox NameTextBox;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected RegularExpressionValidator NameValidator;
    protected CustomValidator UniqueFieldNameCustomValidatator;
    protected Localize Localize1;
    protected DropDownList DataTypeDropDownList;
    protected Button CreateButton;

    protected void Page_Load(object sender, EventArgs e)
    {
      DataTypeDropDownList.DataSource = DataType.All();
      DataTypeDropDownList.DataBind();
    }

    protected void CreateButton_Clicked(object sender, EventArgs e)
    {
      if (!Page.IsValid)
      {
        return;
      }

      int definitionId = GetDefinitionId();
      // A field with this name on the same definition is reused whether or not it was deleted. A
      // new field starts at SortOrder 1.
      DefinitionField definitionField = DefinitionField.SingleOrDefault(x => x.Definition.DefinitionId == definitionId && x.Name == NameTextBox.Text) ?? new DefinitionField() { SortOrder = 1 } ;
      Definition definition = Definition.Get(definitionId);

      //link between child entity and parent
      definition.DefinitionFields.Add(definitionField);
      // Both sides of the association are set, because the field is saved through its parent's
      // DefinitionFields collection.
      definitionField.Definition = definition;
      // The name is overwritten even on a reused field, so it always ends in its sanitized form.
      definitionField.Name = TextSanitizer.SanitizeInput(NameTextBox.Text);

      // int.Parse throws when the selected value is empty or not numeric.
      DataType dataType = DataType.Get(int.Parse(DataTypeDropDownList.SelectedValue));

      definitionField.DataType = dataType;
      definitionField.Deleted = false;          
      definitionField.RenderInEditor = true;
      definitionField.DisplayOnSite = true;

      // Only the parent definition is passed to the pipeline. The new field reaches it through
      // DefinitionFields.
      ObjectFactory.Instance.Resolve<IPipeline<global::ZenvaLix.EntitiesV2.Definitions.IDefinition>>("SaveDefinition").Execute(definition);

      RedirectToEditPage(definitionField);
    }

    private void RedirectToEditPage(DefinitionField field)
    {
      // For example, field 9 on definition 4 gives "EditDefinitionField.aspx?id=9&parent=4".
      var redirectUrl = string.Format("/settings/definitions/EditDefinitionField.aspx?id={0}&parent={1}", field.DefinitionFieldId, field.Definition.DefinitionId);
      BuildAndRegisterCreatedScript(redirectUrl);
    }

    private int GetDefinitionId()
    {
      int definitionId;
      // "settingsDefinitionsDynamicDefinition_5" yields 5. A remainder that does not parse yields
      // -1, which callers pass straight to Definition.Get.
      if (Int32.TryParse(Request.QueryString["nodeID"].Replace("settingsDefinitionsDynamicDefinition_", String.Empty), out definitionId))
      {
        return definitionId;
      }
      return -1;
    }

    protected void UniqueFieldNameCustomValidatator_ValidateUniqueName(object source, ServerValidateEventArgs args)     
    {      
      DefinitionValidatorNameIsUnique validator = new DefinitionValidatorNameIsUnique(Definition.All());
      Definition definition = Definition.Get(GetDefinitionId());
      string errorMessage;
      // On failure the validator's own message replaces the control's error text. On success,
      // args.IsValid is left as it came in.
      if (!validator.NameIsUnique(NameTextBox.Text, definition, out errorMessage))
      {
        args.IsValid = false;
        ((CustomValidator)source).ErrorMessage = errorMessage;
      }
    }
  }
}
