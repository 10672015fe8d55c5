/*
 * Provides the access section of the catalog editor. When the view raises Saving, it writes the
 * restrict-access checkbox into the catalog's LimitedAccess, and toggling that checkbox enables or
 * disables the allowed-groups list.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
    public class EditProductCatalogAccess : ViewEnabledControl<IEditProductCatalogView>
    {
        protected CheckBox RestrictCatalogAccessCheckBox;
        protected CheckBoxList AllowedGroupsCheckBoxList;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached on every load because each request creates a new control instance.
            View.Saving += View_Saving;
            View.Saved += View_Saved;
        }

        void View_Saving(object sender, EntityCommandEventArgs<EntitiesV2.ProductCatalog> e)
        {
            e.Entity.LimitedAccess = RestrictCatalogAccessCheckBox.Checked;
        }

        void View_Saved(object sender, EntityCommandEventArgs<EntitiesV2.ProductCatalog> e)
        {

        }

        protected void RestrictAccess_Changed(object sender, System.EventArgs e)
        {
            // The allowed-groups list can be edited only while access is restricted.
            AllowedGroupsCheckBoxList.Enabled = RestrictCatalogAccessCheckBox.Checked;
        }

        protected void MemberList_DataBound(object sender, EventArgs e)
        {

        }
    }
}
