/*
 * Page for creating or editing a DataType. During PreInit it loads the data type and the list of
 * definitions whose type is "Data Types", so both exist before Load and before the tab view is
 * built. When the query string marks the request as new, the data type is built from a sanitized
 * name; otherwise it is fetched by id. InitializeTabView builds the tabs, wires their save action
 * to SaveButton_Clicked, and adds a name validator. A save raises Saving, then Save, runs the
 * "SaveDataType" pipeline, raises Saved, refreshes the page and shows feedback. Built-in types are
 * refused before any of that.
 */
namespace ZenvaLix.Web.UI.Settings.Definitions
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Web.UI;
  using System.Web.UI.WebControls;

  using global::ZenvaLix.EntitiesV2;
  using global::ZenvaLix.EntitiesV2.Definitions;
  using global::ZenvaLix.Infrastructure;
  using global::ZenvaLix.Pipelines;
  using global::ZenvaLix.Presentation.UI;
  using global::ZenvaLix.Presentation.Views;
  using global::ZenvaLix.Presentation.Views.Catalog;
  using global::ZenvaLix.Presentation.Views.Settings.Definitions;
  using global::ZenvaLix.Presentation.Web;
  using global::ZenvaLix.Presentation.Web.Pages;
  using global::ZenvaLix.Security.GuardExtensions;

  public class EditDataType : ProtectedPage, ISaveableView<DataType>, IEditDataTypeView, ITabView, INamed
  {
    /// <summary>
    /// PreInit runs before Load and before the tab view is built, so DataType and Definitions are
    /// set by the time either needs them.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
      InitializeDataType();
      Definitions = ObjectFactory.Instance.Resolve<IRepository<Definition>>().Select(x => x.DefinitionType.Name == "Data Types").ToList();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      Guard.Against.NoSettingsRole();
      // Handlers attached in code do not survive across requests, so the subscription is repeated
      // on every load, postbacks included.
      Saving += EditDataType_Saving;
    }

    #region Implementation of ITabView

    public Control InitializeTabView()
    {
      ITabViewBuilder tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
      // The builder receives this page as its view and SaveButton_Clicked as the handler for the
      // tab view's save.
      TabView = tabViewBuilder.BuildTabView(this, SaveButton_Clicked);

      AddValidators(TabView);
      return TabView;
    }

    public Control TabView { get; set; }

    #endregion

    #region Implementation of ISaveableView<DataType>

    public event EventHandler<EntityCommandEventArgs<DataType>> Saving;

    public event EventHandler<EntityCommandEventArgs<DataType>> Save;

    public event EventHandler<EntityCommandEventArgs<DataType>> Saved;

    private void OnSaving(EntityCommandEventArgs<EntitiesV2.DataType> e)
    {
      if (Saving != null)
      {
        Saving(this, e);
      }
    }

    private void OnSave(EntityCommandEventArgs<EntitiesV2.DataType> e)
    {
      if (Save != null)
      {
        Save(this, e);
      }
    }

    private void OnSaved(EntityCommandEventArgs<EntitiesV2.DataType> e)
    {
      if (Saved != null)
      {
        Saved(this, e);
      }
    }

    public EntitiesV2.DataType DataType { get; set; }

    private void InitializeDataType()
    {
      if (QueryString.Common.IsNew)
      {
        // A new type is always created with BuiltIn false, so the built-in guard never blocks it.
        DataType = new EntitiesV2.DataType { TypeName = TextSanitizer.SanitizeInput(QueryString.Common.Name), BuiltIn = false };
      }
      else
      {
        DataType = EntitiesV2.DataType.Get(QueryString.Common.Id);
      }
    }

    private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
    {
      // Built-in types are never saved. Feedback names the type and the method returns before
      // validation is consulted.
      if (DataType.BuiltIn)
      {
        ShowFeedback(false, "DataTypeBuiltInHeader", "DataTypeBuiltInBody", DataType.TypeName);
        return;
      }

      // When the page is invalid nothing is raised or saved and no feedback is shown, so only the
      // validators report.
      if (Page.IsValid)
      {
        EntityCommandEventArgs<EntitiesV2.DataType> args = new EntityCommandEventArgs<EntitiesV2.DataType>(DataType);
        // Saving must come first: EditDataType_Saving copies the entered name into DataType before
        // the pipeline runs.
        OnSaving(args);
        OnSave(args);
        // Repeats the Page.IsValid check, which already holds here, and runs the pipeline on the
        // current DataType.
        SaveDataType();

        OnSaved(args);

        // Refresh and feedback come after Saved, so Saved subscribers act before the page redraws.
        Refresh(DataType);
        ShowFeedback("DataTypeSavedHeader", "DataTypeSavedBody", DataType.TypeName);
      }
    }

    public void SaveDataType()
    {
      if (Page.IsValid)
      {
        ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.DataType>>("SaveDataType").Execute(DataType); 
      }
    }

    /// <summary>
    /// Maps to DataType.Name, while the uniqueness check and the feedback messages use TypeName.
    /// </summary>
    public string Name
    {
      get { return DataType.Name; }
      set { DataType.Name = value; }
    }

    private void EditDataType_Saving(object sender, EntityCommandEventArgs<DataType> e)
    {
      if (DataType.BuiltIn) return;
      // Takes the name typed into the tab view's section group.
      Name = ((TabView as SectionGroup).GetName());
    }

    public void AddValidators(Control tabView)
    {
      CustomValidator validator = new CustomValidator();
      validator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
      validator.ServerValidate += Validator_ServerValidate;
      // With Display set to None, the message is shown only through a validation summary, not
      // beside a field.
      validator.Display = ValidatorDisplay.None;
      tabView.Controls.Add(validator);
    }

    private void Validator_ServerValidate(object source, ServerValidateEventArgs args)
    {
      string dataTypeName = (TabView as SectionGroup).GetName();

      // Fails on an empty name, or when another non-deleted data type has the same TypeName under
      // case-sensitive Equals. Excluding the current id lets a type keep its own name. For
      // example, editing type 3 named "Color" passes, while another type named "Color" would fail.
      args.IsValid = !DataType.Exists(d => d.TypeName.Equals(dataTypeName) && d.DataTypeId != QueryString.Common.Id && !d.Deleted) && !string.IsNullOrEmpty(dataTypeName);
    }
    #endregion

    #region IDefinitions

    public IList<Definition> Definitions { get; set; }

    #endregion
  }
}
