/*
 * Supplies the base-property inputs for an order number series. It hooks the hosting view's Saving
 * event and, when the page validates, copies name, prefix, postfix and increment from its text
 * boxes into the entity being saved. A server validator keeps the name unique among other series.
 */
using System;
using System.Linq.Expressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views.Catalog;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Settings.Orders
{
    public class EditOrderNumberSerieBaseProperties : ViewEnabledControl<IEditOrderNumberSerieView>
    {
        protected TextBox NameTextBox;
        protected TextBox PrefixTextBox;
        protected TextBox PostfixTextBox;
        protected TextBox IncrementTextBox;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<OrderNumberSerie> e)
        {
            if (Page.IsValid)
            {
                e.Entity.OrderNumberName = NameTextBox.Text;
                e.Entity.Prefix = PrefixTextBox.Text;
                e.Entity.Postfix = PostfixTextBox.Text;

                int increment;
                // Non-numeric or empty input falls back to an increment of 1, e.g. "5" gives 5
                // while "abc" gives 1.
                if (int.TryParse(IncrementTextBox.Text, out increment))
                    e.Entity.Increment = increment;
                else
                    e.Entity.Increment = 1;
            }
        }

        protected void NameTextBox_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Valid only if no other series, excluding the one whose id is in the query string,
            // has exactly this name; Equals compares case-sensitively, so "A" and "a" count as
            // different.
            args.IsValid = !OrderNumberSerie.Exists(s => s.OrderNumberName.Equals(NameTextBox.Text) && s.OrderNumberId != QueryString.Common.Id);
        }
    }
}
