/*
 * Creates an order number series named by NameTextBox. The server validator and the click handler
 * both run NameIsTaken, and only an unused name leads to a save and a created-script that opens
 * the edit page for the series id.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Orders
{
	public partial class CreateOrderNumber : UmbracoCreateEntityUserControl
	{

		protected void Page_Load(object sender, EventArgs e)
		{

		}

		protected void CreateButton_Clicked(object sender, EventArgs e)
		{
			// A series is only written for an unused name.
			if (!NameIsTaken())
			{
				var orderNumberSerie = OrderNumberSerie.SingleOrDefault(on => on.OrderNumberName == NameTextBox.Text);
				// A new series starts at 1, steps by 1 and has empty prefix and postfix.
				if (orderNumberSerie == null)
					orderNumberSerie = new OrderNumberSerie()
					{
						OrderNumberName = NameTextBox.Text,
						Postfix = "",
						Prefix = "",
						Increment = 1,
						CurrentNumber = 1
					};
				// Set on the new and the found record alike before saving.
				orderNumberSerie.Deleted = false;
				orderNumberSerie.Save();
				// The id is read after Save(), so the URL carries the value the record holds once
				// saved.
				BuildAndRegisterCreatedScript("/umbraco/zenvalix/settings/orders/editordernumberserie.aspx?id=" + orderNumberSerie.OrderNumberId);
			}
		}

		// The user is trying to create a new order number serie, that already exist.
		private bool NameIsTaken()
		{
			return OrderNumberSerie.Exists(s => s.OrderNumberName.Equals(NameTextBox.Text));
		}

		protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			// A taken name makes Page.IsValid false.
			args.IsValid = !NameIsTaken();
		}
	}
}
