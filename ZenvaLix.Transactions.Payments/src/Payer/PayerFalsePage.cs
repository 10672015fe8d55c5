/*
 * Fills the base page builder's head and body hooks with a fixed title and the bare text FALSE;
 * the payment request is never read.
 */
using System.Linq;
using System.Text;
using ZenvaLix.Api;
using ZenvaLix.Infrastructure;
namespace ZenvaLix.Transactions.Payments.Payer
{
    public class PayerFalsePage : AbstractPageBuilder
    {
        protected override void BuildHead(StringBuilder page, PaymentRequest paymentRequest)
        {
            page.Append(@"<title>Payer false page</title>");
        }

        protected override void BuildBody(StringBuilder page, PaymentRequest paymentRequest)
        {
            // No markup is added around the word here.
            page.Append(@"FALSE");
        }
    }
}
