namespace ZenvaLix.Umbraco.UI {
  public class UmbracoAdminCreateDialog : System.Web.UI.UserControl {
    /// <summary>
    /// Node Id, passed via QueryString parameter "nodeID"
    /// </summary>
    public int NodeId { get { return int.Parse(Request.QueryString["nodeID"]); } }
    public string ParentType { get { return Request.QueryString["nodeType"]; } }
  }
}
