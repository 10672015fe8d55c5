/*
 * Adds a field to a ProductDefinition chosen by nodeID. On each load the drop-down is bound to
 * non-deleted data types only. A click reuses that product definition's field of the same name or
 * creates one from the factory with defaults, and attaches it through AddProductDefinitionField.
 * It then sets the name, data type and flags and saves the field itself through
 * "SaveProductDefinitionField". GetProductDefinition is called several times per request, and each
 * call parses nodeID again and loads the definition afresh.
 */
namespace ZenvaLix.Web.UI.Settings.Definitions
{
  using System;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Web.UI.WebControls;

  using global::ZenvaLix.Catalog.Validation;
  using global::ZenvaLix.EntitiesV2;
  using global::ZenvaLix.EntitiesV2.Factories;
  using global::ZenvaLix.Infrastructure;
  using global::ZenvaLix.Pipelines;
  using global::ZenvaLix.Presentation.UI;
  using global::ZenvaLix.Presentation.Web.Pages;

  public class CreateProductDefinitionField : CreateEntityUserControl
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
      DataTypeDropDownList.DataSource = DataType.All().Where(dataType => !dataType.Deleted);
      DataTypeDropDownList.DataBind();
    }

    protected void CreateButton_Clicked(object sender, EventArgs e)
    {
      if (!Page.IsValid)
      {
        return;
      }

      // A field with this name on the same product definition is reused whether or not it was
      // deleted. Otherwise the factory builds one from the sanitized name.
      ProductDefinitionField definitionField = ProductDefinitionField.SingleOrDefault(x => x.ProductDefinition == GetProductDefinition() && x.Name == NameTextBox.Text ) ?? new ProductDefinitionFieldFactory().NewWithDefaults(TextSanitizer.SanitizeInput(NameTextBox.Text));

      ProductDefinition productDefinition = GetProductDefinition()  ;

      //link between child entity and parent
      productDefinition.AddProductDefinitionField(definitionField);
      // Set again after attaching, so a reused field also ends with the sanitized name.
      definitionField.Name = TextSanitizer.SanitizeInput(NameTextBox.Text);
      // Convert.ToInt32 throws on a non-numeric selected value.
      definitionField.DataType = DataType.Get(Convert.ToInt32(DataTypeDropDownList.SelectedValue));
      definitionField.Deleted = false;
      definitionField.RenderInEditor = true;
      definitionField.DisplayOnSite = true;
      
      // Unlike plain definition fields, the field is passed to its own pipeline rather than being
      // saved through its parent.
      ObjectFactory.Instance.Resolve<IPipeline<ProductDefinitionField>>("SaveProductDefinitionField").Execute(definitionField);

      RedirectToEditPage(definitionField);
    }

    private void RedirectToEditPage(ProductDefinitionField field)
    {
      // For example, field 9 on product definition 4 gives
      // "EditProductDefinitionField.aspx?id=9&parent=4".
      var redirectUrl = string.Format("/settings/definitions/EditProductDefinitionField.aspx?id={0}&parent={1}", field.ProductDefinitionFieldId, field.ProductDefinition.ProductDefinitionId); 
      BuildAndRegisterCreatedScript(redirectUrl);
    }

    private ProductDefinition GetProductDefinition()
    {
      int definitionId;
      
      // "settingsDefinitionsProductDefinition_4" loads product definition 4. A remainder that does
      // not parse returns null.
      if (Int32.TryParse(Request.QueryString["nodeID"].Replace("settingsDefinitionsProductDefinition_", String.Empty), out definitionId))
      {
        return ProductDefinition.Get(definitionId);
      }      
      return null;
    }

    protected void UniqueFieldNameCustomValidatator_ValidateUniqueName(object source, ServerValidateEventArgs args)
    {
      string errorMessage;
      // Uniqueness is judged against all product definitions together with the one the field is
      // being added to.
      DefinitionValidatorNameIsUnique validator = new DefinitionValidatorNameIsUnique(ProductDefinition.All());
      if (!validator.NameIsUnique(NameTextBox.Text, GetProductDefinition(), out errorMessage))
      {
        args.IsValid = false;
        ((CustomValidator)source).ErrorMessage = errorMessage;
      }
    }
  }
}
