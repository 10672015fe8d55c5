/*
 * Creates sample purchase orders on a button click. The click handler loads reference data into
 * fields shared by all helpers, so it must run before any of them. Then, for the number typed in
 * txtCount, it builds an order with a random customer, date, status and lines and saves it. About
 * a quarter of the orders become baskets, which have no order number or completed date. Random is
 * seeded with 1, so each request replays the same sequence of draws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.Reporting
{
    public partial class DataPopulate : System.Web.UI.Page
    {
        private IEnumerable<Product> _products;
        private IEnumerable<Customer> _customers;
        private PriceGroup _priceGroup;
        private ShippingMethod _shippingMethod;
        private OrderNumberSerie _orderSeries;
        private ProductCatalogGroup _productCatalogGroup;
        private IEnumerable<OrderStatus> _orderStatuses;
        /// <summary>
        /// A fixed seed makes the choices repeat from request to request as long as the data is
        /// unchanged.
        /// </summary>
        private readonly Random _random = new Random(1);

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtCount;
        protected global::System.Web.UI.WebControls.Button btnPopulate;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        protected void btnPopulate_Click(object sender, EventArgs e)
        {
            // ToList turns customers into an in-memory list, so later Count and Skip calls work on
            // that list.
            _customers = Customer.All().ToList();
            _priceGroup = PriceGroup.All().ToList().LastOrDefault();
            // Several things must exist before orders can be built: First throws when there is no
            // shipping method, and a null price group, series or catalog group fails when it is
            // first used.
            _shippingMethod = ShippingMethod.All().First();
            _orderSeries = OrderNumberSerie.All().ToList().LastOrDefault();
            _productCatalogGroup = ProductCatalogGroup.All().ToList().LastOrDefault();

            // This query is deferred and is re-run on every Count and Skip in getRandomProduct.
            _products = _productCatalogGroup.ProductCatalogs.ToList()
                .SelectMany(g => g.Categories)
                .SelectMany(c => c.Products);

            // Basket status is left out, so completed orders get only statuses other than basket.
            _orderStatuses = OrderStatus.Find(s => s.OrderStatusId != (int)PurchaseOrder.StatusCode.Basket).ToList();

            // Text that is not numeric, including an empty box, throws FormatException; zero or a
            // negative number creates no orders.
            var count = Convert.ToInt32(txtCount.Text);
            for (var i = 0; i < count; i++)
            {
                // The offset runs from -10 to 9, so the order date falls between ten days ago and
                // nine days ahead. The same offset decides below whether the order is a basket.
                var daysToSubtract = _random.Next(-10, 10);
                var orderDate = DateTime.Now.AddDays(daysToSubtract);
                var po = createNewOrder(i, orderDate, daysToSubtract);
                // Each order gets 1 to 9 lines.
                addOrderLines(po, _random.Next(1, 10));

                // The order is saved only after its lines and totals are set.
                po.Save();
            }
        }

        /// <summary>
        /// For each line the product's first price in _priceGroup is added once to subTotal. The
        /// quantity is drawn from 1 to random-1, and is 1 when random is 1, because Next(1,1)
        /// returns 1.
        /// </summary>
        private void addOrderLines(PurchaseOrder po, int random)
        {
            decimal subTotal = 0;
            for (var x = 0; x < random; x++)
            {
                var product = getRandomProduct();
                po.AddProduct(_priceGroup, product, _random.Next(1, random));
                // Casting to decimal? makes a missing price come back as null rather than 0, so
                // reading .Value requires every chosen product to have a price in _priceGroup.
                var productPrice = product.ProductPrices.Where(p => p.Price.PriceGroup == _priceGroup).Select(p => (decimal?)p.Price.Amount).FirstOrDefault();
                subTotal += productPrice.Value;
            }

            po.SubTotal = subTotal;
            // Example: a subTotal of 100 with a VATRate of 0.2 gives a VAT of 20 and an OrderTotal
            // of 120.
            po.VAT = subTotal*_priceGroup.VATRate;
            po.OrderTotal = subTotal + (subTotal*_priceGroup.VATRate);
        }

        private Product getRandomProduct()
        {
            // With n products, Next(0, n-1) returns an index from 0 to n-2, so for n=5 it picks
            // positions 0 to 3. With no products, Next(0,-1) throws ArgumentOutOfRangeException.
            var countProducts = _products.Count()-1;
            var toSkip = _random.Next(0, countProducts);
            var product = _products.Skip(toSkip).First();
            // A null entry leads to another draw.
            return product ?? getRandomProduct();
        }

        private PurchaseOrder createNewOrder(int position, DateTime orderDate, int random)
        {
            // C# remainders keep the sign, so the offsets -8, -4, 0, 4 and 8 all give 0: that is 5
            // of 20 values marked as baskets. Basket orders get a new Guid as BasketId, and other
            // orders get Guid.Empty.
            var isBasket = random%4 == 0;
            var basketId = isBasket ? Guid.NewGuid() : Guid.Empty;
            var customer = getRandomCustomer();
            var address = customer.GetAddress("Billing");

            // A customer with no "Billing" address gets a placeholder address, whose country is
            // null when no country is named "United Kingdom".
            if (address == null)
            {
                address = new Address {Line1 = "Test", Country = Country.FirstOrDefault(c => c.Name == "United Kingdom")};
            }

            var orderStatusId = getRandomOrderStatus(isBasket);
            // The random status id is looked up again to get the entity, which is null if no
            // status has that id.
            var orderStatus = OrderStatus.FirstOrDefault(s => s.OrderStatusId == orderStatusId);

            var purchaseOrder = new PurchaseOrder
                                    {
                                        BasketId = basketId,
                                        Customer = customer,
                                        OrderStatus = orderStatus,
                                        BillingCurrency = _productCatalogGroup.Currency,
                                        CreatedDate = orderDate.AddMinutes(-10),
                                        ProductCatalogGroup = _productCatalogGroup
                                    };

            // Two separate OrderAddress records are made from the same address, one for billing
            // and one for the shipment, and each is saved at once.
            var billingAddress = createOrderAddressFromAddress(purchaseOrder, address);
            var shippingAddress = createOrderAddressFromAddress(purchaseOrder, address);
            purchaseOrder.BillingAddress = billingAddress;
            purchaseOrder.CreateShipment(_shippingMethod, shippingAddress);

            if (!isBasket)
            {
                purchaseOrder.CompletedDate = orderDate;
                // Example: with CurrentNumber 1000 and Increment 1, the order number is TEST-1000
                // and the series moves to 1001. The series is saved after each order so the next
                // number carries on from there.
                purchaseOrder.OrderNumber = "TEST-" + _orderSeries.CurrentNumber;
                _orderSeries.CurrentNumber += _orderSeries.Increment;
                _orderSeries.Save();
            }

            return purchaseOrder;
        }

        /// <summary>
        /// Baskets always get status id 1. Other orders draw from _orderStatuses with the same 0 to
        /// n-2 skip as the product pick, draw again when nothing is found, and need at least one
        /// status for Next to accept its range.
        /// </summary>
        private int getRandomOrderStatus(bool isBasket)
        {
            if (isBasket)
            {
                return 1;
            }
            var count = _orderStatuses.Count() - 1;
            var toSkip = _random.Next(0, count);
            var orderStatus = _orderStatuses.Skip(toSkip).FirstOrDefault();
            if (orderStatus != null)
                return orderStatus.OrderStatusId;

            return getRandomOrderStatus(isBasket);
        }

        /// <summary>
        /// Copies each address field onto a new OrderAddress linked to the order and saves it
        /// before the order itself is saved.
        /// </summary>
        private OrderAddress createOrderAddressFromAddress(PurchaseOrder order, Address address)
        {
            var orderAddress = new OrderAddress
                                   {
                                       AddressName = address.AddressName,
                                       Attention = address.Attention,
                                       City = address.City,
                                       CompanyName = address.CompanyName,
                                       Country = address.Country,
                                       EmailAddress = address.EmailAddress,
                                       FirstName = address.FirstName,
                                       LastName = address.LastName,
                                       Line1 = address.Line1,
                                       Line2 = address.Line2,
                                       MobilePhoneNumber = address.MobilePhoneNumber,
                                       PhoneNumber = address.PhoneNumber,
                                       PostalCode = address.PostalCode,
                                       PurchaseOrder = order,
                                       State = address.State
                                   };
            orderAddress.Save();
            return orderAddress;
        }

        /// <summary>
        /// Uses the same 0 to n-2 skip as the product pick and draws again on null. At least one
        /// customer must exist, otherwise Next(0,-1) throws.
        /// </summary>
        private Customer getRandomCustomer()
        {
            var count = _customers.Count()-1;
            var toSkip = _random.Next(0, count);
            var customer = _customers.Skip(toSkip).FirstOrDefault();

            return customer ?? getRandomCustomer();
        }
    }

}
