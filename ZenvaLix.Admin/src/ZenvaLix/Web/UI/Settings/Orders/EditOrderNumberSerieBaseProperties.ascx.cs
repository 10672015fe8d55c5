/*
 * Copies prefix, postfix and increment from its text boxes onto the order number series while the
 * edit page saves. The Saving handler is attached on every load so it is present for the save
 * postback, and data binding runs on the first load only.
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
    public class EditOrderNumberSerieBaseProperties : ViewEnabledControl<IEditOrderNumberSerieView>
    {
        protected TextBox PrefixTextBox;
        protected TextBox PostfixTextBox;
        protected TextBox IncrementTextBox;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        void View_Saving(object sender, EntityCommandEventArgs<EntitiesV2.OrderNumberSerie> e)
        {
            if (Page.IsValid)
            {
                // Prefix and postfix are sanitized before they are stored, while the increment
                // text is parsed exactly as typed.
                e.Entity.Prefix = TextSanitizer.SanitizeInput(PrefixTextBox.Text);
                e.Entity.Postfix = TextSanitizer.SanitizeInput(PostfixTextBox.Text);
                int outIncrement;
                // "5" sets an increment of 5. "2.5", "abc" or an empty box fall back to an
                // increment of 1.
                if (Int32.TryParse(IncrementTextBox.Text, out outIncrement))
                {
                    e.Entity.Increment = outIncrement;
                }
                else 
                {
                    e.Entity.Increment = 1;
                }
            }
        }
        protected virtual string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
}
}
