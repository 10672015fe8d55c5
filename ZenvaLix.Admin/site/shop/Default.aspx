<%@ Page Language="C#" EnableViewState="false" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="System.Xml" %>
<%@ Import Namespace="System.Xml.Xsl" %>
<%@ Import Namespace="ZenvaLix" %>
<%@ Import Namespace="ZenvaLix.Api" %>
<%@ Import Namespace="ZenvaLix.EntitiesV2" %>
<%@ Import Namespace="ZenvaLix.Infrastructure" %>
<script runat="server">
    // The example shop (README): a shop's page calling the storefront libraries of ZenvaLix.Api. It lists the catalog,
    // takes the basket from its lines to the payment, and shows an order by its number through the XSLT library; the
    // host's page 1100, the content of the order confirmation e-mail, is this page.
    CatalogLibrary catalog;
    TransactionLibrary transactions;
    MarketingLibrary marketing;
    string message;

    protected void Page_Load(object sender, EventArgs e)
    {
        catalog = (CatalogLibrary)ObjectFactory.Instance.Resolve<ICatalogLibrary>();
        transactions = (TransactionLibrary)ObjectFactory.Instance.Resolve<ITransactionLibrary>();
        marketing = (MarketingLibrary)ObjectFactory.Instance.Resolve<IMarketingLibrary>();
        var order = Request.Cookies["order"];
        if (Request["paid"] != null && order != null)
        {
            // Back from the payment page (the payment method's AcceptUrl): the payment's pipeline has checked the order out.
            var paid = transactions.GetPurchaseOrder(order.Value);
            transactions.SendEmail(paid.BillingAddress.EmailAddress, "OrderConfirmation", paid.OrderNumber);
            Response.Cookies.Add(new HttpCookie("order") { Expires = DateTime.Now.AddDays(-1) });
            Response.Redirect("/shop/?orderNumber=" + paid.OrderNumber);
        }
        if (Request.HttpMethod != "POST")
            return;
        var form = Request.Form;
        switch (form["action"])
        {
            case "add":
                transactions.AddToBasket(int.Parse(form["quantity"]), form["sku"]);
                break;
            case "update":
                transactions.UpdateLineItemByOrderLineId(int.Parse(form["line"]), int.Parse(form["quantity"]));
                transactions.ExecuteBasketPipeline();
                break;
            case "address":
                transactions.EditBillingInformation(form["firstName"], form["lastName"], form["email"], "", "", "", form["line1"], "", form["postalCode"], form["city"], "", "", int.Parse(form["country"]));
                transactions.EditShippingInformation(form["firstName"], form["lastName"], form["email"], "", "", "", form["line1"], "", form["postalCode"], form["city"], "", "", int.Parse(form["country"]));
                break;
            case "shipping":
                transactions.CreateShipment(int.Parse(form["shippingMethod"]), Constants.DefaultShipmentAddressName);
                transactions.ExecuteBasketPipeline();
                break;
            case "voucher":
                if (!marketing.AddVoucher(form["code"]))
                {
                    message = "The voucher code " + Server.HtmlEncode(form["code"]) + " is not valid.";
                    return;
                }
                transactions.ExecuteBasketPipeline();
                break;
            case "pay":
                // The payment page of the payment's method service pays the order and checks it out, then returns here.
                var payment = transactions.CreatePayment(int.Parse(form["paymentMethod"]));
                Response.Cookies.Add(new HttpCookie("order", transactions.GetBasket().OrderGuid.ToString()));
                Response.Redirect(transactions.GetPaymentPageUrl(payment));
                break;
        }
        Response.Redirect("/shop/");
    }

    // The order, rendered by the XSLT of the host's macro through the XSLT library, as the host runs its XSLT macros.
    string Order(string orderNumber)
    {
        var transform = new XslCompiledTransform();
        transform.Load(Server.MapPath("~/xslt/ZenvaLixOrder.xslt"));
        var arguments = new XsltArgumentList();
        arguments.AddExtensionObject("urn:zenvalix", new ZenvaLix.Xslt.Library());
        arguments.AddParam("orderNumber", "", orderNumber);
        var html = new StringWriter();
        transform.Transform(new XmlDocument { InnerXml = "<macro />" }, arguments, html);
        return html.ToString();
    }

    string Money(decimal? amount)
    {
        return catalog.CatalogContext.CurrentPriceGroup.Currency.ISOCode + " " + transactions.FormatCurrency(amount);
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Example shop</title></head>
<body>
<% if (Request["orderNumber"] != null) { %>
  <%= Order(Request["orderNumber"]) %>
<% } else { %>
  <h1><%= catalog.GetCatalog().Name %></h1>
  <% foreach (var category in catalog.GetRootCategories()) { %>
    <h2><%= category.Name %></h2>
    <% var products = catalog.GetProducts(category.Guid).ToList();
       var prices = catalog.CalculatePrices(products.Select(x => x.Guid).ToList()).Items; %>
    <% foreach (var product in products.Where(x => prices.Any(y => y.ProductGuid == x.Guid))) { %>
      <form method="post"><input type="hidden" name="action" value="add" /><input type="hidden" name="sku" value="<%= product.Sku %>" />
        <%= product.Name %>, <%= Money(prices.Single(x => x.ProductGuid == product.Guid).PriceInclTax) %>
        <input name="quantity" value="1" size="2" /> <button>Add to basket</button></form>
    <% } %>
  <% } %>
  <% if (transactions.HasBasket() && transactions.GetBasket().OrderLines.Any()) { var basket = transactions.GetBasket(); %>
    <h2>Basket</h2>
    <% foreach (var line in basket.OrderLines) { %>
      <form method="post"><input type="hidden" name="action" value="update" /><input type="hidden" name="line" value="<%= line.OrderLineId %>" />
        <%= line.ProductName %> <input name="quantity" value="<%= line.Quantity %>" size="2" /> <button>Update</button> <%= Money(line.Total) %></form>
    <% } %>
    <% foreach (var discount in basket.Discounts) { %><p><%= discount.Description %>: -<%= Money(discount.AmountOffTotal) %></p><% } %>
    <p>Shipping <%= Money(basket.ShippingTotal) %>, VAT <%= Money(basket.VAT) %>, total <%= Money(basket.OrderTotal) %></p>
    <form method="post"><input type="hidden" name="action" value="voucher" />Voucher code <input name="code" /> <button>Apply</button> <%= message %></form>
    <% var address = transactions.GetBillingInformation(); %>
    <form method="post"><input type="hidden" name="action" value="address" />
      <input name="firstName" placeholder="First name" value="<%= address.FirstName %>" /> <input name="lastName" placeholder="Last name" value="<%= address.LastName %>" />
      <input name="email" placeholder="E-mail" value="<%= address.EmailAddress %>" /> <input name="line1" placeholder="Street" value="<%= address.Line1 %>" />
      <input name="postalCode" placeholder="Postal code" value="<%= address.PostalCode %>" /> <input name="city" placeholder="City" value="<%= address.City %>" />
      <select name="country"><% foreach (var country in transactions.GetCountries()) { %><option value="<%= country.CountryId %>"><%= country.Name %></option><% } %></select>
      <button>Save address</button></form>
    <% if (address.Country != null) { %>
      <form method="post"><input type="hidden" name="action" value="shipping" />
        <% foreach (var shipping in transactions.GetShippingMethods()) { %><label><input type="radio" name="shippingMethod" value="<%= shipping.ShippingMethodId %>" checked /> <%= shipping.Name %></label><% } %>
        <button>Ship</button></form>
      <form method="post"><input type="hidden" name="action" value="pay" />
        <% foreach (var payment in transactions.GetPaymentMethods()) { %><label><input type="radio" name="paymentMethod" value="<%= payment.PaymentMethodId %>" checked /> <%= payment.Name %></label><% } %>
        <button>Check out and pay</button></form>
    <% } %>
  <% } %>
<% } %>
</body>
</html>
