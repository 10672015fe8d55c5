/*
 * Pushes products, customers and completed orders from the local store to a remote API as JSON
 * POST requests, in batches capped by a configured size. Products and customers are chosen by
 * cursors held in a settings object, which is advanced and saved after each batch: the last id,
 * plus the last modification time for products. Orders are chosen by the absence of a marker
 * property, which is written once they are sent. Each public send method converts entities with
 * the per-type helpers, wraps them in a request carrying the retailer key, and passes it to a
 * private sender that serializes and posts it, logging failures and returning false instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Script.Serialization;
using api.belvotra.com.v1.Models;
using log4net;
using ZenvaLix.EntitiesV2;
using ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1;
using ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.Requests;
using Customer = api.belvotra.com.v1.Models.Customer;
using Order = ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.Order;
using Product = ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.Product;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
    public class BelvoTraHelper
    {
        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Used when BelvoTra.BatchSize is missing, blank or not an integer.
        /// </summary>
        private const int _defaultBatchSize = 50;

        /// <summary>
        /// Upper limit on how many records one Send…ToBelvoTra batch call selects; set from
        /// appSettings in GetSettingsFromConfig.
        /// </summary>
        private int _numberToSendInBatch;
        private string _accountKey;
        private string _retailerKey;
        private string _costProperty;
        private string _barcodeProperty;
        /// <summary>
        /// Settings object holding the product and customer cursors; the batch methods advance it
        /// and persist it with ConfigHelper.SaveConfig.
        /// </summary>
        private BelvoTraSettings _config;

        public bool IsInitialised { get; set; }

        /// <summary>
        /// Order property key used as the "already sent" marker; its value is the send time, and
        /// its presence excludes the order from later batches.
        /// </summary>
        private string _orderSentKey = "_SentToBelvoTra";

        /// <summary>
        /// Keys are read from appSettings first, then any non-blank argument overrides them, so
        /// passing "" keeps the configured value. Cost and barcode properties come only from the
        /// arguments and are passed through to the order converter.
        /// </summary>
        public BelvoTraHelper(string accountKey = "", string retailerKey = "", string costProperty = "", string barcodeProperty = "")
        {
            GetSettingsFromConfig();

            if (!string.IsNullOrWhiteSpace(accountKey))
            {
                _accountKey = accountKey;
            }

            if (!string.IsNullOrWhiteSpace(retailerKey))
            {
                _retailerKey = retailerKey;
            }

            if (!string.IsNullOrWhiteSpace(costProperty))
            {
                _costProperty = costProperty;
            }

            if (!string.IsNullOrWhiteSpace(barcodeProperty))
            {
                _barcodeProperty = barcodeProperty;
            }

            // Loaded after the keys because the send and count methods read their cursors from it.
            _config = ConfigHelper.GetConfig();

            // Construction never fails on missing keys; callers can check IsInitialised, and a
            // blank retailer key also makes every request-level send return false before any
            // network call.
            ValidateKeys();
        }

        public int SendProductsNotYetSentToBelvoTra()
        {
            var lastChanged = _config.LastProductModifiedDateTime;
            var productId = _config.LastProductId;

            return SendProductsToBelvoTra(lastChanged, productId);
        }

        /// <summary>
        /// Selects top-level products (no parent) with an id above the cursor and modified at or
        /// after the cursor time, up to the batch size, and returns how many were selected.
        /// </summary>
        public int SendProductsToBelvoTra(DateTime lastChange, int productId)
        {
            var productsToSend = EntitiesV2.Product.Find(p => p.ProductId > productId && p.ParentProduct == null && p.ModifiedOn >= lastChange).Take(_numberToSendInBatch);

            if (!productsToSend.Any())
                return 0;
            
            var productsToSendCount = productsToSend.Count();

            _logger.DebugFormat("Sending {0} products to BelvoTra", productsToSendCount);
            
            var serviceProducts = productsToSend.Select(BelvoTraProductHelper.ConvertToServiceProduct);

            SendProductsToBelvoTra(serviceProducts);

            // The stored cursor moves to the highest id and latest modification time in this
            // batch, so the next call resumes after them. Example: ids 10, 12 and 15 modified at
            // T1, T3 and T2 store 15 and T3.
            _config.LastProductId = productsToSend.Max(p => p.ProductId);
            _config.LastProductModifiedDateTime = productsToSend.Max(p => p.ModifiedOn);

            ConfigHelper.SaveConfig(_config);

            return productsToSendCount;
        }

        /// <summary>
        /// Counts every product past the same cursor, with no batch limit.
        /// </summary>
        public int CountProductsNotSentToBelvoTra()
        {
            var lastChange = _config.LastProductModifiedDateTime;
            var productId = _config.LastProductId;

            return EntitiesV2.Product.Find(p => p.ProductId > productId && p.ModifiedOn >= lastChange).Count();
        }

        public int SendCustomersNotYetSentToBelvoTra()
        {
            var customerId = _config.LastCustomerId;

            return SendCustomersToBelvoTra(customerId);
        }

        /// <summary>
        /// Same pattern as the product batch but with only an id cursor: takes customers with an id
        /// above customerId, sends them and stores the highest id sent.
        /// </summary>
        public int SendCustomersToBelvoTra(int customerId)
        {
            var customersToSend = EntitiesV2.Customer.Find(c => c.CustomerId > customerId).Take(_numberToSendInBatch);

            if (!customersToSend.Any())
                return 0;
            
            var customersToSendCount = customersToSend.Count();

            _logger.DebugFormat("Sending {0} customers to BelvoTra", customersToSendCount);
            
            var serviceCustomers = customersToSend.Select(BelvoTraCustomerHelper.ConvertCustomerToServiceCustomer);

            SendCustomersToBelvoTra(serviceCustomers);

            _config.LastCustomerId = customersToSend.Max(c => c.CustomerId);

            ConfigHelper.SaveConfig(_config);

            return customersToSendCount;
        }

        public int CountCustomersNotSentToBelvoTra()
        {
            var customerId = _config.LastCustomerId;

            return EntitiesV2.Customer.Find(c => c.CustomerId > customerId).Count();
        }

        /// <summary>
        /// Picks completed orders that have no marker property, up to the batch size, sends them in
        /// one request, then marks and saves each one so the next call skips it.
        /// </summary>
        public int SendOrdersNotAlreadySentToBelvoTra()
        {
            var ordersToSend = PurchaseOrder.Find(p => p.CompletedDate != null).Where(o => o.OrderProperties.All(p => p.Key != _orderSentKey)).Take(_numberToSendInBatch);

            if (!ordersToSend.Any())
                return 0;
            
            var ordersToSendCount = ordersToSend.Count();

            _logger.DebugFormat("Sending {0} orders to BelvoTra", ordersToSendCount);
            
            var serviceOrders = ordersToSend.Select(o => BelvoTraOrderHelper.ConvertOrderToServiceOrder(o, _barcodeProperty, _costProperty));

            SendOrdersToBelvoTra(serviceOrders);

            // Each order is saved here after its marker is set, so the marker persists between
            // calls.
            foreach (var order in ordersToSend)
            {
                MarkOrderAsSentToBelvoTra(order);
                order.Save();
            }

            return ordersToSendCount;
        }

        public int CountOrdersNotSentToBelvoTra()
        {
            return PurchaseOrder.Find(p => p.CompletedDate != null).Where(o => o.OrderProperties.All(p => p.Key != _orderSentKey)).Count();
        }

        /// <summary>
        /// Single-order path: it skips orders whose marker value is non-blank and only marks the
        /// order after a successful post. Unlike the batch path it does not call Save, so
        /// persisting the marker is up to the caller.
        /// </summary>
        public bool SendOrderToBelvoTra(PurchaseOrder order)
        {
            if (OrderAlreadySentToBelvoTra(order))
            {
                _logger.DebugFormat("Not sending to BelvoTra - order id {0} ({1}) already sent", order.OrderId, order.OrderNumber);
                return false;
            }

            var serviceOrder = BelvoTraOrderHelper.ConvertOrderToServiceOrder(order, _barcodeProperty, _costProperty);

            if (!SendOrderToBelvoTra(serviceOrder))
                return false;

            MarkOrderAsSentToBelvoTra(order);

            return true;
        }

        /// <summary>
        /// IsInitialised is true only when both the account and retailer keys are non-blank; a
        /// debug message is logged otherwise.
        /// </summary>
        private void ValidateKeys()
        {
            IsInitialised = !string.IsNullOrWhiteSpace(_accountKey) && !string.IsNullOrWhiteSpace(_retailerKey);

            if (string.IsNullOrWhiteSpace(_accountKey) || string.IsNullOrWhiteSpace(_retailerKey))
            {
                _logger.Debug("Not sending to BelvoTra - BelvoTra.ApiKey.Account and BelvoTra.ApiKey.Retailer not configured in web.config -check your appSettings section");
                return;
            }

            if (string.IsNullOrWhiteSpace(_accountKey))
            {
                _logger.Debug("Not sending to BelvoTra - BelvoTra.ApiKey.Account not configured in web.config -check your appSettings section");
                return;
            }

            if (string.IsNullOrWhiteSpace(_retailerKey))
            {
                _logger.Debug("Not sending to BelvoTra - BelvoTra.ApiKey.Retailer not configured in web.config -check your appSettings section");
                return;
            }
        }

        /// <summary>
        /// Starts a request with the retailer key and an empty list; the batch senders replace the
        /// list and the single-order sender adds to it.
        /// </summary>
        private OrderRequest CreateOrderRequest()
        {
            return new OrderRequest
            {
                RetailerId = _retailerKey,
                Orders = new List<Order>(),
            };
        }

        private ProductRequest CreateProductRequest()
        {
            return new ProductRequest
            {
                RetailerId = _retailerKey,
                Products = new List<Product>(),
            };
        }

        private CustomerRequest CreateCustomerRequest()
        {
            return new CustomerRequest
            {
                RetailerId = _retailerKey,
                Customers = new List<Customer>(),
            };
        }

        /// <summary>
        /// A missing or blank BatchSize keeps the default of 50.
        /// </summary>
        private void GetSettingsFromConfig()
        {
            _accountKey = ConfigurationManager.AppSettings["BelvoTra.ApiKey.Account"];
            _retailerKey = ConfigurationManager.AppSettings["BelvoTra.ApiKey.Retailer"];

            _numberToSendInBatch = _defaultBatchSize;

            var batchSize = ConfigurationManager.AppSettings["BelvoTra.BatchSize"];

            if (string.IsNullOrWhiteSpace(batchSize))
                return;

            // If TryParse fails the out value is discarded and the default is used. Example: "abc"
            // gives 50 and "200" gives 200. A value of "0" parses and is kept, so each Take
            // selects nothing.
            _numberToSendInBatch = int.TryParse(batchSize, out _numberToSendInBatch) ? _numberToSendInBatch : _defaultBatchSize;
        }

        /// <summary>
        /// Reads the marker through the order's indexer; any non-blank value counts as sent.
        /// </summary>
        private bool OrderAlreadySentToBelvoTra(PurchaseOrder order)
        {
            return !string.IsNullOrWhiteSpace(order[_orderSentKey]);
        }

        private void MarkOrderAsSentToBelvoTra(PurchaseOrder order)
        {
            // Stores the current local time as text; only its non-blankness is checked elsewhere.
            order[_orderSentKey] = DateTime.Now.ToString();
        }

        /// <summary>
        /// Wraps one converted order in a request so it goes through the same checks and post as a
        /// batch.
        /// </summary>
        private bool SendOrderToBelvoTra(Order order)
        {
            var orderRequest = CreateOrderRequest();

            orderRequest.Orders.Add(order);

            return SendOrderToBelvoTra(orderRequest);
        }

        private bool SendOrdersToBelvoTra(IEnumerable<Order> orders)
        {
            var orderRequest = CreateOrderRequest();

            orderRequest.Orders = orders.ToList();

            return SendOrderToBelvoTra(orderRequest);
        }

        /// <summary>
        /// Returns false without posting when the request, its retailer id or its order list is
        /// missing or empty. It returns true only when the post completes without an exception.
        /// </summary>
        private bool SendOrderToBelvoTra(OrderRequest orderRequest)
        {
            if (orderRequest == null)
                return false;

            if (string.IsNullOrWhiteSpace(orderRequest.RetailerId))
                return false;

            if (orderRequest.Orders == null || !orderRequest.Orders.Any())
                return false;

            try
            {
                var json = new JavaScriptSerializer().Serialize(orderRequest);

                SendRequestToAPI(Constants.Urls.Remote.BelvoTraApiOrder, json);

                return true;
            }
            catch (WebException webEx)
            {
                // The response may be null when no reply was received, such as a connection
                // failure; the cast still succeeds and null is logged.
                var resp = (HttpWebResponse)webEx.Response;

                // Lists the order numbers in the batch, for example "A1, B2", so failed orders can
                // be traced.
                _logger.ErrorFormat("Error sending order {0} to BelvoTra", string.Join(", ", orderRequest.Orders.Select(o => o.OrderNumber)));
                _logger.Error(resp);
                _logger.Error(webEx);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormat("Error sending order {0} to BelvoTra", string.Join(", ", orderRequest.Orders.Select(o => o.OrderNumber)));
                _logger.Error(ex);
            }

            return false;
        }

        private bool SendProductsToBelvoTra(IEnumerable<Product> products)
        {
            var productRequest = CreateProductRequest();

            productRequest.Products = products.ToList();

            return SendProductToBelvoTra(productRequest);
        }

        /// <summary>
        /// Mirrors the order sender for products: the same guard checks, and the logged identifiers
        /// on failure are the SKUs.
        /// </summary>
        private bool SendProductToBelvoTra(ProductRequest productRequest)
        {
            if (productRequest == null)
                return false;

            if (string.IsNullOrWhiteSpace(productRequest.RetailerId))
                return false;

            if (productRequest.Products == null || !productRequest.Products.Any())
                return false;

            try
            {
                var json = new JavaScriptSerializer().Serialize(productRequest);

                SendRequestToAPI(Constants.Urls.Remote.BelvoTraApiProduct, json);

                return true;
            }
            catch (WebException webEx)
            {
                var resp = (HttpWebResponse)webEx.Response;

                _logger.ErrorFormat("Error sending product {0} to BelvoTra", string.Join(", ", productRequest.Products.Select(o => o.Sku)));
                _logger.Error(resp);
                _logger.Error(webEx);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormat("Error sending product {0} to BelvoTra", string.Join(", ", productRequest.Products.Select(o => o.Sku)));
                _logger.Error(ex);
            }

            return false;
        }

        private bool SendCustomersToBelvoTra(IEnumerable<Customer> customers)
        {
            var customerRequest = CreateCustomerRequest();

            customerRequest.Customers = customers.ToList();

            return SendCustomerToBelvoTra(customerRequest);
        }

        /// <summary>
        /// Mirrors the order sender for customers, logging the customer emails on failure.
        /// </summary>
        private bool SendCustomerToBelvoTra(CustomerRequest customerRequest)
        {
            if (customerRequest == null)
                return false;

            if (string.IsNullOrWhiteSpace(customerRequest.RetailerId))
                return false;

            if (customerRequest.Customers == null || !customerRequest.Customers.Any())
                return false;

            try
            {
                var json = new JavaScriptSerializer().Serialize(customerRequest);

                SendRequestToAPI(Constants.Urls.Remote.BelvoTraApiCustomer, json);

                return true;
            }
            catch (WebException webEx)
            {
                var resp = (HttpWebResponse)webEx.Response;

                _logger.ErrorFormat("Error sending customer {0} to BelvoTra", string.Join(", ", customerRequest.Customers.Select(o => o.Email)));
                _logger.Error(resp);
                _logger.Error(webEx);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormat("Error sending customer {0} to BelvoTra", string.Join(", ", customerRequest.Customers.Select(o => o.Email)));
                _logger.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// The body bytes must be written to the request stream before GetResponse is called.
        /// GetResponse throws WebException for error status codes, which the callers catch and log.
        /// The reply body is read to the end and discarded.
        /// </summary>
        private void SendRequestToAPI(string url, string json)
        {
            var postData = Encoding.UTF8.GetBytes(json);

            var request = CreateBelvoTraRequest(url, postData);

            using (var stream = request.GetRequestStream())
            {
                stream.Write(postData, 0, postData.Length);
            }

            using (var resp = (HttpWebResponse)request.GetResponse())
            {
                using (var reader = new StreamReader(resp.GetResponseStream()))
                {
                    reader.ReadToEnd();
                }
            }
        }

        private HttpWebRequest CreateBelvoTraRequest(string url, byte[] byteArray)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json";
            // Set from the encoded byte count, not the string length, so multi-byte UTF-8
            // characters are counted correctly.
            request.ContentLength = byteArray.Length;

            AddAuthorisation(request);
            return request;
        }

        /// <summary>
        /// Builds an HTTP Basic header from "key:key" using the account key for both parts, UTF-8
        /// encoded and then Base64; an account key of "abc" sends the Base64 of "abc:abc".
        /// </summary>
        private void AddAuthorisation(HttpWebRequest request)
        {
            var credentials = _accountKey + ":" + _accountKey;
            var credentialBytes = Encoding.UTF8.GetBytes(credentials);

            var credentialsValue = Convert.ToBase64String(credentialBytes);
            request.Headers.Add("Authorization", "Basic " + credentialsValue);
        }
    }
}
