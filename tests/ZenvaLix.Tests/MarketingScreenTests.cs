/*
 * Drives the Marketing back-office screens by constructing their page classes directly under a
 * signed-in request and checking what reaches the database, and tests the rules of several targets
 * and awards on in-memory orders. SignedIn begins a request, adds the back-office users and
 * attaches an encrypted forms ticket cookie; the nested page classes stand in for the compiled
 * pages, loading tabs as literals or setting the form and page context themselves. Item and
 * Vouchers build a campaign running now with one item, optionally tied to stores and holding
 * generated voucher codes. Database tests begin a new Request before reading their results back.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using umbraco.presentation.webservices;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Security;
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.Web.UI.Marketing.Targets;
using ZenvaLix.Web.UI.ZenvaLix.Marketing;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>The Marketing screens (ZenvaLix.Admin) on their presenters, the site's wiring and the database, and the rules of their targets and awards.</summary>
    [Collection("database")]
    public class MarketingScreenTests
    {
        /// <summary>A back-office request of the signed-in administrator (or another user), as the screens' pages check it.</summary>
        internal static Request SignedIn(string url, string userName = "admin")
        {
            // The request is begun first, so the back-office users and the cookie below belong to
            // it.
            var request = new Request(url);
            SystemHttpTests.AddBackOfficeUsers();
            // A version 1 ticket for the given user, valid for an hour and not persistent.
            var ticket = new FormsAuthenticationTicket(1, userName, DateTime.Now, DateTime.Now.AddHours(1), false, "");
            // The encrypted ticket goes in the UMB_UCONTEXT cookie, which the screens' pages check
            // for the signed-in user.
            request.Context.Request.Cookies.Add(new HttpCookie("UMB_UCONTEXT", FormsAuthentication.Encrypt(ticket)));
            return request;
        }

        /// <summary>The campaign screen as ASP.NET compiles it from Marketing/editcampaign.aspx; its tabs stand as literals.</summary>
        private class umbraco_zenvalix_marketing_editcampaign_aspx : EditCampaign, IView
        {
            /// <summary>
            /// Each tab the page loads becomes a Literal holding its path, so no user control has
            /// to be compiled.
            /// </summary>
            Control IView.LoadControl(string path) => new Literal { Text = path };
            /// <summary>
            /// Raises the page's save handler with the campaign it currently holds, as the Save
            /// button would.
            /// </summary>
            public void Saves() => OnSave(new EntityCommandEventArgs<Campaign>(Campaign));
        }

        private class umbraco_zenvalix_marketing_editcampaignitem_aspx : EditCampaignItem, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        [Fact]
        public void A_campaign_made_on_its_screen_is_saved_edited_sorted_and_deleted_from_the_tree()
        {
            // With no id in the query string the page starts a new campaign.
            SignedIn("/umbraco/zenvalix/marketing/editcampaign.aspx");
            var page = new umbraco_zenvalix_marketing_editcampaign_aspx();
            Assert.True(page.IsNew);
            page.Name = "Screen campaign";
            page.Saves();

            // The saved campaign is found by name to get its id for the edit request.
            var id = Campaign.SingleOrDefault(x => x.Name == "Screen campaign").CampaignId;
            // With the id the page loads the saved campaign, which is then changed and saved
            // again.
            SignedIn("/umbraco/zenvalix/marketing/editcampaign.aspx?id=" + id);
            page = new umbraco_zenvalix_marketing_editcampaign_aspx();
            Assert.Equal("Screen campaign", page.Campaign.Name);
            page.Campaign.EndsOn = new DateTime(2031, 1, 31);
            page.Campaign.Enabled = true;
            page.Saves();

            new Request("/");
            var other = new Campaign { Name = "Screen campaign 2", StartsOn = DateTime.Now, EndsOn = DateTime.Now };
            other.Save();
            var campaigns = new List<Campaign> { Campaign.Get(id), other };
            // The sorter posts the second campaign at 0 and the first at 1; the saved Priority of
            // 1 below shows the sort order lands in Priority.
            var sorted = campaigns.UpdateSortOrder(new ISortable[] { Sortable(other.CampaignId, 0), Sortable(id, 1) });
            foreach (var campaign in sorted) campaign.Save();
            // The tree deletes through the legacy Ajax handler, with node type marketing_campaign
            // and node id 'campaign_' plus the id.
            new LegacyAjaxCalls().ProcessRequest(SiteCopy.BackOfficeRequest("/umbraco/webservices/legacyAjaxCalls.asmx/Delete?nodeType=marketing_campaign&nodeId=campaign_" + other.CampaignId).Context);

            new Request("/");
            var saved = Campaign.Get(id);
            Assert.Equal(new DateTime(2031, 1, 31), saved.EndsOn);
            Assert.True(saved.Enabled);
            Assert.Equal(1, saved.Priority);
            // Deletion only flags the campaign: Campaign.Get still finds it, with Deleted set.
            Assert.True(Campaign.Get(other.CampaignId).Deleted);
        }

        /// <summary>A row of the sorter as it posts the new order back.</summary>
        private class Sorted : ISortable
        {
            public int Id { get; set; }
            public int SortOrder { get; set; }
            public string Name { get; set; }
            public Guid Guid { get; set; }
        }

        /// <summary>
        /// Builds a sorter row with only Id and SortOrder set; Name and Guid stay at their
        /// defaults.
        /// </summary>
        private static ISortable Sortable(int id, int sortOrder) => new Sorted { Id = id, SortOrder = sortOrder };

        [Fact]
        public void Every_target_and_award_its_screen_lists_has_an_editor_and_a_campaign_item_shows_those_it_holds_and_its_voucher_codes()
        {
            new Request("/");
            var markup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "umbraco/zenvalix");
            foreach (var entityUi in EntityUi.All().ToList())
            {
                // Passing true makes Type.GetType throw if the row names a type that cannot be
                // loaded.
                var type = Type.GetType(entityUi.Type, true);
                Assert.True(typeof(ITarget).IsAssignableFrom(type) || typeof(IAward).IsAssignableFrom(type), entityUi.Type);
                // The markup is found by the file name of VirtualPathUi anywhere under
                // umbraco/zenvalix (First throws if there is none), and the regex takes the class
                // named in its Inherits attribute.
                var control = Regex.Match(File.ReadAllText(Directory.GetFiles(markup, Path.GetFileName(entityUi.VirtualPathUi), SearchOption.AllDirectories).First()), "Inherits=\"([^\"]+)\"").Groups[1].Value;
                // That class, looked up in the assembly holding EditCampaign, must implement
                // IConfigurable.
                Assert.True(typeof(IConfigurable).IsAssignableFrom(typeof(EditCampaign).Assembly.GetType(control, true)), control);
            }
            // Exactly 18 target and award UI rows are registered.
            Assert.Equal(18, EntityUi.All().Count());

            var item = Item("Item screen");
            // One apply target, one display target and one award, so each of the page's three
            // lists holds a single entry.
            var voucher = new VoucherTarget { CampaignItem = item, Name = "", EnabledForApply = true };
            voucher.Save();
            new ProductTarget { CampaignItem = item, Skus = "A|", EnabledForDisplay = true }.Save();
            new AmountOffOrderTotalAward { CampaignItem = item, Name = "", AmountOff = 5 }.Save();
            // Five codes with the prefix 'W-', bulk-inserted for the voucher target.
            var codes = ObjectFactory.Instance.Resolve<IVoucherCodeGenerator>().GenerateCodes(5, 8, "W-", "");
            ObjectFactory.Instance.Resolve<IRepository<VoucherCode>>().Execute(ObjectFactory.Instance.Resolve<IVoucherCodeBulkInsertQuery>().GetQuery(voucher, 1, codes));

            // The item's edit page takes the item id and its campaign's id as parent.
            SignedIn(string.Format("/umbraco/zenvalix/marketing/editcampaignitem.aspx?id={0}&parent={1}", item.CampaignItemId, item.Campaign.CampaignId));
            var page = new umbraco_zenvalix_marketing_editcampaignitem_aspx();
            Assert.IsType<VoucherTarget>(Assert.Single(page.ApplyTargets));
            Assert.IsType<ProductTarget>(Assert.Single(page.DisplayTargets));
            Assert.IsType<AmountOffOrderTotalAward>(Assert.Single(page.Awards));
            // The summary counts all five codes, and every unused sample it shows carries the
            // prefix.
            var summary = ObjectFactory.Instance.Resolve<IRepository<VoucherSummary>>().Select(new VoucherSummaryQuery(voucher.TargetId)).Single();
            Assert.Equal(5, summary.TotalCodes);
            Assert.All(summary.UnusedSampleCodes, x => Assert.StartsWith("W-", x.Code));
        }

        /// <summary>A campaign running today, of the stores given, with one item.</summary>
        private static CampaignItem Item(string name, params ProductCatalogGroup[] stores)
        {
            // Starts now and ends a day later, so the campaign is running today.
            var campaign = new Campaign { Name = name, StartsOn = DateTime.Now, EndsOn = DateTime.Now.AddDays(1) };
            // With no stores passed the campaign is tied to none.
            foreach (var store in stores)
                campaign.ProductCatalogGroups.Add(store);
            campaign.Save();
            // The first definition of the Campaign Item Definitions type; First throws if there is
            // none.
            var item = new CampaignItem { Campaign = campaign, Name = name, Definition = Definition.Find(x => x.DefinitionType.Name == "Campaign Item Definitions").First() };
            item.Save();
            return item;
        }

        /// <summary>A campaign of the store with an item whose voucher target holds five codes of the prefix.</summary>
        private static VoucherTarget Vouchers(ProductCatalogGroup store, string prefix)
        {
            var voucher = new VoucherTarget { CampaignItem = Item(prefix, store), Name = "", EnabledForApply = true };
            voucher.Save();
            // The prefix names the campaign through Item and starts each of the five generated
            // codes.
            ObjectFactory.Instance.Resolve<IRepository<VoucherCode>>().Execute(ObjectFactory.Instance.Resolve<IVoucherCodeBulkInsertQuery>().GetQuery(voucher, 1, ObjectFactory.Instance.Resolve<IVoucherCodeGenerator>().GenerateCodes(5, 8, prefix, "")));
            return voucher;
        }

        [Fact]
        public void A_user_downloads_the_voucher_codes_of_the_campaigns_of_the_stores_they_market_only()
        {
            // Two stores, each with a campaign whose codes carry their own prefix.
            var ours = Vouchers(BasketTests.NewShop("Marketed").Store, "OURS-");
            var theirs = Vouchers(BasketTests.NewShop("Not marketed").Store, "THEIRS-");
            // Brings the roles up to date, so each store has a marketing role before one is looked
            // up.
            ObjectFactory.Instance.Resolve<IEnsureRolesAreUpToDateService>().EnsureRolesAreUpToDate();
            SignedIn("/umbraco/zenvalix/marketing/editcampaign.aspx", "editor");
            // The marketing roles of the first store; Single inside the filter throws if that
            // campaign is not tied to exactly one store.
            var marketing = Role.All().ToList().OfType<MarketingRole>().Where(x => x.ProductCatalogGroup == ours.CampaignItem.Campaign.ProductCatalogGroups.Single());
            // The editor, signed in just above, gets those roles and so markets the first store
            // but not the second.
            ObjectFactory.Instance.Resolve<IRoleService>().AddUserToRoles(ObjectFactory.Instance.Resolve<ISecurityService>().GetCurrentUser(), marketing.ToList<Role>());

            var url = "/umbraco/zenvalix/marketing/targets/DownloadVoucherCodes.ashx?TargetId={0}&CampaignId={1}&CampaignItemId={2}";
            var request = SignedIn(string.Format(url, ours.TargetId, ours.CampaignItem.Campaign.CampaignId, ours.CampaignItem.CampaignItemId), "editor");
            // Target, campaign and item all belong to the marketed store, so the codes are written
            // to the response.
            new DownloadVoucherCodes().ProcessRequest(request.Context);
            Assert.Contains("OURS-", request.ResponseBody);
            // The other store's target with this campaign's ids makes the handler throw
            // SecurityException; the new request is reached through HttpContext.Current since
            // SignedIn's return is not kept here.
            SignedIn(string.Format(url, theirs.TargetId, ours.CampaignItem.Campaign.CampaignId, ours.CampaignItem.CampaignItemId), "editor");
            Assert.Throws<SecurityException>(() => new DownloadVoucherCodes().ProcessRequest(HttpContext.Current));
        }

        /// <summary>The catalog target's dialog with the controls of its markup and its local resources by their keys.</summary>
        private class umbraco_zenvalix_catalog_dialogs_selectproductcatalogtarget_aspx : Web.UI.Catalog.Dialogs.SelectProductCatalogTarget
        {
            public umbraco_zenvalix_catalog_dialogs_selectproductcatalogtarget_aspx()
            {
                // The virtual path lets the page resolve its local resources; ResourceKeys.For is
                // given the same path.
                AppRelativeVirtualPath = "~/umbraco/zenvalix/Catalog/Dialogs/SelectProductCatalogTarget.aspx";
                ResourceKeys.For(AppRelativeVirtualPath);
                // Controls the markup would declare are created by hand, as no markup is parsed.
                SaveButton = new Button();
                CatalogSelectorPlaceHolder = new PlaceHolder();
            }

            /// <summary>Posts the dialog's form with the picker's field as its script posts it and clicks Save; true when the dialog closes.</summary>
            public bool Saves(string catalogId)
            {
                // Page's non-public SetContext ties this page to the current request, so Request
                // and ClientScript work.
                typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, new object[] { HttpContext.Current });
                Page_Load(this, EventArgs.Empty);
                var form = Request.Form;
                // The posted form collection is read-only; clearing its non-public IsReadOnly flag
                // lets the picker's field be written.
                typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, false);
                form["SelectedProductCatalog"] = catalogId;
                SaveButton_Clicked(this, EventArgs.Empty);
                // The dialog closes by registering the 'refresh' script block, which this checks.
                return ClientScript.IsClientScriptBlockRegistered(GetType(), "refresh");
            }
        }

        [Fact]
        public void The_catalog_target_dialog_saved_with_no_catalog_picked_closes_leaving_the_target_and_saves_a_picked_one()
        {
            var shop = BasketTests.NewShop("Catalog target");
            var item = Item("Catalog target");
            // The target starts named 'Before'; the item's campaign has no stores.
            var target = new ProductCatalogTarget { CampaignItem = item, Name = "Before", EnabledForDisplay = true };
            target.Save();
            var url = string.Format("/umbraco/zenvalix/catalog/dialogs/SelectProductCatalogTarget.aspx?id={0}&parent={1}&TargetId={2}", item.CampaignItemId, item.Campaign.CampaignId, target.TargetId);

            SignedIn(url);
            // Saved with no catalog picked, the dialog still closes and the target keeps its name.
            Assert.True(new umbraco_zenvalix_catalog_dialogs_selectproductcatalogtarget_aspx().Saves(""));
            new Request("/");
            Assert.Equal("Before", ProductCatalogTarget.Get(target.TargetId).Name);

            SignedIn(url);
            // Saved with the shop's catalog, the target takes the catalog's name, which the
            // assertion shows is the shop's name.
            Assert.True(new umbraco_zenvalix_catalog_dialogs_selectproductcatalogtarget_aspx().Saves(shop.Catalog.ProductCatalogId.ToString()));
            new Request("/");
            Assert.Equal("Catalog target", ProductCatalogTarget.Get(target.TargetId).Name);
        }

        [Fact]
        public void A_quantity_target_counts_the_order_or_one_line_and_an_order_property_target_compares_numbers_dates_or_text()
        {
            var order = new PurchaseOrder();
            // Two lines of 3 and 2 items, 5 in all, on one order.
            var line = new OrderLine { Quantity = 3, PurchaseOrder = order };
            order.AddOrderLine(line);
            order.AddOrderLine(new OrderLine { Quantity = 2, PurchaseOrder = order });

            // Counted over the whole order, a minimum of 4 is met and one of 5 is not.
            Assert.True(new QuantityTarget { MinQuantity = 4 }.IsSatisfiedBy(order));
            Assert.False(new QuantityTarget { MinQuantity = 5 }.IsSatisfiedBy(order));
            // With TargetOrderLine set, an order does not satisfy the target, while its line of 3
            // meets a minimum of 2.
            Assert.False(new QuantityTarget { MinQuantity = 2, TargetOrderLine = true }.IsSatisfiedBy(order));
            Assert.True(new QuantityTarget { MinQuantity = 2, TargetOrderLine = true }.IsSatisfiedBy(line));

            // The properties are stored as strings; the assertions show 120 compared with 100 as a
            // number, the date ordered before a later one, and 'web' matched as text.
            order["points"] = "120";
            order["since"] = "2020-05-01";
            order["channel"] = "web";
            Assert.True(new DynamicOrderPropertyTarget { Key = "points", Value = "100", CompareMode = (int)CompareMode.GreaterThan }.IsSatisfiedBy(order));
            Assert.False(new DynamicOrderPropertyTarget { Key = "points", Value = "100", CompareMode = (int)CompareMode.LessThanOrEqualTo }.IsSatisfiedBy(order));
            Assert.True(new DynamicOrderPropertyTarget { Key = "since", Value = "2021-01-01", CompareMode = (int)CompareMode.LessThan }.IsSatisfiedBy(order));
            Assert.True(new DynamicOrderPropertyTarget { Key = "channel", Value = "web", CompareMode = (int)CompareMode.Equals }.IsSatisfiedBy(order));
            // A key the order lacks does not satisfy the target.
            Assert.False(new DynamicOrderPropertyTarget { Key = "missing", Value = "web", CompareMode = (int)CompareMode.Equals }.IsSatisfiedBy(order));
            // A target set for order lines is not met by an order.
            Assert.False(new DynamicOrderPropertyTarget { Key = "channel", Value = "web", TargetOrderLine = true }.IsSatisfiedBy(order));
        }

        [Fact]
        public void A_discount_on_a_product_takes_a_percentage_or_an_amount_off_its_unit_or_its_line_on_the_matching_lines_only()
        {
            // Each call builds a fresh order with line A (2 at 50) and line B (1 at 30) and
            // applies a discount of 10 to the lines matching the SKU.
            Func<int, int, string, PurchaseOrder> apply = (amountType, target, sku) =>
            {
                var order = new PurchaseOrder();
                order.AddOrderLine(new OrderLine { Sku = "A", Quantity = 2, Price = 50m, PurchaseOrder = order });
                order.AddOrderLine(new OrderLine { Sku = "B", Quantity = 1, Price = 30m, PurchaseOrder = order });
                new DiscountSpecificOrderLineAward { CampaignItem = new CampaignItem { Name = "", Campaign = new Campaign { Name = "" } }, AmountOff = 10m, AmountType = amountType, DiscountTarget = target, Sku = sku, Name = "" }.Apply(order, order.OrderLines.ToList());
                return order;
            };

            // Fixed 10 off each of A's 2 units gives 20.
            Assert.Equal(new[] { 20m }, apply((int)AmountTypeCode.FixedAmount, (int)DiscountTargetCode.UnitPrice, "A").Discounts.Select(x => x.AmountOffTotal));
            // Fixed 10 off A's line total gives 10.
            Assert.Equal(new[] { 10m }, apply((int)AmountTypeCode.FixedAmount, (int)DiscountTargetCode.OrderLineTotal, "A").Discounts.Select(x => x.AmountOffTotal));
            // 10 percent of A's unit price 50 is 5, times 2 units gives 10.
            Assert.Equal(new[] { 10m }, apply((int)AmountTypeCode.Percentage, (int)DiscountTargetCode.UnitPrice, "A").Discounts.Select(x => x.AmountOffTotal));
            // An empty SKU yields a discount on both lines.
            Assert.Equal(2, apply((int)AmountTypeCode.Percentage, (int)DiscountTargetCode.OrderLineTotal, "").Discounts.Count);
            // Amount type 7 makes Apply throw ConfigurationErrorsException.
            Assert.Throws<System.Configuration.ConfigurationErrorsException>(() => apply(7, 0, "A"));
        }
    }
}
