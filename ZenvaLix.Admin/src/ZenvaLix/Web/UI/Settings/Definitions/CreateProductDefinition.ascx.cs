/*
 * Creates or revives a ProductDefinition named from the text box and saves it through the
 * "SaveDefinition" pipeline, then registers a script that opens its edit page. On each load, the
 * Definitions property is filled with the non-deleted definitions whose type is named
 * "Definitions". A license validator and a name validator shared with plain definitions gate the
 * click.
 */
namespace ZenvaLix.Web.UI.Settings.Definitions
{
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;
  using System.Web.UI;
  using System.Web.UI.WebControls;

  using global::ZenvaLix.EntitiesV2;
  using global::ZenvaLix.Infrastructure;
  using global::ZenvaLix.Licensing;
  using global::ZenvaLix.Pipelines;
  using global::ZenvaLix.Presentation.UI;
  using System.Linq;

  public class CreateProductDefinition : CreateEntityUserControl
  {
    protected TextBox NameTextBox;
    protected CustomValidator UniqueNameCustomValidator;
    protected CustomValidator LicenseCustomValidator;
    protected Button CreateButton;

    private readonly IRepository<Definition> _definitionRepository = ObjectFactory.Instance.Resolve<IRepository<Definition>>();

    protected void Page_Load(object sender, EventArgs e)
    {
      // Reloaded on every request, postbacks included, so the list always reflects the current
      // repository.
      Definitions = _definitionRepository.Select(x => !x.Deleted && x.DefinitionType.Name == "Definitions").ToList();
    }

    protected void CreateButton_Clicked(object sender, EventArgs e)
    {
      if (!Page.IsValid)
      {
        return;
      }

      // Live names are rejected by the validator, so a match here is a deleted product definition,
      // which is revived instead of duplicated.
      ProductDefinition def = ProductDefinition.SingleOrDefault(x => x.Name == NameTextBox.Text) ?? new ProductDefinition {Name = TextSanitizer.SanitizeInput(NameTextBox.Text)};

      def.Deleted = false;

      ObjectFactory.Instance.Resolve<IPipeline<global::ZenvaLix.EntitiesV2.Definitions.IDefinition>>("SaveDefinition").Execute(def);
      RedirectToEditPage(def);
    }
        
    public IList<Definition> Definitions { get; set; }

    private void RedirectToEditPage(ProductDefinition definition)
    {
      // The id is read after the pipeline has run, for example ProductDefinitionId 6 gives
      // "EditProductDefinition.aspx?id=6".
      var redirectUrl = string.Format("/settings/definitions/EditProductDefinition.aspx?id={0}", definition.ProductDefinitionId);
      BuildAndRegisterCreatedScript(redirectUrl);            
    }

    protected void LicenseCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {   
      // The license is checked against the ProductDefinition type alone, regardless of the node.
      args.IsValid = LicenseRestrictions.AllowCreate(typeof(ProductDefinition)); 
    }

    protected void UniqeNameCustomVallidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
      // A name is refused if any non-deleted definition or product definition already uses it.
      args.IsValid = !Definition.Exists(x => x.Name == NameTextBox.Text && !x.Deleted);
      args.IsValid = args.IsValid && !ProductDefinition.Exists(x => x.Name == NameTextBox.Text && !x.Deleted);
    }

  }
}
