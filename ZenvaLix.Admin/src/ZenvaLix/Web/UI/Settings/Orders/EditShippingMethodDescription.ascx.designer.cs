using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditShippingMethodDescription
    {
        protected TextBox DisplayNameTextBox;

        protected TextBox DescriptionTextBox;

        protected TextBox DeliveryTextTextBox;
    }
}
