/*
 * Creates or revives a Definition named from the text box under the definition type picked in the
 * tree. When that type is "Data Types", the definition also gets a relation to the "Data Type"
 * definition. The definition is saved directly and then run through the "SaveDefinition" pipeline,
 * after which a script to its edit page is registered. Two server validators must pass before the
 * click does anything: a license check for the current type, and a name check across both
 * definitions and product definitions.
 */
namespace ZenvaLix.Web.UI.Settings.Definitions
{
  using System;
  using System.Linq;
  using System.Web.UI;
  using System.Web.UI.WebControls;

  using global::ZenvaLix.EntitiesV2;
  using global::ZenvaLix.Infrastructure;
  using global::ZenvaLix.Licensing;
  using global::ZenvaLix.Pipelines;
  using global::ZenvaLix.Presentation.Menu;
  using global::ZenvaLix.Presentation.UI;

  public class CreateDefinition : CreateEntityUserControl
  {
    protected TextBox NameTextBox;
    protected CustomValidator UniqueNameCustomValidator;
    protected CustomValidator LicenseCustomValidator;
    protected Button CreateButton;

    private readonly IRepository<Definition> _definitionRepository = ObjectFactory.Instance.Resolve<IRepository<Definition>>();

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void CreateButton_Clicked(object sender, EventArgs e)
    {
      if (!Page.IsValid)
      {
        return;
      }

      // Live names are rejected by the validator, so a match here is a deleted definition, which
      // keeps its existing DefinitionType rather than taking the one from the node.
      Definition def = Definition.FirstOrDefault(x => x.Name == NameTextBox.Text) ?? new Definition {
        Name = TextSanitizer.SanitizeInput(NameTextBox.Text),
        DefinitionType = GetDefinitionType()
      };
            
      // if the Definition is of type "Data Types" it needs a definition relation to the 'Data Type' Definition.
      if (def.DefinitionType == DefinitionType.FirstOrDefault(x => x.Name == "Data Types"))
      {
        Definition dataType = Definition.FirstOrDefault(x => x.Name == "Data Type");
        // The check matters for a revived definition that may already carry this relation, so it
        // is not added twice.
        if (!def.DefinitionRelations.Any(x => x.Definition == def && x.ParentDefinition == dataType))
        {
          def.DefinitionRelations.Add(new DefinitionRelation {Definition = def, ParentDefinition = dataType});
        }
      }
            
      def.Deleted = false;
      // Falls back to an empty string when the sanitizer yields null, for example on a new
      // definition whose Description was never set.
      def.Description = TextSanitizer.SanitizeInput(def.Description) ?? "";

      def.Save();
      ObjectFactory.Instance.Resolve<IPipeline<global::ZenvaLix.EntitiesV2.Definitions.IDefinition>>("SaveDefinition").Execute(def);
      RedirectToEditPage(def);
    }

    private void RedirectToEditPage(Definition definition)
    {
      var redirectUrl = string.Format("/settings/definitions/EditDefinition.aspx?id={0}", definition.DefinitionId);
      BuildAndRegisterCreatedScript(redirectUrl); 
    }

    protected void LicenseCustomValidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
      // A throwaway Definition carrying only the type is built, so the license answer depends
      // solely on the type of the node being added to.
      args.IsValid = LicenseRestrictions.AllowCreate(new Definition{DefinitionType=this.GetDefinitionType()}); 
    }

    protected void UniqeNameCustomVallidator_ServerValidate(object source, ServerValidateEventArgs args)
    {
      // Definitions and product definitions share one namespace of names. Deleted entries of
      // either kind do not block a name.
      args.IsValid = !Definition.Exists(x => x.Name == NameTextBox.Text && !x.Deleted) ;
      args.IsValid = args. IsValid && !ProductDefinition.Exists(x => x.Name == NameTextBox.Text && !x.Deleted);
    }

    private DefinitionType GetDefinitionType()
    {
      // The node helper turns the raw nodeId request value into a number.
      int nodeId = ObjectFactory.Instance.Resolve<INodeHelper>().GetNodeId(Request["nodeId"]);
      // When the number is zero or less, the first definition type returned by All() is used
      // instead.
      return nodeId > 0 ? DefinitionType.SingleOrDefault(x => x.DefinitionTypeId == nodeId) : DefinitionType.All().First();
    }
  }
}
