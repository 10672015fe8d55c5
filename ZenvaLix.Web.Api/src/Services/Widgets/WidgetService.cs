/*
 * Backs the back-office dashboard for signed-in users: catalog product search, a campaign
 * timeline, today's totals per currency, order counts by completion date, and adding, updating,
 * removing and listing each user's widgets. Search and order figures are first narrowed by the
 * security service to the catalogs or catalog groups the user may see, so results differ from user
 * to user. The widget handlers combine the shared widget definitions from the widget service with
 * the current user's stored settings. Updating or removing a setting first checks that it belongs
 * to the current user.
 */
using Raven.Abstractions.Data;
using Raven.Client;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZenvaLix.Documents;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Search.RavenDB;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Security.Marketing;
using ZenvaLix.Security.Transactions;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Model;
using KeyValue = ZenvaLix.Web.Api.Model.KeyValue;
using Product = ZenvaLix.Documents.Product;
using ProductCatalog = ZenvaLix.EntitiesV2.ProductCatalog;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [IsAuthenticated]
    public class WidgetService : Service, IWebService
    {
        private readonly IWidgetService _widgetService;
        private readonly IRepository<UserWidgetSetting> _userWidgetSettingsRepository;
        private readonly IRepository<CategoryTreeView> _categoryTreeViewRepository;
        private readonly IUserService _userService;
        private readonly ISecurityService _securityService;
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public WidgetService(IWidgetService widgetService, IRepository<UserWidgetSetting> userWidgetSettingsRepository, IRepository<CategoryTreeView> categoryTreeViewRepository, IUserService userService, ISecurityService securityService, IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _widgetService = widgetService;
            _userWidgetSettingsRepository = userWidgetSettingsRepository;
            _categoryTreeViewRepository = categoryTreeViewRepository;
            _userService = userService;
            _securityService = securityService;
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        public SearchResult Post(CatalogSearchRequest request)
        {
            // Timing starts before the catalog and category lookups, so ExecutionTime covers the
            // whole search and not just the index query.
            var stopwatch = Stopwatch.StartNew();
            // Deleted catalogs are dropped first, then the security service filters the rest by
            // ProductCatalogRole.
            var productCatalogs = _securityService.Filter<ProductCatalogRole, ProductCatalog>(ProductCatalog.All().Where(x => !x.Deleted).ToList());
            // The categories in the allowed catalogs decide below which products may appear and
            // which category each product's edit link uses.
            IList<CategoryTreeView> categoriesForCatalogs = _categoryTreeViewRepository.Select(new CategoryIdsInProductCatalogsQuery(productCatalogs)).ToList();
            var documentStore = _ravenDbStoreProvider.GetStore();
            using (var session = documentStore.OpenSession())
            {
                // Runs a Lucene query on the ProductsFullTextByNameSearch index, matching Name
                // against the raw search term.
                var documentQuery = session.Advanced.LuceneQuery<Product>("ProductsFullTextByNameSearch").WhereEquals("Name", request.SearchTerm);
                var result = documentQuery.ToList();
                var searchResult = new SearchResult
                {
                    Result = result.Where(product => product.CategoryIds.Any(x => categoriesForCatalogs.Any(y => y.CategoryId == x)))
                    .Select(x => ConvertProductToNodeItem(x, categoriesForCatalogs)).ToList(), Suggestions = new string[0]
                };
                // Suggestions depend on the raw index hits, not the filtered list. If products
                // matched but were all filtered out, Result is empty and no suggestions are
                // fetched.
                if (!documentQuery.Any())
                {
                    // Asks the same index for up to five Levenshtein-based spellings of the term
                    // in the Name field.
                    searchResult.Suggestions = session.Query<Product>("ProductsFullTextByNameSearch").Suggest(new SuggestionQuery {Field = "Name", Term = request.SearchTerm, Accuracy = 0.4f, MaxSuggestions = 5, Distance = StringDistanceTypes.Levenshtein, Popularity = false}).Suggestions;
                }
                stopwatch.Stop();
                // Milliseconds as text, e.g. "125".
                searchResult.ExecutionTime = stopwatch.ElapsedMilliseconds.ToString();
                return searchResult;
            }
        }

        private NodeItem ConvertProductToNodeItem(Product product, IList<CategoryTreeView> categoriesAvailable)
        {
            var itemSearchResult = new NodeItem();
            itemSearchResult.Icon = "tag_green.png";
            itemSearchResult.Id = product.Id.ToString();
            itemSearchResult.Name = product.Name;
            itemSearchResult.NodeType = "Product";
            // The first product category that is also allowed becomes the parent. For product 7
            // with CategoryIds [3, 9] where only 9 is allowed, the URL is
            // "catalog/editProduct.aspx?id=7&parentcategoryId=9". The search filter already
            // guarantees such a category exists, so First finds one.
            itemSearchResult.Url = "catalog/editProduct.aspx?id=" + product.Id + "&parentcategoryId=" + product.CategoryIds.First(x => categoriesAvailable.Select(y => y.CategoryId).Contains(x));
            return itemSearchResult;
        }

        public IList<TimelineObject> Get(MarketingTimelineRequest request)
        {
            var campaigns = ObjectFactory.Instance.Resolve<ISecurityService>().GetCampaigns();
            // Keeps enabled campaigns ending later than 90 days before today's date. Start and end
            // use the "u" sortable format, and the id is sent as text.
            return campaigns.Where(x => x.Enabled && x.EndsOn > DateTime.Now.Date.AddDays(-90)).Select(x => new TimelineObject() {Id = x.CampaignId.ToString(), Content = x.Name, End = x.EndsOn.ToString("u"), Start = x.StartsOn.ToString("u")}).ToList();
        }

        public IList<CurrencySummary> Get(CurrencySummaryTodayRequest request)
        {
            // Only orders in the product catalog groups the user may view orders for are counted.
            var productCatalogGroups = _securityService.ProductCatalogGroupsUserCanViewOrdersFor();

            IList<int> ids = productCatalogGroups.Select(x => x.ProductCatalogGroupId).ToList();
            IList<PurchaseOrder> completedOrders = ObjectFactory.Instance.Resolve<IRepository<PurchaseOrder>>().Select(new OrdersCompletedTodayQuery(ids)).ToList();

            // Every currency of a non-deleted price group is listed once, even if it has no orders
            // today.
            IList<Currency> allCurrencies = PriceGroup.All().Where(x => !x.Deleted).Select(x => x.Currency).Distinct().ToList();

            // Orders are grouped by billing currency and their totals summed into a Money string.
            // For example, two EUR orders of 100 and 50 give one EUR row built from 150.
            var outputByCurrency = completedOrders.GroupBy(order => order.BillingCurrency).Select(groupedByCurrency => new CurrencySummary
            {
                Currency = groupedByCurrency.Key.ISOCode,
                Sum = new Money(groupedByCurrency.Sum(x => x.OrderTotal.Value), groupedByCurrency.Key).ToString()
            });

            List<CurrencySummary> output = outputByCurrency.ToList();

            // Adds a zero row for each price-group currency with no orders today. These rows come
            // after the rows that have orders, while currencies that have orders but no price
            // group keep their row.
            foreach (var currencyToShow in allCurrencies)
            {
                Currency currency = currencyToShow;
                if (output.All(x => x.Currency != currency.ISOCode))
                {
                    output.Add(new CurrencySummary
                    {
                        Currency = currencyToShow.ISOCode, Sum = new Money(0, currencyToShow).ToString()
                    });
                }
            }
            return output;
        }

        public void Get(RemoveWidgetRequest request)
        {
            // Loads the setting by its numeric id.
            var userWidgetSetting = UserWidgetSetting.Get(Convert.ToInt32(request.Id));
            // The owner of the setting is compared with the current user, and a mismatch throws
            // before anything is deleted.
            if (userWidgetSetting.User != _userService.GetCurrentUser())
            {
                throw new UnauthorizedAccessException("The widget setting " + request.Id + " is not the current user's.");
            }
            _userWidgetSettingsRepository.Delete(userWidgetSetting);
        }

        public string Post(AddWidgetRequest request)
        {
            // The name must match a defined widget exactly; otherwise First throws.
            var widget = _widgetService.GetAllWidgets().First(x => x.Name == request.WidgetName);
            var user1 = _userService.GetCurrentUser();
            // The id of the new setting is returned as text, and the update and remove requests
            // send it back.
            UserWidgetSetting userWidgetSetting = _widgetService.AddWidgetForUser(user1, widget, request.Section);
            return userWidgetSetting.UserWidgetSettingId.ToString();
        }

        public IList<Model.Widget> Get(AllWidgetsRequest request)
        {
            return _widgetService.GetAllWidgets().Select(ConvertToWidget).ToList();
        }

        private Model.Widget ConvertToWidget(ZenvaLix.Presentation.UI.Widget arg)
        {
            // Properties stay null when the definition has none.
            KeyValue[] keyValues = null;

            if (arg.Properties != null)
            {
                keyValues = arg.Properties.Select(x => new KeyValue() {Key = x.Key, Value = x.Value}).ToArray();
            }

            return new Model.Widget()
            {
                EnableReload = arg.EnableReload,
                ShowLoadingCover = arg.ShowLoadingCover,
                Properties = keyValues,
                EditView = arg.EditView,
                DefaultHeight = arg.DefaultHeight.ToString(),
                DefaultWidth = arg.DefaultWidth.ToString(),
                UserWidgetSettings = new Model.UserWidgetSettings() {Section = ""},
                Name = arg.Name,
                View = arg.View
            };
        }

        public IList<CoordinatesData> Get(OrdersByDatesRequest request)
        {
            IRepository<string> repository = ObjectFactory.Instance.Resolve<IRepository<string>>();
            IList<int> ids = _securityService.ProductCatalogGroupsUserCanViewOrdersFor().Select(x => x.ProductCatalogGroupId).ToList();
            IEnumerable<string> query = repository.Select(new CompletedDateFromOrdersQuery(ids));

            // Identical completion values are grouped. For example, the values a, a, b give two
            // points: a with Y 2 and b with Y 1, in the order each value first appears.
            IEnumerable<IGrouping<string, string>> grouping = query.GroupBy(x => x);

            IEnumerable<CoordinatesData> convertedDiagramDate = grouping.Select(ConvertToDiagram);
            return convertedDiagramDate.ToList();
        }

        private CoordinatesData ConvertToDiagram(IGrouping<string, string> grouping)
        {
            return new CoordinatesData() {X = grouping.Key, Y = grouping.Count()};
        }

        public void Post(UpdateWidgetRequest request)
        {
            var userWidgetSettings = request.Widget.UserWidgetSettings;

            UserWidgetSetting userWidgetSetting = _userWidgetSettingsRepository.Get(Convert.ToInt32(userWidgetSettings.UserWidgetSettingId));
            // Same ownership check as on removal; no field is changed unless the setting belongs
            // to the current user.
            if (userWidgetSetting.User != _userService.GetCurrentUser())
            {
                throw new UnauthorizedAccessException("The widget setting " + userWidgetSettings.UserWidgetSettingId + " is not the current user's.");
            }

            userWidgetSetting.PositionX = userWidgetSettings.UserPositionX;
            userWidgetSetting.PositionY = userWidgetSettings.UserPositionY;
            userWidgetSetting.Width = userWidgetSettings.UserWidth;
            userWidgetSetting.Height = userWidgetSettings.UserHeight;
            userWidgetSetting.DisplayName = userWidgetSettings.DisplayName;

            if (request.Widget.Properties != null)
            {
                foreach (var keyValue in request.Widget.Properties)
                {
                    // Each sent property is written through the setting's indexer by key.
                    userWidgetSetting[keyValue.Key].Value = keyValue.Value;
                }
            }

            _userWidgetSettingsRepository.Save(userWidgetSetting);
        }

        public IList<Model.Widget> Get(WidgetRequest request)
        {
            IList<UserWidgetSetting> userWidgetSettings = _widgetService.GetWidgetsForUser(_userService.GetCurrentUser(), request.Section);
            // Only definitions that the user has a setting for are kept, which keeps the name
            // search in the loop short.
            List<ZenvaLix.Presentation.UI.Widget> widgetDefinitions = _widgetService.GetAllWidgets().Where(x => userWidgetSettings.Any(y => y.WidgetName == x.Name)).ToList();

            IList<Model.Widget> output = new List<Model.Widget>();

            foreach (UserWidgetSetting userWidgetSetting in userWidgetSettings)
            {
                // A setting whose WidgetName matches no defined widget makes First throw.
                var widget = widgetDefinitions.First(x => x.Name == userWidgetSetting.WidgetName);
                var concreteWidget = new Model.Widget();

                concreteWidget.UserWidgetSettings = new Model.UserWidgetSettings
                {
                    Section = request.Section,
                    UserHeight = userWidgetSetting.Height,
                    UserWidth = userWidgetSetting.Width,
                    UserPositionX = userWidgetSetting.PositionX,
                    UserPositionY = userWidgetSetting.PositionY,
                    UserWidgetSettingId = userWidgetSetting.UserWidgetSettingId.ToString(),
                    DisplayName = userWidgetSetting.DisplayName
                };

                if (widget.Properties != null)
                {
                    // Default property values from the definition are copied first.
                    concreteWidget.Properties = widget.Properties.Select(x => new KeyValue() {Key = x.Key, Value = x.Value}).ToArray();
                }

                if (userWidgetSetting.UserWidgetSettingProperties != null)
                {
                    foreach (var property in userWidgetSetting.UserWidgetSettingProperties)
                    {
                        // Saved user values then overwrite the defaults by key; for example, a
                        // default Days of "7" with a saved Days of "30" yields "30". A saved key
                        // missing from the defaults makes First throw.
                        concreteWidget.Properties.First(x => x.Key == property.Key).Value = property.Value;
                    }
                }

                concreteWidget.Name = widget.Name;
                concreteWidget.View = widget.View;
                concreteWidget.ShowLoadingCover = widget.ShowLoadingCover;
                concreteWidget.EnableReload = widget.EnableReload;
                concreteWidget.EditView = widget.EditView;

                output.Add(concreteWidget);
            }
            return output;
        }
    }
}
