using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions.Payments;
using ZenvaLix.Transactions.Payments.Payer;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// ZenvaLix.Transactions.Payments holds no provider service that builds a request from a payment; of Payer it holds
    /// the checksum of its messages and the pages that answer its callbacks.
    /// </summary>
    public class PaymentTests
    {
        [Fact]
        public void Payer_s_checksum_is_the_MD5_of_the_message_between_the_two_keys()
        {
            // MD5("abc")
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", new PayerMd5Computer().GetMd5Key("b", "a", "c"));
        }

        [Fact]
        public void Payer_s_callback_is_answered_TRUE_by_the_true_page_and_FALSE_by_the_false_page()
        {
            var request = new PaymentRequest(new PurchaseOrder(), new PaymentMethod(), null);

            Assert.EndsWith("<title>Payer true page</title></head><body>TRUE</body></html>", new PayerTruePage().Build(request));
            Assert.EndsWith("<title>Payer false page</title></head><body>FALSE</body></html>", new PayerFalsePage().Build(request));
        }
    }
}
