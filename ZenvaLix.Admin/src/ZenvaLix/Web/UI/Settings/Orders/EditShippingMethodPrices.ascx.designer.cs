using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditShippingMethodPrices
    {
        protected BulkEditGridView ShippingMethodPricesGridView;
    }
}
