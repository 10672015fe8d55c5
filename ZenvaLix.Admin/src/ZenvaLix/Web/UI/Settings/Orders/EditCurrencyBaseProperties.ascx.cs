/*
 * Copies the exchange rate from its text box onto the currency while the edit page saves. After
 * the save it asks the client to find and select the currency's node. Handlers are hooked on every
 * load so they exist when the save postback fires, and data binding runs on the first load only.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public class EditCurrencyBaseProperties : ViewEnabledControl<IEditCurrencyView>
    {
        protected TextBox ExchangeRateTextBox;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;
            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        void View_Saved(object sender, EntityCommandEventArgs<Currency> e)
        {
            // Runs after persistence, so the node key "currency_" plus e.Entity.Id refers to the
            // saved entity.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
                JavaScriptFactory.CreateJavascript(JavaScriptFactory.FindAndSelectNode("currency_" + e.Entity.Id))
                );
        }

        void View_Saving(object sender, EntityCommandEventArgs<EntitiesV2.Currency> e)
        {
            if (Page.IsValid)
            {
                int exchangeRateAsInt;
                // Only whole numbers parse. "95" gives 95, while "1.25" or empty text falls back
                // to 100.
                if (Int32.TryParse(TextSanitizer.SanitizeInput(ExchangeRateTextBox.Text), out exchangeRateAsInt))
                {
                    e.Entity.ExchangeRate = exchangeRateAsInt;
                }
                else
                {
                    e.Entity.ExchangeRate = 100;
                }
            }
        }
    }
}
