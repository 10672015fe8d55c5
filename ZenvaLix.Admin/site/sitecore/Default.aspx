<%@ Page Language="C#" EnableViewState="false" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="ClientDependency.Core.Controls" %>
<%@ Import Namespace="Sitecore.Commerce.Contacts" %>
<%@ Import Namespace="Sitecore.Commerce.Entities.Carts" %>
<%@ Import Namespace="Sitecore.Commerce.Services.Carts" %>
<%@ Import Namespace="Sitecore.Commerce.Services.Orders" %>
<%@ Import Namespace="Sitecore.Configuration" %>
<%@ Import Namespace="Sitecore.Data.Items" %>
<%@ Import Namespace="Sitecore.Pipelines" %>
<%@ Import Namespace="Sitecore.Pipelines.HttpRequest" %>
<%@ Import Namespace="ZenvaLix.EntitiesV2" %>
<%@ Import Namespace="ZenvaLix.Infrastructure" %>
<%@ Import Namespace="ZenvaLix.Pipelines" %>
<%@ Import Namespace="ZenvaLix.Pipelines.SaveUserRoles" %>
<%@ Import Namespace="ZenvaLix.Presentation.UI.Resources" %>
<%@ Import Namespace="ZenvaLix.Presentation.Web.Controls" %>
<script runat="server">
    // The Sitecore example (README): the Sitecore host's stand-in, configured by App_Config/Sitecore.config, reads the
    // catalog through the Sitecore integration's data providers (master from ZenvaLix, web from the copies in the RavenDB
    // store), builds the editors of the product definitions' fields and the back office's resources as a Sitecore host
    // configures them (umbraco/zenvalix/Configuration/Sitecore.config), runs Commerce Connect's cart pipelines on the
    // visitor's ZenvaLix basket (the example shop's, /shop/, with the same cookies) and its request pipeline on an .axd
    // request. ?clear=1 first clears the host's access and item caches with the task that a Sitecore host's SaveUserRoles
    // pipeline runs.
    Cart cart;
    string submitted;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["clear"] != null)
            ObjectFactory.Instance.Resolve<IPipelineTask<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>>("SaveUserRoles.ClearAccessResultCacheTask")
                .Execute(new SaveUserRolesArgs(new SaveUserRolesRequest(), new SaveUserRolesResponse()));
        var visitor = new ContactFactory().GetContact();
        cart = new CartServiceProvider().CreateOrResumeCart(new CreateOrResumeCartRequest(Sitecore.Context.GetSiteName(), visitor, null, null)).Cart;
        try
        {
            new OrderServiceProvider().SubmitVisitorOrder(new SubmitVisitorOrderRequest(cart));
            submitted = "submitted";
        }
        catch (InvalidOperationException ex)
        {
            submitted = ex.Message;
        }
    }

    string Tree(Item item)
    {
        var fields = item.Template == null ? "" : string.Join(", ", item.Template.Fields.Select(x => x.Name + " = " + item[x.ID]));
        return "<li>" + Server.HtmlEncode(item.Name + " (" + (item.Template == null ? "" : item.Template.Name) + ") " + fields)
            + "<ul>" + string.Join("", item.Children.Select(Tree)) + "</ul></li>";
    }

    string Editor(ProductDefinitionField field)
    {
        try
        {
            return ObjectFactory.Instance.Resolve<IPropertyControlFactory>("Sitecore.PropertyControlFactory")
                .GetControl(new ProductProperty { ProductDefinitionField = field }).GetType().Name;
        }
        catch (NotSupportedException ex)
        {
            return ex.Message;
        }
    }

    bool Aborted(HttpContext context)
    {
        var args = new HttpRequestArgs(new HttpContextWrapper(context));
        CorePipeline.Run("httpRequestBegin", args);
        return args.Aborted;
    }

    string Resources(string version)
    {
        var loader = new ClientDependencyLoader();
        loader.AddPath("ZenvaLix", "/sitecore modules/Shell/zenvaLix");
        loader.Controls.Add(ObjectFactory.Instance.Resolve<IResourcesIncludeList>(version + ".ResourcesIncludeList").GetControl());
        loader.Controls.Add(ObjectFactory.Instance.Resolve<IResourcesIncludeList>(version + ".ResourcesIncludeListShell").GetControl());
        var html = new StringWriter();
        loader.RenderControl(new HtmlTextWriter(html));
        return html.ToString();
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sitecore example</title></head>
<body>
  <% foreach (var database in new[] { "master", "web" }) { var root = Factory.GetDatabase(database).GetItem("/sitecore/ZenvaLix"); %>
    <h2>The catalog in <%= database %></h2>
    <ul><%= root == null ? "" : Tree(root) %></ul>
  <% } %>
  <h2>Editors of the product definitions' fields</h2>
  <ul><% foreach (var field in ProductDefinitionField.All().Where(x => !x.Deleted)) { %>
    <li><%= Server.HtmlEncode(field.ProductDefinition.Name + " " + field.Name + " (" + field.DataType.DefinitionName + "): " + Editor(field)) %></li>
  <% } %></ul>
  <h2>The visitor's cart</h2>
  <p>Cart <%= cart.ExternalId %> of <%= Server.HtmlEncode(cart.UserId) %> in <%= cart.ShopName %>, for <%= Server.HtmlEncode(cart.Parties.Single().Name) %></p>
  <ul><% foreach (var line in cart.Lines) { var product = (ZenvaLix.Sitecore.CommerceConnect.Models.ZenvaLixCartProduct)line.Product; %>
    <li><%= Server.HtmlEncode(line.Quantity + " x " + product.ProductId + " " + product.ProductName + " at " + product.Price.Amount + " " + product.Price.CurrencyCode) %></li>
  <% } %></ul>
  <p>Loaded: cart <%= new CartServiceProvider().LoadCart(new LoadCartRequest(cart.ShopName, cart.ExternalId)).Cart.ExternalId %>;
     the visitor's carts: <%= string.Join(", ", new CartServiceProvider().GetCarts(new GetCartsRequest(cart.ShopName) { UserIds = { cart.UserId } }).Carts.Select(x => x.ExternalId)) %></p>
  <p>Submitted from outside ZenvaLix: <%= Server.HtmlEncode(submitted) %></p>
  <h2>Sitecore 9.3</h2>
  <p>Image: <%= ObjectFactory.Instance.Resolve<ZenvaLix.Content.IImageService>("Sitecore.ImageService").GetImage("{3416F1B0-D9F4-49B2-85CB-B11640797BA8}").Url %>;
     the request pipeline stops for /WebResource.axd: <%= Aborted(new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("WebResource.axd", "", TextWriter.Null))) %>,
     for this page: <%= Aborted(Context) %></p>
  <% foreach (var version in new[] { "Sitecore7", "Sitecore8", "Sitecore8Speak" }) { %>
    <h2>Resources of <%= version %></h2>
    <pre><%= Server.HtmlEncode(Resources(version)) %></pre>
  <% } %>
</body>
</html>
