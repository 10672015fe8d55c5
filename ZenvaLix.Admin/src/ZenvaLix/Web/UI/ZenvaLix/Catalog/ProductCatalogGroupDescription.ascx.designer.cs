namespace ZenvaLix.Web.UI.ZenvaLix.Catalog
{
	public partial class EditProductCatalogGroupDescription
	{
		protected global::System.Web.UI.WebControls.Panel PropertyPanel;
	}
}
