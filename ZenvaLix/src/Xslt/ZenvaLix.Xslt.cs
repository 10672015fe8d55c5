using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.XPath;
using ZenvaLix.Entities;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Runtime;
using ZenvaLix.Transactions;
using ZenvaLix.Xslt.Extensions;

namespace ZenvaLix.Xslt {
    /// <summary>
    /// This class is used in XSLT macros for updating, reading baskets and creating payments, shipments, such as when the zenvaLix Package is installed.
    /// Return values are then renderered to XML contained in &lt;ZenvaLix:TransactionLibrary&gt; nodes.
    /// 
    /// Below is an example of an XSLT macro that when run, adds a product to the basket and renders it.
    /// <code>
    /// &lt;xsl:value-of select="ZenvaLix:AddToBasket('Catalog1', 1, 'aaa')"/&gt;
    /// &lt;xsl:variable name="basket" select="ZenvaLix:GetBasket()"/&gt;
    /// &lt;xsl:value-of select="$basket"/&gt;
    /// </code>
    /// 
    /// Alternatively the library can be used from codebehind in razor views, partial views aso.
    /// 
    /// <code>
    /// &lt;% TransactionLibrary.AddToBasket("Catalog1", 1, "aaa"); %&gt;
    /// &lt;% TransactionLibrary.GetBasket().SelectSingleNode("/ZenvaLix:basket", LibraryUtility.NamespaceManager); %&gt;
    /// </code>
    /// </summary>
    public partial class TransactionLibrary : XsltLibrary {

        /// <summary>
        /// Method used to determine if the current client has a basket.
        /// </summary>
        /// <returns></returns>
        public static bool HasBasket() {
            return ClientContext.GetBasket(false) != null;
        }

        /// <summary>
        /// Will return an XML representation of the users basket. If the user doesn't have a basket, an error message is returned.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetBasket() {
            var basket = ClientContext.GetBasket(false);
            if (basket == null) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }
            return Rendering.PurchaseOrderRenderer.Create().RenderDocument(basket.PurchaseOrder).GetXPathNodeIterator();
        }

        /// <summary>
        /// AddToBasket method used to add a product or product variant to the current users basket.
        /// </summary>
        /// <param name="catalogName">Name of the catalog to add product to.</param>
        /// <param name="quantity">Number of products.</param>
        /// <param name="sku">If sku refers to a variant, this parameter must be set to the SKU of the <b>parent</b> product.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddToBasket(string catalogName, int quantity, string sku) {
            return AddToBasket(catalogName, quantity, sku, null);
        }

        /// <summary>
        /// AddToBasket method used to add a product or product variant to the current users basket.
        /// </summary>
        /// <param name="catalogName">Name of the catalog to add product to.</param>
        /// <param name="quantity">Number of products.</param>
        /// <param name="sku">If sku refers to a variant, this parameter must be set to the SKU of the <b>parent</b> product.</param>
        /// <param name="variantSku">The SKU of the variant. May be null if product doesn't have variants.</param>
        /// <returns></returns>
        public static XPathNodeIterator AddToBasket(string catalogName, int quantity, string sku, string variantSku) {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            var catalog = ClientContext.CurrentGroup.ProductCatalogs.SingleOrDefault(p => p.Name.Equals(catalogName));
            if (catalog == null) {
                return CreateErrorMessageXml(Resources.ErrorMessages.CatalogDoesNotExist, catalogName);
            }

            Product product;
            if (string.IsNullOrEmpty(variantSku)) {
                product = Product.SingleOrDefault(x => x.Sku.Equals(sku) && x.VariantSku == null);
                if (product == null) {
                    return CreateErrorMessageXml(Resources.ErrorMessages.ProductDoesNotExist, sku);
                }

                if (product.Variants.Count != 0) {
                    return CreateErrorMessageXml(Resources.ErrorMessages.CannotAddProductFamilyToBasket, sku);
                }
            } else {
                product = Product.SingleOrDefault(x => x.Sku.Equals(sku) && x.VariantSku.Equals(variantSku));
                if (product == null) {
                    return CreateErrorMessageXml(Resources.ErrorMessages.VariantDoesNotExist, sku, variantSku);
                }
            }

            var pricingService = ObjectFactory.Instance.Resolve<ZenvaLix.Catalog.IPricingService>();
            var productCatalog = ZenvaLix.EntitiesV2.ProductCatalog.SingleOrDefault(x => x.ProductCatalogId == catalog.ProductCatalogId);
            var productV2 = ZenvaLix.EntitiesV2.Product.SingleOrDefault(x => x.ProductId == product.ProductId);
            var priceGroupPrice = pricingService.GetProductPrice(productV2, productCatalog);
            if (priceGroupPrice == null || priceGroupPrice.Price == null) {
                return CreateErrorMessageXml(Resources.ErrorMessages.ProductHasNoPriceInPriceGroup, sku, catalog.PriceGroups.First().Name);
            }

            var basket = ClientContext.GetBasket();
            basket.PurchaseOrder.AddProduct(catalog, product, quantity, priceGroupPrice.Price.Value);
            return CreateMessageXml(Resources.Messages.ProductAddedToBasket);
        }

        /// <summary>
        /// Method for updating the quantity of a line item in a users basket. 
        /// If <paramref name="newQuantity"/> is 0, the line item will be deleted.
        /// In which case it is exactly the same thing as calling DeleteLineItem function with the same line item index.
        /// </summary>
        /// <param name="lineItemIndex">Index of the line item; used to extract line item from basket.</param>
        /// <param name="newQuantity">New quantity of line item.</param>
        /// <returns></returns>
        public static XPathNodeIterator UpdateLineItem(int lineItemIndex, int newQuantity) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var basket = ClientContext.GetBasket();
            var lineItem = basket.PurchaseOrder.OrderLines.ToList().ElementAtOrDefault(lineItemIndex);
            if (lineItem == null) {
                return CreateErrorMessageXml(Resources.ErrorMessages.LineItemDoesNotExist, lineItemIndex.ToString());
            }

            if (newQuantity == 0) {
                DeleteLineItem(lineItemIndex);
            } else {
                lineItem.Quantity = newQuantity;
            }

            lineItem.Save();

            return CreateMessageXml(Resources.Messages.LineItemUpdated);
        }

        /// <summary>
        /// Edit information of the <b>current customer</b>. Meaning the customer attached to the users PurchaseOrder or the user's profile if user is logged on.
        /// </summary>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="emailAddress"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="mobilePhoneNumber"></param>
        /// <returns></returns>
        public static XPathNodeIterator EditCustomer(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber) {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            Customer customer;
            if (ClientContext.IsLoggedOn) {
                if (Customer.Exists(x => x.UmbracoMemberId == ClientContext.CurrentMemberId)) {
                    customer = Customer.ForUmbracoMember(ClientContext.CurrentMemberId);
                } else {
                     customer = new Customer();
                }
            } else {
                if (!HasBasket()) {
                    return CreateErrorMessageXml(Resources.ErrorMessages.CannotEditCustomer);
                }

                customer = ClientContext.GetBasket(false).PurchaseOrder.Customer;
                if (customer == null)
                    customer = new Customer();
            }

            UpdateCustomer(customer, firstName, lastName, emailAddress, phoneNumber, mobilePhoneNumber);
            customer.Save();

            if (HasBasket()) {
                var basket = ClientContext.GetBasket(false).PurchaseOrder;
                basket.CustomerId = customer.CustomerId;
                basket.Save();
            }

            return CreateMessageXml(Resources.Messages.CustomerUpdated);
        }

        /// <summary>
        /// Edit the OrderAddress of the <b>current users basket</b>.
        /// </summary>
        /// <param name="addressName"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="emailAddress"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="mobilePhoneNumber"></param>
        /// <param name="company"></param>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="postalCode"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="attention"></param>
        /// <param name="countryId"></param>
        /// <returns></returns>
        public static XPathNodeIterator EditOrderAddress(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company,
          string line1, string line2, string postalCode, string city, string state, string attention, int countryId) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var purchaseOrder = ClientContext.GetBasket(false).PurchaseOrder;
            var orderAddress = purchaseOrder.GetAddress(addressName) ?? new OrderAddress { AddressName = addressName, OrderId = purchaseOrder.OrderId };
            orderAddress.FirstName = firstName;
            orderAddress.LastName = lastName;
            orderAddress.CompanyName = company;
            orderAddress.Line1 = line1;
            orderAddress.Line2 = line2;
            orderAddress.PostalCode = postalCode;
            orderAddress.City = city;
            orderAddress.State = state;
            orderAddress.Attention = attention;
            orderAddress.EmailAddress = emailAddress;
            orderAddress.PhoneNumber = phoneNumber;
            orderAddress.MobilePhoneNumber = mobilePhoneNumber;
            orderAddress.CountryId = countryId;
            orderAddress.Save();

            return CreateMessageXml(Resources.Messages.AddressUpdated);
        }

        /// <summary>
        /// Edit the shipping address needed for the current users basket to checkout.
        /// </summary>
        /// <param name="addressName"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="emailAddress"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="mobilePhoneNumber"></param>
        /// <param name="company"></param>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="postalCode"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="attention"></param>
        /// <param name="countryId"></param>
        /// <returns></returns>
        public static XPathNodeIterator EditShipmentInformation(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company,
            string line1, string line2, string postalCode, string city, string state, string attention, int countryId) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var purchaseOrder = ClientContext.GetBasket(false).PurchaseOrder;
            var orderAddress = purchaseOrder.GetShippingAddress(addressName) ?? new OrderAddress { AddressName = addressName };
            orderAddress.FirstName = firstName;
            orderAddress.LastName = lastName;
            orderAddress.CompanyName = company;
            orderAddress.Line1 = line1;
            orderAddress.Line2 = line2;
            orderAddress.PostalCode = postalCode;
            orderAddress.City = city;
            orderAddress.State = state;
            orderAddress.Attention = attention;
            orderAddress.CountryId = countryId;
            orderAddress.OrderId = purchaseOrder.OrderId;
            orderAddress.EmailAddress = emailAddress;
            orderAddress.PhoneNumber = phoneNumber;
            orderAddress.MobilePhoneNumber = mobilePhoneNumber;
            orderAddress.Save();

            if (orderAddress.IsNew()) {
                var country = orderAddress.Countries.First();

                var shippingMethod = ClientContext.CurrentGroup.GetAvailableShippingMethods(country).FirstOrDefault();

                if (shippingMethod == null) {
                    throw new ConfigurationErrorsException("No shipping method configured for current store and selected country " + country.Name + ". Please add at least one in Settings / Orders / Shipping Methods and enable it to ship to the country.");
                }

                var shipment = purchaseOrder.CreateShipment(shippingMethod, orderAddress);
                shipment.Save();
            }

            return CreateMessageXml(Resources.Messages.ShipmentInformationUpdated);
        }

        /// <summary>
        /// Edit the billing address needed for the current users basket to checkout.
        /// </summary>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="emailAddress"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="mobilePhoneNumber"></param>
        /// <param name="company"></param>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="postalCode"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="attention"></param>
        /// <param name="countryId"></param>
        /// <returns></returns>
        public static XPathNodeIterator EditBillingInformation(string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company,
          string line1, string line2, string postalCode, string city, string state, string attention, int countryId) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var purchaseOrder = ClientContext.GetBasket(false).PurchaseOrder;
            var orderAddress = new OrderAddress {
                FirstName = firstName,
                LastName = lastName,
                EmailAddress = emailAddress,
                PhoneNumber = phoneNumber,
                MobilePhoneNumber = mobilePhoneNumber,
                CompanyName = company,
                Line1 = line1,
                Line2 = line2,
                PostalCode = postalCode,
                City = city,
                State = state,
                Attention = attention,
                CountryId = countryId,
                AddressName = "Billing",
                OrderId = purchaseOrder.OrderId
            };

            orderAddress.Save();

            purchaseOrder.BillingAddressId = orderAddress.OrderAddressId;
            purchaseOrder.Save();

            return CreateMessageXml(Resources.Messages.BillingInformationUpdated);
        }

        /// <summary>
        /// Method used for updating an address attached to a customer. If the customer doesn't already have the specified address, a new one will be created.
        /// </summary>
        /// <param name="addressName"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="emailAddress"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="mobilePhoneNumber"></param>
        /// <param name="company"></param>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <param name="postalCode"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="attention"></param>
        /// <param name="countryId"></param>
        /// <returns></returns>
        public static XPathNodeIterator EditCustomerAddress(string addressName, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber, string company,
            string line1, string line2, string postalCode, string city, string state, string attention, int countryId) {
            var customer = GetCurrentCustomerEntity();
            if (customer == null) {
                return CreateErrorMessageXml(Resources.ErrorMessages.CannotEditAddress);
            }

            var address = customer.GetAddress(addressName) ?? new Address { CustomerId = customer.CustomerId, AddressName = addressName };
            address.FirstName = firstName;
            address.LastName = lastName;
            address.EmailAddress = emailAddress;
            address.PhoneNumber = phoneNumber;
            address.MobilePhoneNumber = mobilePhoneNumber;
            address.CompanyName = company;
            address.Line1 = line1;
            address.Line2 = line2;
            address.PostalCode = postalCode;
            address.City = city;
            address.State = state;
            address.Attention = attention;
            address.CountryId = countryId;
            address.Save();

            return CreateMessageXml(Resources.Messages.AddressUpdated);
        }

        private static Customer GetCurrentCustomerEntity() {
            Customer customer = null;
            if (HasBasket()) {
                customer = ClientContext.GetBasket(false).PurchaseOrder.Customer;
            } else if (ClientContext.IsLoggedOn) {
                customer = Customer.ForUmbracoMember(ClientContext.CurrentMemberId);
            }
            return customer;
        }

        /// <summary>
        /// Returns information about the current customer.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetCurrentCustomer() {
            if (!ClientContext.IsLoggedOn) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoMemberLoggedOn);
            }

            var customer = Customer.ForUmbracoMember(ClientContext.CurrentMemberId);
            var rend = new Rendering.CustomerRenderer(new Rendering.AddressRenderer());
            var doc = rend.RenderDocument(Enumerable.Empty<Customer>(), "customer");
            if (customer != null) {
                doc = rend.RenderDocument(customer);
            }
            return doc.GetXPathNodeIterator();
        }

        private static void UpdateCustomer(Customer customer, string firstName, string lastName, string emailAddress, string phoneNumber, string mobilePhoneNumber) {
            customer.FirstName = firstName;
            customer.LastName = lastName;
            customer.EmailAddress = emailAddress;
            customer.PhoneNumber = phoneNumber;
            customer.MobilePhoneNumber = mobilePhoneNumber;
        }

        /// <summary>
        /// Returns a list of all available countries.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetCountries() {
            var countriesQuery = from c in Country.All()
                                 where !c.Deleted
                                 select c;

            var renderer = new Rendering.CountryRenderer();
            return renderer.RenderDocument(countriesQuery, "countries").GetXPathNodeIterator();
        }

        /// <summary>
        /// Returns shippingmethods.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetShippingMethods() {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            var currentShippingMethods = ClientContext.CurrentGroup.GetAvailableShippingMethods();
            var renderer = new Rendering.ShippingMethodRenderer();
            return renderer.RenderDocument(currentShippingMethods, "shippingMethods").GetXPathNodeIterator();
        }

        /// <summary>
        /// Get all shippingmethods available to the current store and shipping address. If no shipping methods 
        /// apply to the shipping address, this methods returns all shipping methods
        /// available to the current store, like the overloaded method <see cref="GetShippingMethods()"/>.
        /// </summary>
        /// <param name="shippingAddressName"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetShippingMethods(string shippingAddressName) {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var basket = ClientContext.GetBasket(false).PurchaseOrder;
            var renderer = new Rendering.ShippingMethodRenderer();

            var shippingAddress = basket.GetShippingAddress(shippingAddressName);
            IList<ShippingMethod> availableShippingMethods = new List<ShippingMethod>();
            if (shippingAddress != null) {
                var country = shippingAddress.Countries.FirstOrDefault();
                availableShippingMethods = ClientContext.CurrentGroup.GetAvailableShippingMethods(country);
            }

            if (availableShippingMethods.Count == 0) {
                availableShippingMethods = ClientContext.CurrentGroup.GetAvailableShippingMethods();
            }

            var doc = renderer.RenderDocument(availableShippingMethods, "shippingMethods");
            return doc.GetXPathNodeIterator();
        }

        /// <summary>
        /// Create new shipment to current customers purchaseorder/basket with the specified shipping method and shipping address.
        /// </summary>
        /// <param name="shippingMethodId"></param>
        /// <param name="addressName"></param>
        /// <returns></returns>
        public static XPathNodeIterator CreateShipment(int shippingMethodId, string addressName) {
            return CreateShipment(shippingMethodId, addressName, false);
        }

        /// <summary>
        /// Create new shipment to current customers purchaseorder/basket with the specified shipping method and shipping address.
        /// </summary>
        /// <param name="shippingMethodId"></param>
        /// <param name="addressName"></param>
        /// <param name="overwriteExisting"></param>
        /// <returns></returns>
        public static XPathNodeIterator CreateShipment(int shippingMethodId, string addressName, bool overwriteExisting) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var purchaseOrder = ClientContext.GetBasket(false).PurchaseOrder;
            var shippingMethod = ShippingMethod.SingleOrDefault(x => x.ShippingMethodId == shippingMethodId);
            var shippingAddress = purchaseOrder.GetAddress(addressName);

            var shipment = purchaseOrder.CreateShipment(shippingMethod, shippingAddress, overwriteExisting);
            shipment.Save();

            return CreateMessageXml(Resources.Messages.ShipmentUpdated);
        }

        /// <summary>
        /// Delete shipment with ID <paramref name="shipmentId"/>
        /// </summary>
        /// <param name="shipmentId"></param>
        public static void DeleteShipment(int shipmentId) {
            var shipment = Shipment.SingleOrDefault(x => x.ShipmentId == shipmentId);
            if (shipment != null) {
                shipment.Delete();
            }
        }

        /// <summary>
        /// Returns a list of payment methods available per the current store.
        /// </summary>
        /// <returns>XML representation of payment methods.</returns>
        public static XPathNodeIterator GetPaymentMethods() {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            var paymentMethods = ClientContext.CurrentGroup.GetAvailablePaymentMethods();
            var renderer = new Rendering.PaymentMethodRenderer();
            return renderer.RenderDocument(paymentMethods, "paymentMethods").GetXPathNodeIterator();
        }

        /// <summary>
        /// Get all payment methods available to the current store and the country of the shipping address.
        /// </summary>
        /// <param name="shippingAddressName">Name of the shipping address on the current customers basket.</param>
        /// <returns>XML representation of available payment methods. If no basket is available an error message is returned.</returns>
        public static XPathNodeIterator GetPaymentMethods(string shippingAddressName) {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var basket = ClientContext.GetBasket(false).PurchaseOrder;
            var renderer = new Rendering.PaymentMethodRenderer();

            var country = basket.GetShippingAddress(shippingAddressName).Countries.First();
            var availablePaymentMethods = ClientContext.CurrentGroup.GetAvailablePaymentMethods(country);

            var doc = renderer.RenderDocument(availablePaymentMethods, "paymentMethods");
            return doc.GetXPathNodeIterator();
        }

        /// <summary>
        /// Create payment to current users basket using the specified payment method, request the payment and overwrite existing payments.
        /// </summary>
        /// <param name="paymentMethodId"></param>
        /// <returns></returns>
        public static XPathNodeIterator CreatePayment(int paymentMethodId) {
            return CreatePayment(paymentMethodId, -1);
        }

        /// <summary>
        /// Create payment to current customers purchaseorder/basket using the specified payment method, amount, and request payment and overwrite existing payments.
        /// Pass a value of -1 as amount to automatically use the total price of the sheet.
        /// </summary>
        /// <param name="paymentMethodId"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static XPathNodeIterator CreatePayment(int paymentMethodId, decimal amount) {
            return CreatePayment(paymentMethodId, amount, true, true);
        }

        /// <summary>
        /// Create payment to current customers purchaseorder/basket using the specified method, amount, request payment and overwrite existing payments.
        /// Defering the payment request might be needed if you need to acquire extra payment information from the user.
        /// </summary>
        /// <param name="paymentMethodId"></param>
        /// <param name="amount"></param>
        /// <param name="requestPayment"></param>
        /// <param name="overwriteExisting"></param>
        /// <returns></returns>
        public static XPathNodeIterator CreatePayment(int paymentMethodId, decimal amount, bool requestPayment, bool overwriteExisting) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }
            var basket = ClientContext.GetBasket(false).PurchaseOrder;

            if (overwriteExisting) {
                Payment.Delete(x => x.OrderId == basket.OrderId);
            }

            var paymentMethod = PaymentMethod.SingleOrDefault(x => x.PaymentMethodId == paymentMethodId);

            if (amount == -1 && basket.OrderTotal != null) {
                amount = basket.OrderTotal.Value;
            }
            var paymentMethodService = paymentMethod.GetPaymentMethodService() ?? new Transactions.Payments.DefaultPaymentMethodService();
            Transactions.Payments.PaymentRequest paymentRequest = new Transactions.Payments.PaymentRequest(
                purchaseOrder : basket, 
                paymentMethod : paymentMethod, 
                amount : new Money(amount, new System.Globalization.CultureInfo(ZenvaLix.Infrastructure.Globalization.Globalization.CultureCode), basket.BillingCurrency)
                );

            if (requestPayment) {
                var payment = paymentMethodService.RequestPayment(paymentRequest);
                payment.Save();
            } else {
                var puml = paymentMethodService as Transactions.Payments.IPaymentFactory;
                if (puml == null) {
                    throw new InvalidOperationException(string.Format("Cannot defer payment request. Please implement interface {0} for payment method service {1}.", typeof(Transactions.Payments.IPaymentFactory).Name, paymentMethodService.GetType().Name));
                }

                var payment = puml.CreatePayment(paymentRequest);
                payment.Save();
            }

            return CreateMessageXml(Resources.Messages.PaymentUpdated);
        }

        /// <summary>
        /// This method requests payment for all payments on the current customers basket/purchase order, see <see cref="RequestPayment(int)"/>.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator RequestPayments() {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var purchaseOrder = ClientContext.GetBasket(false).PurchaseOrder;
            foreach (var payment in purchaseOrder.Payments) {
                RequestPayment(payment.PaymentId);
            }

            return CreateMessageXml(Resources.Messages.PaymentUpdated);
        }

        /// <summary>
        /// This method requests payment for a specified payment id using the payment method service of the payment's payment method.
        /// </summary>
        /// <param name="paymentId"></param>
        /// <returns></returns>
        public static XPathNodeIterator RequestPayment(int paymentId) {
            var payment = Payment.Find(x => x.PaymentId == paymentId).SingleOrDefault();
            if (payment == null) {
                throw new InvalidOperationException(string.Format("Could not find a payment with PaymentId {0}", paymentId));
            }

            var purchaseOrder = payment.PurchaseOrders.Single();
            if (payment == null) {
                throw new InvalidOperationException(string.Format("Basket does not contain a payment with the PaymentId of {0}. Make sure you create one with CreatePayment().", paymentId));
            }

            var paymentMethod = payment.PaymentMethods.Single();
            if (paymentMethod == null) {
                throw new InvalidOperationException("Payment does not have payment method set. When creating new payments remember to add the payment method.");
            }

            var paymentMethodService = paymentMethod.GetPaymentMethodService() ?? new Transactions.Payments.DefaultPaymentMethodService();
            Transactions.Payments.PaymentRequest paymentRequest = new Transactions.Payments.PaymentRequest(purchaseOrder, payment);
            var updatedPayment = paymentMethodService.RequestPayment(paymentRequest);
            updatedPayment.Save();

            return CreateMessageXml(Resources.Messages.PaymentUpdated);
        }

        /// <summary>
        /// Clears the basket information of the current order context.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator ClearBasket() {
            SiteContext.Current.OrderContext.ClearBasketInformation();
            return null;
        }

        /// <summary>
        /// Execute all pipelines in the order defined in the <b>Basket</b> pipeline.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator ExecuteBasketPipeline() {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            return ExecuteOrderPipeline("Basket");
        }

        public static XPathNodeIterator ExecuteOrderPipeline(string pipelineName) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var pipeline = PipelineFactory.Create<PurchaseOrder>(pipelineName);
            var result = pipeline.Execute(SiteContext.Current.OrderContext.GetBasket(false).PurchaseOrder);

            switch (result) {
                case PipelineExecutionResult.Success:
                    return CreateMessageXml(Resources.Messages.PipelineExecutionSuccess);
                case PipelineExecutionResult.Warning:
                    return CreateMessageXml(Resources.Messages.PipelineExecutionWarning);
                case PipelineExecutionResult.Error:
                    return CreateErrorMessageXml(Resources.ErrorMessages.PipelineExecutionError, pipelineName);
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Tries to complete checkout, saving the <see cref="PurchaseOrder"/>.
        /// Returns the saved order, or an error message if checkout failed.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator Checkout() {
            if (!HasBasket()) {
                return CreateMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var basket = SiteContext.Current.OrderContext.GetBasket(false);

            var checkoutService = new CheckoutService();

            var purchaseOrder = checkoutService.Checkout(basket);

            if (purchaseOrder == null) {
                return CreateErrorMessageXml(Resources.ErrorMessages.PipelineExecutionError, "Checkout");
            }

            var order = Rendering.PurchaseOrderRenderer.Create().RenderDocument(purchaseOrder);

            return order.GetXPathNodeIterator();
        }

        /// <summary>
        /// Method used to assign order number to the current purchase order.
        /// It uses the <see cref="CheckoutService.GetOrderNumber()"/> method.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator AssignOrderNumber() {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            var checkoutService = new ZenvaLix.Transactions.CheckoutService();
            var orderNumber = checkoutService.GetOrderNumber();

            return AssignOrderNumber(orderNumber);
        }

        /// <summary>
        /// Bypasses <see cref="ZenvaLix.Transactions.CheckoutService.GetOrderNumber()"/> uses the supplied orderNumber to assign it to the current purchase order.
        /// </summary>		
        /// <param name="orderNumber">The ordernumber to be used for the current purchase order.</param>
        /// <returns></returns>
        public static XPathNodeIterator AssignOrderNumber(string orderNumber) {
            var po = ClientContext.GetBasket().PurchaseOrder;
            po.OrderNumber = orderNumber;
            po.Save();

            return CreateMessageXml(orderNumber);
        }

        /// <summary>
        /// Delete a line item from the current purchase order's basket.
        /// </summary>
        /// <param name="lineItemIndex">Index of the line item in the basket.</param>
        /// <returns></returns>
        public static XPathNodeIterator DeleteLineItem(int lineItemIndex) {
            if (!HasBasket()) {
                return null;
            }

            var po = ClientContext.GetBasket(false).PurchaseOrder;
            var lineItem = po.OrderLines.ToList().ElementAtOrDefault(lineItemIndex);
            if (lineItem != null) {
                lineItem.DeepDelete();
            }
            return null;
        }

        /// <summary>
        /// Set the note field of the <b>current purchase order</b> to <paramref name="note"/>.
        /// </summary>
        /// <param name="note">The string to put in the note field.</param>
        /// <returns></returns>
        public static XPathNodeIterator SetPurchaseOrderNote(string note) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }
            var po = ClientContext.GetBasket(false).PurchaseOrder;
            po.Note = note;
            po.Save();
            return CreateMessageXml(Resources.Messages.Succes);
        }

        /// <summary>
        /// Sets the property specified by <pre>key</pre> to <pre>value</pre> for the line item in the current purchase order indicated by <paramref name="lineItemIndex"/>.
        /// </summary>
        /// <param name="lineItemIndex">Line item index to add the property to.</param>
        /// <param name="key">The key of the property to set.</param>
        /// <param name="value">The value to add.</param>
        /// <returns></returns>
        public static XPathNodeIterator SetOrderProperty(int lineItemIndex, string key, string value) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var po = ClientContext.GetBasket(false).PurchaseOrder;
            var lineItem = po.OrderLines.ToList().ElementAtOrDefault(lineItemIndex);
            if(lineItem == null) {
                return CreateErrorMessageXml(Resources.ErrorMessages.LineItemDoesNotExist, lineItemIndex.ToString());
            }

            lineItem[key] = value;
            return CreateMessageXml(Resources.Messages.Succes);
        }

        /// <summary>
        /// Sets the property specified by <pre>key</pre> to <pre>value</pre> for the <b>current purchase order</b>
        /// </summary>
        /// <param name="key">The key of the property to set.</param>
        /// <param name="value">The value to add.</param>
        /// <returns></returns>
        public static XPathNodeIterator SetOrderProperty(string key, string value) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.UserHasNoBasket);
            }

            var po = ClientContext.GetBasket(false).PurchaseOrder;
            po[key] = value;
            return CreateMessageXml(Resources.Messages.Succes);
        }

        /// <summary>
        /// Call this method to find a previously ordered order by its ordernumber.
        /// This method ensures orders found belong to the current catalog group; it does not check that the member owns the order.
        /// </summary>
        /// <param name="orderNumber"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetPurchaseOrder(string orderNumber) {
            return GetPurchaseOrder(orderNumber, false);
        }

        /// <summary>
        /// Call this method to find a previously ordered order by an ordernumber. This method ensures that
        /// only orders from the current catalog group are found by default.
        /// Specify validateForCurrentMember = true to make sure that the current member each has the order in their order history.
        /// </summary>
        /// <param name="orderNumber"></param>
        /// <param name="validateForCurrentMember"></param>
        /// <returns></returns>
        public static XPathNodeIterator GetPurchaseOrder(string orderNumber, bool validateForCurrentMember) {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            if (validateForCurrentMember && !ClientContext.IsLoggedOn) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoMemberLoggedOn);
            }

            var po = PurchaseOrder.SingleOrDefault(x => (x.OrderNumber.Equals(orderNumber) || x.OrderGuid.ToString() == orderNumber) && x.ProductCatalogGroupId == ClientContext.CurrentGroup.ProductCatalogGroupId);
            if (po == null) {
                return CreateErrorMessageXml(Resources.ErrorMessages.PurchaseOrderNotFound, orderNumber);
            }

            if (validateForCurrentMember && po.Customer != null) {
                var memberID = po.Customer.UmbracoMemberId;
                if (!memberID.HasValue || memberID.Value != ClientContext.CurrentMemberId) {
                    return CreateErrorMessageXml(Resources.ErrorMessages.PurchaseOrderDoesNotBelongToMember);
                }
            }

            var poRenderer = Rendering.PurchaseOrderRenderer.Create();

            return poRenderer.RenderDocument(po).GetXPathNodeIterator();
        }

        /// <summary>
        /// Call this method to retrieve the current member's order history for the current catalog group.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetMemberOrderHistory() {
            return GetMemberOrderHistory(null, false);
        }

        /// <summary>
        /// Call this method to retrieve the current member's order history for the current or for all catalog groups.
        /// </summary>
        /// <returns></returns>
        public static XPathNodeIterator GetMemberOrderHistory(bool allCatalogGroups) {
            return GetMemberOrderHistory(null, allCatalogGroups);
        }

        /// <summary>
        /// Sets the status for an order and saves it. If <paramref name="newStatus"/> is an invalid status nothing happens.
        /// </summary>
        /// <param name="orderNumber">The order number of the order.</param>
        /// <param name="newStatus">The new status.</param>
        public static void ChangeOrderStatus(string orderNumber, string newStatus) {
            var status = OrderStatus.SingleOrDefault(s => s.Name.Equals(newStatus));

            if (status == null) return;

            var member = string.Empty;
            if (ClientContext.IsLoggedOn) {
                member = ClientContext.CurrentMemberName;
            }

            var po = PurchaseOrder.SingleOrDefault(p => p.OrderNumber.Equals(orderNumber));

            //Call OrderService
            var orderService = new OrderService();
            orderService.ChangeOrderStatus(po, status, member);
        }

        /// <summary>
        /// Sends the purchase order to the billing address's emailaddress.
        /// </summary>
        /// <param name="emailTypeName"></param>
        /// <param name="orderNumber"></param>
        /// <returns></returns>
        public static XPathNodeIterator SendEmail(string emailTypeName, string orderNumber) {
            if (!HasBasket()) {
                return CreateErrorMessageXml(Resources.ErrorMessages.BillingAddressHasNoEmailAddress);
            }

            var purchaseOrder = ClientContext.GetBasket(false).PurchaseOrder;
            var billingAddress = purchaseOrder.GetBillingAddress();
            if (billingAddress == null || string.IsNullOrEmpty(billingAddress.EmailAddress)) {
                return CreateErrorMessageXml(Resources.ErrorMessages.BillingAddressHasNoEmailAddress);
            }

            return SendEmail(billingAddress.EmailAddress, emailTypeName, orderNumber);
        }

        /// <summary>
        /// Sends the purchase order to a specific email address.
        /// </summary>
        /// <param name="receiverEmailAddress"></param>
        /// <param name="emailTypeName"></param>
        /// <param name="orderNumber"></param>
        /// <returns></returns>
        public static XPathNodeIterator SendEmail(string receiverEmailAddress, string emailTypeName, string orderNumber) {
            if (!InProductCatalogGroupContext) {
                return CreateErrorMessageXml(Resources.ErrorMessages.NoProductCatalogGroupSupportingUrl);
            }

            try {
                var emailService = new EmailService();
                var receiver = new System.Net.Mail.MailAddress(receiverEmailAddress);

                emailService.Send(ClientContext.CurrentGroup.EmailProfiles.First(), emailTypeName, receiver, orderNumber);

                return CreateMessageXml(Resources.Messages.Succes);
            } catch (Exception ex) {
                return CreateErrorMessageXml(ex);
            }
        }

    }
}
