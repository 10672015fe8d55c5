using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class CreateOrderNumber : CreateEntityUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Creation stops when any series with this name exists, deleted or not, so the lookup
        /// below finds only names not yet used.
        /// </summary>
        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (NameIsTaken())
                return;

            var orderNumberSeries = OrderNumberSerie.SingleOrDefault(on => on.OrderNumberName == NameTextBox.Text);
            if (orderNumberSeries == null)
            {
                // New series start at 1 and count up by 1 with no prefix or postfix, e.g. 1, 2, 3.
                orderNumberSeries = new OrderNumberSerie()
                                        {
                                            OrderNumberName = TextSanitizer.SanitizeInput(NameTextBox.Text),
                                            Postfix = "",
                                            Prefix = "",
                                            Increment = 1,
                                            CurrentNumber = 1
                                        };
            }
            orderNumberSeries.Deleted = false;
            orderNumberSeries.Save();
            BuildAndRegisterCreatedScript("/settings/orders/editordernumberserie.aspx?id=" + orderNumberSeries.OrderNumberId);
        }

        private bool NameIsTaken()
        {
            // Unlike the other screens this check does not exclude deleted series.
            return OrderNumberSerie.Exists(s => s.OrderNumberName.Equals(NameTextBox.Text));
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = !NameIsTaken();
        }
    }
}
