/*
 * Edits whether a product catalog has limited access. On Saving, the restrict checkbox state is
 * written onto the entity being saved. Toggling the checkbox enables or disables the
 * allowed-groups list.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Views.Catalog;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Web;

    public class EditProductCatalogAccess : ViewEnabledControl<IEditProductCatalogView>
  {
    protected CheckBox RestrictCatalogAccessCheckBox;
    protected CheckBoxList AllowedGroupsCheckBoxList;

    protected void Page_Load(object sender, EventArgs e)
    {
        View.Saving += View_Saving;
        View.Saved += View_Saved;
    }

    private void View_Saving(object sender, EntityCommandEventArgs<ProductCatalog> e)
    {
        // Writes to the entity carried by the event args rather than to a view property.
        e.Entity.LimitedAccess = RestrictCatalogAccessCheckBox.Checked;
    }

    private void View_Saved(object sender, EntityCommandEventArgs<ProductCatalog> e)
    {
      
    }

    protected void RestrictAccess_Changed(object sender, EventArgs e)
    {
      // The group list can be edited only while access is restricted, and it follows the checkbox
      // on each change.
      AllowedGroupsCheckBoxList.Enabled = RestrictCatalogAccessCheckBox.Checked;
    }

    protected void MemberList_DataBound(object sender, EventArgs e)
    {
    }
  }
}
