/*
 * Drives checkout through TransactionLibraryInternal on a basket built by the Basket helper, and
 * draws numbers from an INumberSeriesService. The helper shares its shop with BasketTests and
 * fixes the store's order number series, so each fact controls which number a checkout gets.
 * Without a payment, checkout throws a PipelineException wrapping a SecurityException. With a
 * payment but no series, the inner exception is an InvalidOperationException instead. In both
 * refused cases the order stays a basket with no number. Series numbers advance by their increment
 * and sit between the prefix and postfix.
 */
using System;
using System.Security;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;
using ZenvaLix.Transactions;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>Checkout (the Checkout pipeline through TransactionLibraryInternal) and the order number series it draws on.</summary>
    [Collection("database")]
    public class CheckoutTests
    {
        /// <summary>
        /// A basket of a new shop with one product at 80 + 25 % VAT and a billing address, and a payment method to pay it with.
        /// The store's roles are made as the back office makes them.
        /// </summary>
        internal static TransactionLibraryInternal Basket(string name, OrderNumberSerie serie, out PaymentMethod invoice)
        {
            // Name doubles as the shop name, country name, payment method name and the start of
            // the billing e-mail, so callers can find each of these again by it.
            var shop = BasketTests.NewShop(name);
            // A null serie leaves the store without a number series, which the refusal fact relies
            // on.
            shop.Store.OrderNumberSerie = serie;
            shop.Store.Save();
            // Roles are brought up to date after the store is saved, so they cover the new store.
            ObjectFactory.Instance.Resolve<IEnsureRolesAreUpToDateService>().EnsureRolesAreUpToDate();
            var country = new Country { Name = name, Culture = "da-DK" };
            country.Save();
            invoice = new PaymentMethod { Name = name, Enabled = true };
            invoice.Save();

            var library = BasketTests.Library(shop);
            library.AddToBasket(1, shop.Product.Sku);
            // The country just saved is the billing country; the e-mail is the name plus a fixed
            // domain, which the order's customer must carry after checkout.
            library.EditBillingInformation("Ann", "Lee", name + "@example.com", "", "", "", "Main St 1", "", "1000", "Copenhagen", "", "", country.CountryId);
            return library;
        }

        [Fact]
        public void Checkout_of_a_paid_basket_makes_a_new_order_with_the_next_number_of_the_store_s_series()
        {
            new Request("/");
            // CurrentNumber 1000 with increment 1 means the next number is 1001, written with the
            // prefix as WEB-1001.
            var serie = new OrderNumberSerie { OrderNumberName = "Checkout", Prefix = "WEB-", Increment = 1, CurrentNumber = 1000 };
            serie.Save();
            var library = Basket("Checkout", serie, out var invoice);

            library.CreatePayment(invoice.PaymentMethodId);
            // Checkout runs only after CreatePayment, so the payment covers the basket.
            Assert.Equal("WEB-1001", library.Checkout().OrderNumber);

            new Request("/");
            var order = PurchaseOrder.SingleOrDefault(x => x.OrderNumber == "WEB-1001");
            Assert.Equal((int)OrderStatusCode.NewOrder, order.OrderStatus.OrderStatusId);
            Assert.Equal("Checkout@example.com", order.Customer.EmailAddress);
            // One product at 80 plus 25 % VAT gives the total of 100.
            Assert.Equal(100m, order.OrderTotal);
        }

        [Fact]
        public void Checkout_refuses_a_basket_its_payments_do_not_cover_and_a_store_without_a_number_series()
        {
            var library = Basket("Unnumbered", null, out var invoice);

            // The first Checkout comes before any payment, so the security check in the pipeline
            // refuses it.
            Assert.IsType<SecurityException>(Assert.Throws<PipelineException>(() => library.Checkout()).InnerException);
            library.CreatePayment(invoice.PaymentMethodId);
            // Once paid, the same basket gets as far as numbering and fails there, because its
            // store has no series.
            Assert.IsType<InvalidOperationException>(Assert.Throws<PipelineException>(() => library.Checkout()).InnerException);

            new Request("/");
            var basket = PurchaseOrder.SingleOrDefault(x => x.ProductCatalogGroup.Name == "Unnumbered");
            Assert.Equal((int)OrderStatusCode.Basket, basket.OrderStatus.OrderStatusId);
            // Neither failed checkout leaves a status change or a number behind on the basket.
            Assert.Null(basket.OrderNumber);
        }

        [Fact]
        public void A_number_series_counts_on_by_its_increment_between_its_prefix_and_postfix_and_an_unknown_series_gives_no_number()
        {
            new Request("/");
            // CurrentNumber 0 with increment 10 gives A10-Z, then A20-Z, each call saving the
            // advanced counter.
            new OrderNumberSerie { OrderNumberName = "Steps", Prefix = "A", Postfix = "-Z", Increment = 10, CurrentNumber = 0 }.Save();
            var numbers = ObjectFactory.Instance.Resolve<INumberSeriesService>();

            Assert.Equal("A10-Z", numbers.GetNumber("Steps"));
            Assert.Equal("A20-Z", numbers.GetNumber("Steps"));
            // For an unknown series name, the service throws a NullReferenceException rather than
            // returning a value.
            Assert.Throws<NullReferenceException>(() => numbers.GetNumber("No such series"));
        }
    }
}
