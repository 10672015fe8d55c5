/*
 * Drives the Umbraco 7 integration through the host's own entry points: the module's start, the
 * tree.aspx handler, the back-office culture service and the client-dependency loader.
 * BackOfficeRequest builds a local request signed in as the administrator. TreeRequest runs the
 * tree handler on that request and strips the chunk framing from the reply. Node picks one named
 * node out of the resulting XML, and that node's src attribute is the URL of the level below it,
 * so the tree tests walk down level by level and check the action each node runs. The other tests
 * check the language events against the search index and the parsing of node keys.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Xml.Linq;
using ClientDependency.Core.Controls;
using Raven.Abstractions.Indexing;
using umbraco.cms.presentation.Trees;
using Umbraco.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI.Resources;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Search.RavenDB;
using ZenvaLix.Umbraco7.Menu;
using Xunit;
using Language = umbraco.cms.businesslogic.language.Language;

namespace ZenvaLix.Tests
{
    /// <summary>The Umbraco 7 integration (ZenvaLix.Umbraco7) as the Umbraco 7 host calls it.</summary>
    [Collection("database")]
    public class Umbraco7Tests
    {
        /// <summary>
        /// A back-office request of the administrator signed in through the host's sign-in page, as the host authenticates it,
        /// from this machine (a remote one gets the licence's Developer Edition banner in its answer).
        /// </summary>
        private static Request BackOfficeRequest(string url)
        {
            var request = new Request(url, "127.0.0.1");
            // The users are added before Authenticate runs below, so the name in the ticket is one
            // the host knows.
            SystemHttpTests.AddBackOfficeUsers();
            // The site's global resources, as the ASP.NET host has them once it has compiled them.
            typeof(HttpContext).GetField("AppGlobalResourcesAssembly", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Assembly.Load("App_GlobalResources"));
            // Version 1, named "admin", valid from now for one hour, not persistent, with empty
            // user data.
            var ticket = new FormsAuthenticationTicket(1, "admin", DateTime.Now, DateTime.Now.AddHours(1), false, "");
            request.Context.Request.Cookies.Add(new HttpCookie("UMB_UCONTEXT", FormsAuthentication.Encrypt(ticket)));
            // Authenticate is non-public and static, so it is found and invoked by reflection with
            // the context as its only argument. It has to run after the cookie above has been
            // added.
            typeof(UmbracoModule).GetMethod("Authenticate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { request.Context });
            return request;
        }

        /// <summary>What the host's tree request (umbraco/tree.aspx) answers.</summary>
        private static string TreeRequest(string url)
        {
            var request = BackOfficeRequest(url);
            new TreeRequestHandler().ProcessRequest(request.Context);
            // The body comes in HTTP/1.1 chunks, each after its size in hex.
            var body = request.ResponseBody;
            var answer = new System.Text.StringBuilder();
            // The loop reads a size line, appends that many characters, then skips the size line's
            // CRLF and the CRLF after the data (hence + 4). For "5\r\nhello\r\n0\r\n\r\n": at 0
            // the CRLF is at 1, so "hello" is appended and at becomes 1 + 4 + 5 = 10. The size 0
            // appends nothing and at becomes 15. No CRLF is found after that (-1), so the loop
            // ends.
            for (int at = 0, end; (end = body.IndexOf("\r\n", at)) > at; at = end + 4 + Convert.ToInt32(body.Substring(at, end - at), 16))
            {
                // The chunk's text starts just past the CRLF of its size line.
                answer.Append(body, end + 2, Convert.ToInt32(body.Substring(at, end - at), 16));
            }
            return answer.ToString();
        }

        /// <summary>The node named so among the nodes of a tree request.</summary>
        private static XElement Node(string url, string text)
        {
            // Single throws when no node has that text, or when more than one does.
            return XElement.Parse(TreeRequest(url)).Descendants("tree").Single(x => (string)x.Attribute("text") == text);
        }

        [Fact]
        public void The_host_start_hooks_the_language_events_so_a_new_or_deleted_language_runs_its_pipeline()
        {
            // A request context must exist before the module starts.
            new Request("/");
            // Init on a new application is what hooks the language events.
            new UmbracoModule().Init(new HttpApplication());
            var commands = ObjectFactory.Instance.Resolve<IRavenDbStoreProvider>().GetStore().DatabaseCommands;

            // Creating the language fires the event that builds the index named below.
            var language = Language.MakeNew("da-DK");
            // SaveLanguage made the language's product index, so it cannot be put again.
            Assert.Throws<InvalidOperationException>(() => commands.PutIndex("Products/ByPropertyRecurse/da-DK", new IndexDefinition()));

            // Deleting the language removes the index, so the PutIndex below succeeds.
            language.Delete();
            commands.PutIndex("Products/ByPropertyRecurse/da-DK", new IndexDefinition());
            // Leaves the index absent again, so a later MakeNew of "da-DK" can create it.
            commands.DeleteIndex("Products/ByPropertyRecurse/da-DK");
        }

        [Fact]
        public void The_tree_lists_the_stores_catalogs_categories_and_campaign_items_each_opening_its_screen()
        {
            new Request("/");
            // As the node texts below show, the shop's store and catalog are named "Tree" and its
            // category "Tree category".
            var shop = Shop.Create("Tree");
            var subcategory = new Category { Name = "Tree subcategory", ProductCatalog = shop.Catalog, ParentCategory = shop.Category };
            subcategory.Save();
            var campaign = new Campaign { Name = "Tree campaign", StartsOn = DateTime.Now, EndsOn = DateTime.Now.AddDays(1) };
            campaign.Save();
            var item = new CampaignItem { Campaign = campaign, Name = "Tree campaign item", Definition = Definition.Find(x => x.DefinitionType.Name == "Campaign Item Definitions").First() };
            item.Save();

            // Each level is fetched from the src of the node above it, starting at the section's
            // root.
            var stores = Node("/umbraco/tree.aspx?treeType=zenvaLix", "Product catalog");
            var store = Node((string)stores.Attribute("src"), "Tree");
            var catalog = Node((string)store.Attribute("src"), "Tree");
            var category = Node((string)catalog.Attribute("src"), "Tree category");
            var child = Node((string)category.Attribute("src"), "Tree subcategory");

            Assert.Equal("javascript:openStoresStartPage();", (string)stores.Attribute("action"));
            Assert.Equal($"javascript:openProductCatalogGroup({shop.Store.ProductCatalogGroupId});", (string)store.Attribute("action"));
            Assert.Equal($"javascript:openProductCatalog({shop.Catalog.ProductCatalogId})", (string)catalog.Attribute("action"));
            Assert.Equal($"javascript:openCategory({shop.Category.CategoryId})", (string)category.Attribute("action"));
            Assert.Equal($"javascript:openCategory({subcategory.CategoryId})", (string)child.Attribute("action"));
            // The subcategory has nothing under it.
            Assert.Equal("false", (string)child.Attribute("hasChildren"));
            // A campaign's items are requested with a node key of "campaign_" plus the campaign's
            // id.
            var campaignItem = Node($"/umbraco/tree.aspx?treeType=zenvaLix&nodeKey=campaign_{campaign.CampaignId}", "Tree campaign item");
            Assert.Equal($"javascript:openCampaignItem({item.CampaignItemId},{campaign.CampaignId});", (string)campaignItem.Attribute("action"));

            // The functions the nodes call open the screens in the back office's content frame.
            var script = TreeRequest("/umbraco/tree.aspx?treeType=zenvaLix&js=true");
            Assert.Contains("rightWindowLocation.href = '/umbraco/zenvalix/Catalog/StoresStartPage.aspx';", script);
            Assert.Contains("rightWindowLocation.href = '/umbraco/zenvalix/catalog/editproductcataloggroup.aspx?id=' + id;", script);
            Assert.Contains("rightWindowLocation.href = '/umbraco/zenvalix/catalog/editproductcatalog.aspx?id=' + id;", script);
            Assert.Contains("rightWindowLocation.href = '/umbraco/zenvalix/catalog/editcategory.aspx?id=' + id;", script);
        }

        [Fact]
        public void The_back_office_pages_include_the_host_s_and_the_console_s_scripts_and_styles_and_run_in_the_user_s_language()
        {
            BackOfficeRequest("/umbraco/zenvalix/Catalog/StoresStartPage.aspx");
            // The thread's culture is kept so it can be put back once the check is done.
            var culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("da-DK");
            // The culture is set to da-DK first, so an en-US result can only come from the
            // signed-in user's language.
            ObjectFactory.Instance.Resolve<IBackendLocalizationService>().EnsureBackendCulture();
            // The administrator's language is "en".
            Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            // Restored, so the culture set above does not carry over to later tests on this
            // thread.
            Thread.CurrentThread.CurrentUICulture = culture;

            var loader = ObjectFactory.Instance.Resolve<ClientDependencyLoader>();
            // The console's own controls are added to the loader, which renders them together with
            // the host's.
            foreach (var control in ObjectFactory.Instance.Resolve<IResourcesControls>("controls.zenvalixMain").GetControls())
                loader.Controls.Add(control);
            var html = new StringWriter();
            loader.RenderControl(new HtmlTextWriter(html));
            var tags = html.ToString();

            Assert.Contains("<script type=\"text/javascript\" src=\"/umbraco_client/ui/jquery.js\"></script>", tags);
            Assert.Contains("<script type=\"text/javascript\" src=\"/umbraco/zenvalix/scripts/ZenvaLix6.js\"></script>", tags);
            Assert.Contains("<link href=\"/umbraco/zenvalix/css/Umbraco7/Common.css\" type=\"text/css\" rel=\"stylesheet\" />", tags);
            // Lower priorities come first.
            Assert.True(tags.IndexOf("ui/jquery.js") < tags.IndexOf("ui/jqueryui.js"));
            Assert.True(tags.IndexOf("UmbracoUtils.js") < tags.IndexOf("UmbracoClientManager.js"));
        }

        [Fact]
        public void A_deleted_category_is_left_out_of_the_tree_and_its_parent_shows_no_children()
        {
            new Request("/");
            var shop = Shop.Create("Deleted");
            // The subcategory is saved already marked as deleted.
            var subcategory = new Category { Name = "Deleted subcategory", ProductCatalog = shop.Catalog, ParentCategory = shop.Category, Deleted = true };
            subcategory.Save();

            var catalog = XElement.Parse(TreeRequest($"/umbraco/tree.aspx?treeType=zenvaLix&nodeKey=productCatalog_{shop.Catalog.ProductCatalogId}"));
            // The catalog's only child is the shop's category, because the deleted subcategory
            // sits below the category and not here.
            var category = catalog.Elements("tree").Single();
            Assert.Equal("Deleted category", (string)category.Attribute("text"));
            Assert.Equal("false", (string)category.Attribute("hasChildren"));
            // Following the category's src gives a tree element with no children at all.
            Assert.Empty(XElement.Parse(TreeRequest((string)category.Attribute("src"))).Elements());
        }

        [Fact]
        public void A_node_key_gives_the_number_after_its_first_underscore_or_minus_one()
        {
            var nodeHelper = new NodeHelper();
            Assert.Equal(12, nodeHelper.GetNodeId("Category_12"));
            // Only the part between the first and the second underscore is read.
            Assert.Equal(12, nodeHelper.GetNodeId("Category_12_3"));
            Assert.Equal(-1, nodeHelper.GetNodeId("catalog"));
            // A key with no underscore, or with no number after it, gives -1.
            Assert.Equal(-1, nodeHelper.GetNodeId("root_x"));
        }
    }
}
