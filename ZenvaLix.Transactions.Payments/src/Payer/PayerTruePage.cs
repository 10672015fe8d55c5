/*
 * Mirrors the false page: a fixed title and the bare text TRUE go into the base builder's head and
 * body hooks, and the payment request is unused.
 */
using System.Linq;
using System.Text;
using System.Web;
using ZenvaLix.Api;

namespace ZenvaLix.Transactions.Payments.Payer
{
    public class PayerTruePage : AbstractPageBuilder
    {
        protected override void BuildHead(StringBuilder page, PaymentRequest paymentRequest)
        {
            page.Append(@"<title>Payer true page</title>");
        }

        protected override void BuildBody(System.Text.StringBuilder page, PaymentRequest paymentRequest)
        {
            // This hook appends only the four letters TRUE, with no markup around them.
            page.Append(@"TRUE");
        }
       
    }
}
