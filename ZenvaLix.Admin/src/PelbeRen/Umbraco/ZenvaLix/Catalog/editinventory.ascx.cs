/*
 * Inventory editing control bound to an IEditInventoryView, adding no behaviour beyond its
 * view-enabled base class.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Transactions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using umbraco.BasePages;


namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class EditInventory : ViewEnabledControl<IEditInventoryView>

    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
