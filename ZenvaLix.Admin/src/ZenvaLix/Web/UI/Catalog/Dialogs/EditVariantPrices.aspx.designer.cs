using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
    public partial class EditVariantPrices
    {
        protected Localize Localize8;

        protected Localize subText;

        protected PropertyPanel PropertyPanel1;

        protected EditProductPricing EditProductPrices;

        protected Button SaveButton;
    }
}
