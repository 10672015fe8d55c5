/*
 * Lists the order's payments in a repeater. The repeater is bound once in OnInit from a list
 * snapshot of View.Order.Payments, and small helpers cast repeater data items for the markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Orders
{
    public partial class EditOrderPayments : ViewEnabledControl<Presentation.Views.Orders.IEditOrderView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
          
        }


        protected IList<Payment> Payments
        {
            get
            {
                return View.Order.Payments.ToList();
            }
        }

        public int PaymentsIndex { get; set; }



        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Binding in OnInit rebuilds the rows on every request, postbacks included.
            PaymentRepeater.DataSource = Payments;
            PaymentRepeater.DataBind();
        }


        protected PaymentStatus AsPaymentStatus(object o)
        {
            // Throws a NullReferenceException when the item is not a Payment, because AsPayment
            // then returns null.
            return AsPayment(o).PaymentStatus;
        }

        protected Payment AsPayment(object o)
        {
            return o as Payment;
        }

        protected virtual string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
