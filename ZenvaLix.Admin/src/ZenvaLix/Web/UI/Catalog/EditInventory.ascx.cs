/*
 * Code-behind for the inventory editor control, bound to IEditInventoryView; its Page_Load is
 * empty, so no logic is defined here.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditInventory : ViewEnabledControl<IEditInventoryView>
    {
        #region Web Form methods

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        
        #endregion
    }
}
