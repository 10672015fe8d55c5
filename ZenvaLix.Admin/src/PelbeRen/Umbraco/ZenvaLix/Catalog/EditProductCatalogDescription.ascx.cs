/*
 * Saves a display name for a product catalog in one culture. Description loads the catalog's
 * description for CultureCode on first use and caches it. The handler runs on Saved, after the
 * catalog itself is stored, so it can reload the catalog by id and attach the description to it.
 * CultureCode must be set before Description is first read.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    using System;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Web;

    public class EditProductCatalogDescription : ViewEnabledControl<IEditProductCatalogView>, IMultiLingual
  {
        private ProductCatalogDescription _description;

        protected TextBox DisplayNameTextBox;

    protected ProductCatalogDescription Description
    {
      get
      {
        // The description is fetched once per control instance; later reads reuse the cached
        // object.
        return _description ?? (_description = View.Catalog.GetDescription(CultureCode));
      }
    }
    public string CultureCode { get; set; }

	  protected void Page_Load(object sender, EventArgs e)
    {
        View.Saved += View_Saved;
    }
    
    private void View_Saved(object sender, EntityCommandEventArgs<ProductCatalog> e)
    {
        Description.DisplayName = DisplayNameTextBox.Text;
        // Reloads the catalog by the saved entity's id, so the description points to the stored
        // catalog.
        Description.ProductCatalog = ProductCatalog.SingleOrDefault(x => x.ProductCatalogId == e.Entity.ProductCatalogId);
        Description.CultureCode = CultureCode;
        Description.Save();
    }       
  }
}
