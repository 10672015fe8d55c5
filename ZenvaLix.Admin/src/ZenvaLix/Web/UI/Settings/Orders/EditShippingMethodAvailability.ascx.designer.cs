using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditShippingMethodAvailability
    {
        protected CheckBoxList ProductCatalogGroupsCheckBoxList;

        protected CheckBoxList CountryCheckBoxList;

        protected CheckBoxList PaymentMethodsCheckBoxList;
    }
}
