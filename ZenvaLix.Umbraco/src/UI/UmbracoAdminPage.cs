/*
 * Base for back-office admin pages that edit one entity named by the "id" query value. During init
 * it first lets the subclass load its entity, then runs the Umbraco page initialization only when
 * the inUmbracoContext setting is true, missing or unparseable. Subclasses fill the tab view and
 * raise the Saving, Saved, Publish and Command events through the protected On methods.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using umbraco.uicontrols;
using ZenvaLix.Umbraco.Controls;
using System.Configuration;
using umbraco.BasePages;


namespace ZenvaLix.Umbraco.UI {
  public abstract class UmbracoAdminPage : UmbracoEnsuredPage {
    private object _entity = null;

    /// <summary>
    /// Each event starts with an empty handler, so raising it needs no null check.
    /// </summary>
    public event EventHandler<EventArgs> Saving = delegate { };
    public event EventHandler<EntitySavedEventArgs> Saved = delegate { };
    public event EventHandler<EventArgs> Publish = delegate { };
    public event EventHandler<CommandEventArgs> Command = delegate { };

    public int Id {
      get {
        int id;
        // "?id=abc" or no id at all gives -1, which IsNew treats as a new entity.
        if (int.TryParse(Request.QueryString["id"], out id))
          return id;
        return -1;
      }
    }

    /// <summary>
    /// Returns if this page is in a new state
    /// </summary>
    public bool IsNew {
      get { return Id == -1; }
    }

    public object Entity {
      get { return _entity; }
      set { _entity = value; }
    }

    public abstract void InitializeTabView(TabView tabView);

    #region Overrides

    protected override void OnInit(EventArgs e) {
      // Runs before the base initialization, and also when that initialization is skipped.
      InitializeEntity();
      bool useUmbraco;
      if (!Boolean.TryParse(ConfigurationManager.AppSettings["inUmbracoContext"], out useUmbraco))
        useUmbraco = true;

      if (useUmbraco)
        base.OnInit(e);
    }

    /// <summary>
    /// Loads a control and returns it if the type of that component inherits T
    /// </summary>
    protected T LoadControl<T>(string virtualPath) where T:class {
      var control = LoadControl(virtualPath);
      // Null when the loaded control is not a T.
      return control as T;
    }

    /// <summary>
    /// Invokes the Saving event
    /// </summary>
    protected void OnSaving(EventArgs e) {
      Saving(this, e);
    }

    /// <summary>
    /// Invokes the Saved event
    /// </summary>
    protected void OnSaved(EntitySavedEventArgs e) {
      Saved(this, e);
    }

    protected void OnPublish(EventArgs e) {
      Publish(this, e);
    }

    protected void OnCommand(CommandEventArgs e) {
      Command(this, e);
    }

    protected string GetLocalResourceString(string name) {
      // Empty when the resource is missing or is not a string.
      return GetLocalResourceObject(name) as string ?? string.Empty;
    }

    protected virtual void InitializeEntity() {

    }
    #endregion
  }
}
