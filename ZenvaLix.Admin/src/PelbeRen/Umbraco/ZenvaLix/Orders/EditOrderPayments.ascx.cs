/*
 * Code-behind for an order payments control whose Page_Load does nothing.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Orders
{
    using System;

    public partial class EditOrderPayments : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
