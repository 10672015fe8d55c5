/*
 * Drives back-office create dialogs, edit screens, access screens, app install and analytics
 * queries through their code-behinds, presenters and pipelines. The helpers build a request signed
 * in as a host user, put a dialog on a page bound to that request, and call its Page_Load,
 * Validate and button handler the way a postback would. Nested subclasses stand in for compiled
 * pages, and their LoadControl returns a literal naming the control so a tab's contents can be
 * read back. After each action a test opens a new Request and reloads the entities to check what
 * reached the database. Open, Saves and ResourceKeys come from CatalogScreenTests through the
 * static import.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using ClientDependency.Core.Controls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Transactions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.InstallApp;
using ZenvaLix.Pipelines.SaveUserGroupRoles;
using ZenvaLix.Pipelines.SaveUserRoles;
using ZenvaLix.Pipelines.UninstallApp;
using ZenvaLix.Presentation.Presenters.Settings.Definitions;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.GuardExtensions;
using ZenvaLix.Web.Shell.Web.Controls;
using ZenvaLix.Web.UI.Settings.Definitions;
using ZenvaLix.Web.UI.Settings.Email;
using ZenvaLix.Web.UI.Settings.Orders;
using Umbraco.Web;
using Xunit;
using static ZenvaLix.Tests.CatalogScreenTests;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// The Settings, Security, Apps, Analytics and shell screens (ZenvaLix.Admin, ZenvaLix.Web.Shell) on their code-behinds and presenters, the site's
    /// wiring and the database, and the rules they rest on.
    /// </summary>
    [Collection("database")]
    public class SettingsScreenTests
    {
        /// <summary>A request of a back-office user of the host, signed in as the host authenticates it.</summary>
        private static void SignedIn(string url, string userName = "admin")
        {
            // Every later step reads this request through HttpContext.Current, so it must be made
            // before the cookie and authentication below.
            var request = new Request(url);
            // The user name must belong to a back-office user for the host's authentication to
            // find it; "admin" and "editor" are the names the tests here use.
            SystemHttpTests.AddBackOfficeUsers();
            // A version-1, non-persistent ticket valid for one hour from now, with empty user
            // data.
            var ticket = new FormsAuthenticationTicket(1, userName, DateTime.Now, DateTime.Now.AddHours(1), false, "");
            // UMB_UCONTEXT is the cookie name the host's module looks for. It carries the ticket
            // encrypted with the site's forms settings.
            request.Context.Request.Cookies.Add(new HttpCookie("UMB_UCONTEXT", FormsAuthentication.Encrypt(ticket)));
            // Authenticate is private and static on UmbracoModule, so it is invoked by reflection.
            // Run against this context, it sets the request's user as it would for a real request.
            typeof(UmbracoModule).GetMethod("Authenticate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { request.Context });
            // Points the static global-resources assembly of HttpContext at App_GlobalResources so
            // the screens' global resource lookups resolve. Being static, it stays set for every
            // later request in the process.
            typeof(HttpContext).GetField("AppGlobalResourcesAssembly", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Assembly.Load("App_GlobalResources"));
        }

        /// <summary>A dialog's list with the value chosen; what the dialog binds to it on load comes after.</summary>
        private static DropDownList Chosen(object value) => new DropDownList { AppendDataBoundItems = true, Items = { new ListItem("", value.ToString()) { Selected = true } } };

        /// <summary>A create dialog with its name typed in, and the other controls the dialog reads.</summary>
        private static T Dialog<T>(string name, params (string Field, Control Control)[] controls) where T : UserControl, new()
        {
            var dialog = new T();
            // NameTextBox is appended after the given pairs, so every dialog has its name box even
            // when no other controls are passed. Each pair fills a non-public instance field of T
            // by name. A name T does not declare makes GetField return null and SetValue throw.
            foreach (var control in controls.Append(("NameTextBox", new TextBox { Text = name })))
                typeof(T).GetField(control.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, control.Item2);
            return dialog;
        }

        private static void Call(Control control, string method, params object[] arguments)
        {
            // Looks the method up by name among public and non-public instance methods. The
            // null-conditional call means a control without that method is passed over silently.
            // Handlers take (sender, EventArgs), hence the callers' null and EventArgs.Empty.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(control, arguments);
        }

        /// <summary>The dialog on a page of the request, as the host's create page shows it.</summary>
        private static T OnPage<T>(T dialog) where T : UserControl
        {
            var page = new Page();
            // SetContext is non-public. It binds the page to the current request, so Request,
            // Response and validation on the page and its children use the signed-in context.
            typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { HttpContext.Current });
            // Adding the dialog sets its Page, which Click needs for Validate and the handlers
            // need for IsValid.
            page.Controls.Add(dialog);
            return dialog;
        }

        /// <summary>
        /// Clicks a create dialog's button, the dialog on the host's create page as its ui.xml names it; the dialog is made
        /// in the request (System.Web's controls take the process's configuration over when made outside one).
        /// </summary>
        private static void Click(string nodeType, string nodeId, Func<UserControl> made)
        {
            // The node type and node id travel in the query string, as the create page passes
            // them, so the dialog can tell where the new item goes (for example definition type 1
            // in the definitions test).
            SignedIn(string.Format("/umbraco/create.aspx?nodeType={0}&nodeId={1}", nodeType, nodeId));
            // The dialog is constructed only here, after the request exists, because made is a
            // factory rather than an instance.
            var dialog = OnPage(made());
            // Page_Load runs first so lists bind their items before the click reads them.
            Call(dialog, "Page_Load", null, EventArgs.Empty);
            // Validate runs the page's validators, including the name's server validator, so the
            // click handler sees IsValid as after a real postback.
            dialog.Page.Validate();
            Call(dialog, "CreateButton_Clicked", null, EventArgs.Empty);
        }

        /// <summary>Whether the dialog's validator of the name, on the create page the last click posted, passes what is typed in.</summary>
        private static bool Valid(UserControl dialog, string validator)
        {
            // Reads the typed name back out of the dialog's private NameTextBox. The args start
            // valid, so a validator refuses only by setting IsValid to false.
            var args = new ServerValidateEventArgs(((TextBox)dialog.GetType().GetField("NameTextBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text, true);
            // No new request is made here; the new page binds to whatever HttpContext.Current is,
            // normally the request of the last Click or Request.
            Call(OnPage(dialog), validator, null, args);
            return args.IsValid;
        }

        /// <summary>The screens as ASP.NET compiles them from their markup; the controls of their tabs stand as literals.</summary>
        private class umbraco_zenvalix_settings_orders_editpaymentmethod_aspx : EditPaymentMethod, IView
        {
            /// <summary>
            /// Each section asks for its tab's control through IView.LoadControl. Returning a
            /// Literal that holds the path lets Tabs read back which .ascx each section would load,
            /// without loading it.
            /// </summary>
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_settings_orders_editshippingmethod_aspx : EditShippingMethod, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        /// <summary>The shipping method's common tab with the controls of its markup and its local resources by their keys.</summary>
        private class ShippingMethodTab : EditShippingMethodBaseProperties
        {
            public ShippingMethodTab()
            {
                // The virtual path is what the local resources are looked up by, so it must be set
                // before ResourceKeys.For registers it.
                AppRelativeVirtualPath = "~/umbraco/zenvalix/Settings/orders/EditShippingMethodBaseProperties.ascx";
                // With the path registered, the tab's resource strings come back as their keys,
                // which is why the list's entry reads "NoPaymentMethod.Text".
                ResourceKeys.For(AppRelativeVirtualPath);
                // AppendDataBoundItems matches the markup: whatever Page_Load adds is added after
                // the items already in the list, so adding again on a postback would show up as a
                // second entry.
                PaymentMethodDropDown = new DropDownList { AppendDataBoundItems = true };
                ShippingMethodCalculatorDropDown = new DropDownList();
                ImagePicker = new PlaceHolder();
            }

            /// <summary>
            /// The texts of the list's items in order, for comparing the whole list at once.
            /// </summary>
            public string[] PaymentMethods => PaymentMethodDropDown.Items.Cast<ListItem>().Select(x => x.Text).ToArray();
        }

        private class umbraco_zenvalix_settings_email_editemailtype_aspx : EditEmailType, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_settings_security_edituseraccess_aspx : ZenvaLix.Web.UI.ZenvaLix.Settings.Security.EditUserAccess, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_settings_security_editusergroupaccess_aspx : ZenvaLix.Web.UI.ZenvaLix.Settings.Security.EditUserGroupAccess, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_settings_settingsstartpage_aspx : ZenvaLix.Web.UI.ZenvaLix.Settings.SettingsStartPage, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_settings_search_searchsettings_aspx : ZenvaLix.Web.UI.ZenvaLix.Settings.Search.SearchSettings, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_settings_apps_installedappspage_aspx : ZenvaLix.Web.UI.ZenvaLix.Settings.Apps.InstalledAppsPage, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        /// <summary>
        /// No IView override. The definition test drives this page through EditDefinitionPresenter
        /// rather than Open.
        /// </summary>
        private class EditDefinitionPage : PelbeRen.Umbraco.ZenvaLix.Settings.Definitions.EditDefinition
        {
        }

        private class umbraco_zenvalix_settings_definitions_editproductdefinition_aspx : EditProductDefinition, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        private class umbraco_zenvalix_analytics_orderanalytics_aspx : ZenvaLix.Web.UI.Analytics.OrderAnalyticsPage, IView
        {
            Control IView.LoadControl(string path) => new Literal { Text = path };
        }

        /// <summary>The controls the tab view's sections load (a section holds its menu, then its content).</summary>
        private static string[] Tabs(Control tabView) => ((SectionGroup)tabView).Sections.Select(x => ((Literal)x.Controls[1].Controls[0]).Text).ToArray();

        [Fact]
        public void Order_settings_are_made_in_their_create_dialogs_and_a_payment_method_is_saved_with_its_fee_on_its_screen()
        {
            // Each create goes through its own signed-in request, with the node type and root node
            // of its tree.
            Click("settings_orders_currencies", "settingsOrdersCurrencies_-4", () => Dialog<CreateCurrency>("NOK"));
            Click("settings_orders_countries_root", "settingsOrdersCountries_-3", () => Dialog<CreateCountry>("Norway"));
            Click("settings_orders_ordernumbersseries_root", "settingsOrdersOrderNumbers_-5", () => Dialog<CreateOrderNumber>("Norway orders"));
            Click("settings_order_paymentmethods_root", "settingsOrdersPaymentMethods_-2", () => Dialog<CreatePaymentMethod>("Norway invoice"));
            // A new request, so the reads below come from the database and not from objects the
            // dialogs held.
            new Request("/");
            var currency = Currency.SingleOrDefault(x => x.ISOCode == "NOK");
            // A price group in the new currency at 25 % VAT, saved so the payment screen can offer
            // a fee for it.
            var priceGroup = new PriceGroup { Name = "NOK 25", Currency = currency, VATRate = 0.25m };
            priceGroup.Save();
            var paymentMethod = PaymentMethod.SingleOrDefault(x => x.Name == "Norway invoice");
            // A currency made in the dialog starts at exchange rate 1, an order number series at
            // current number 1, and a payment method enabled.
            Assert.Equal(1m, currency.ExchangeRate);
            Assert.Equal("1", OrderNumberSerie.SingleOrDefault(x => x.OrderNumberName == "Norway orders").CurrentNumber.ToString());
            Assert.True(paymentMethod.Enabled);

            var page = Open<umbraco_zenvalix_settings_orders_editpaymentmethod_aspx>("/umbraco/zenvalix/settings/orders/editpaymentmethod.aspx?id=" + paymentMethod.PaymentMethodId);
            // Distinct keeps the first occurrence of each tab in order, so only the set and order
            // of the four tab controls is compared.
            Assert.Equal(new[] { "EditPaymentMethodBaseProperties.ascx", "EditPaymentMethodDescription.ascx", "EditPaymentMethodPricing.ascx", "EditPaymentMethodAvailability.ascx" }, Tabs(page.TabView).Distinct());
            Assert.Contains("Default Payment Method Service", page.PaymentMethodServices);
            Assert.Contains(page.Countries, x => x.Name == "Norway");
            page.PaymentMethod.FeePercent = 2.5m;
            // The fee is tied to the price group instance the page listed, not the one saved
            // above.
            page.PaymentMethod.AddPaymentMethodFee(new PaymentMethodFee { PriceGroup = page.PriceGroups.Single(x => x.Name == "NOK 25"), Fee = 29m });
            page.PaymentMethod.AddEligibleCountry(page.Countries.Single(x => x.Name == "Norway"));
            Saves(page, page.PaymentMethod);

            // Reloading in a new request checks that percentage, fee and country were written, not
            // just set on the page's object.
            new Request("/");
            var saved = PaymentMethod.Get(paymentMethod.PaymentMethodId);
            Assert.Equal(2.5m, saved.FeePercent);
            Assert.Equal(29m, saved.GetFeeForPriceGroup(PriceGroup.Get(priceGroup.PriceGroupId)).Fee);
            Assert.Equal("Norway", saved.EligibleCountries.Single().Name);
        }

        [Fact]
        public void The_default_payment_method_list_of_a_shipping_method_offers_no_payment_method_once_on_a_postback()
        {
            // No id in the query, so the screen edits a new shipping method.
            var page = Open<umbraco_zenvalix_settings_orders_editshippingmethod_aspx>("/umbraco/zenvalix/settings/orders/editshippingmethod.aspx");
            var tab = new ShippingMethodTab();
            page.Controls.Add(tab);
            Call(tab, "Page_Load", null, EventArgs.Empty);
            // The first load leaves exactly one entry, the no-payment-method item, shown by its
            // resource key.
            Assert.Equal(new[] { "NoPaymentMethod.Text" }, tab.PaymentMethods);

            // The postback finds the list as the first load left it, from view state.
            typeof(Page).GetField("isPostBack", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, true);
            // Page_Load again with IsPostBack true: if it bound the item a second time,
            // AppendDataBoundItems would leave two.
            Call(tab, "Page_Load", null, EventArgs.Empty);
            Assert.Equal(new[] { "NoPaymentMethod.Text" }, tab.PaymentMethods);
        }

        [Fact]
        public void A_taken_ISO_code_or_name_is_refused_in_the_create_dialogs_and_a_deleted_one_made_anew()
        {
            // Creates ISK so the next dialog with the same code has something to collide with.
            Click("settings_orders_currencies", "settingsOrdersCurrencies_-4", () => Dialog<CreateCurrency>("ISK"));
            // The name validator runs on the code typed in. A taken code sets IsValid false, and
            // an unused country name passes.
            Assert.False(Valid(Dialog<CreateCurrency>("ISK"), "NameValidator_ServerValidate"));
            Click("settings_orders_countries_root", "settingsOrdersCountries_-3", () => Dialog<CreateCountry>("Iceland"));
            Assert.False(Valid(Dialog<CreateCountry>("Iceland"), "NameValidator_ServerValidate"));
            Assert.True(Valid(Dialog<CreateCountry>("Greenland"), "NameValidator_ServerValidate"));

            new Request("/");
            var currency = Currency.SingleOrDefault(x => x.ISOCode == "ISK");
            // The rate 7 marks this row, so the final check can tell whether the row that comes
            // back is the deleted one.
            currency.ExchangeRate = 7;
            currency.Deleted = true;
            currency.Save();
            // Once the currency is marked deleted, its code no longer blocks the dialog.
            Assert.True(Valid(Dialog<CreateCurrency>("ISK"), "NameValidator_ServerValidate"));
            Click("settings_orders_currencies", "settingsOrdersCurrencies_-4", () => Dialog<CreateCurrency>("ISK"));

            new Request("/");
            // Find yields a single ISK currency, at rate 1 rather than the 7 set on the deleted
            // one.
            Assert.Equal(1, Assert.Single(Currency.Find(x => x.ISOCode == "ISK")).ExchangeRate);
        }

        [Fact]
        public void An_e_mail_profile_and_type_are_made_the_type_described_on_its_screen_and_the_profile_s_e_mail_of_the_type_saved()
        {
            Click("settings_orders_emails_profiles_root", "settingsEmailProfiles_-1", () => Dialog<CreateEmailProfile>("Screen profile"));
            Click("settings_orders_emails_types_root", "settingsEmailTypes_-2", () => Dialog<CreateEmailType>("Screen receipt"));
            new Request("/");
            var profile = EmailProfile.SingleOrDefault(x => x.Name == "Screen profile");
            var type = EmailType.SingleOrDefault(x => x.Name == "Screen receipt");

            // The email type's screen is opened by the id the create dialog gave the type.
            var page = Open<umbraco_zenvalix_settings_email_editemailtype_aspx>("/umbraco/zenvalix/settings/email/editemailtype.aspx?id=" + type.EmailTypeId);
            page.EmailType.Description = "Sent once an order is placed";
            Saves(page, page.EmailType);

            new Request("/");
            var information = new EmailProfileInformation { EmailProfile = EmailProfile.Get(profile.EmailProfileId), EmailType = EmailType.Get(type.EmailTypeId), FromAddress = "shop@example.com", FromName = "Shop" };
            // The pipeline is resolved by its registered name. Its request carries the profile's
            // sender details for this one email type.
            ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<ZenvaLix.Pipelines.SaveEmailProfile.SaveEmailProfileInformationRequest, ZenvaLix.Pipelines.SaveEmailProfile.SaveEmailProfileInformationResponse>>>("SaveEmailProfileInformation")
                .Execute(new ZenvaLix.Pipelines.SaveEmailProfile.SaveEmailProfileInformationPipelineArgs(new ZenvaLix.Pipelines.SaveEmailProfile.SaveEmailProfileInformationRequest { EmailProfileInformation = information }, new ZenvaLix.Pipelines.SaveEmailProfile.SaveEmailProfileInformationResponse()));

            new Request("/");
            Assert.Equal("Sent once an order is placed", EmailType.Get(type.EmailTypeId).Description);
            // The sender details are found again by the profile's id, after a new request.
            Assert.Equal("shop@example.com", EmailProfileInformation.SingleOrDefault(x => x.EmailProfile.EmailProfileId == profile.EmailProfileId).FromAddress);
        }

        [Fact]
        public void Definitions_data_types_and_their_values_and_fields_are_made_under_their_nodes_a_definition_saved_through_its_presenter_and_a_product_definition_unchanged_on_its_screen()
        {
            // nodeId ends in the definition type's id, 1 here, which the assertion below shows to
            // be Category Definitions.
            Click("settings_definitions_definitionType", "settingsDefinitionsDynamicDefinitions_1", () => Dialog<CreateDefinition>("Screen category definition"));
            // The data type dialog reads its definition list; Chosen(0) preselects value 0 ahead
            // of whatever Page_Load binds.
            Click("settings_definitions_datatypes_root", "settingsDefinitionsDataTypes_-1", () => Dialog<CreateDataType>("Screen sizes", ("DefinitionDropDown", Chosen(0))));
            new Request("/");
            var definition = Definition.SingleOrDefault(x => x.Name == "Screen category definition");
            var dataType = DataType.SingleOrDefault(x => x.TypeName == "Screen sizes");
            Assert.Equal("Category Definitions", definition.DefinitionType.Name);

            // The enum value is created under the data type's own node, whose id ends the node id.
            Click("settings_definitions_datatype", "settingsDefinitionsDataType_" + dataType.DataTypeId, () => Dialog<CreateDataTypeEnum>("Large"));
            // A second "Large" under the same data type is refused.
            Assert.False(Valid(Dialog<CreateDataTypeEnum>("Large"), "NameValidator_ServerValidate"));
            // The field's data type list is preselected with the new data type, which is what ties
            // Size to Screen sizes.
            Click("settings_definitions_definition", "settingsDefinitionsDynamicDefinition_" + definition.DefinitionId, () => Dialog<CreateDefinitionField>("Size", ("DataTypeDropDownList", Chosen(dataType.DataTypeId))));

            SignedIn("/umbraco/zenvalix/settings/definitions/editdefinition.aspx?id=" + definition.DefinitionId);
            var page = new EditDefinitionPage();
            var presenter = ObjectFactory.Instance.Resolve<EditDefinitionPresenter>();
            // The view is injected before events are wired and the view hydrated, so both act on
            // this page; HydrateView loads the definition from the id in the query.
            presenter.InjectView(page);
            presenter.WireEvents();
            presenter.HydrateView();
            page.Definition.Description = "Categories with sizes";
            Saves(page, page.Definition);

            new Request("/");
            var saved = Definition.Get(definition.DefinitionId);
            Assert.Equal("Categories with sizes", saved.Description);
            Assert.Equal("Screen sizes", saved.DefinitionFields.Single(x => x.Name == "Size").DataType.TypeName);
            Assert.Equal("Large", DataType.Get(dataType.DataTypeId).DataTypeEnums.Single().Value);

            // Saved directly with only a name, so the screen's save can be checked to leave it
            // unchanged.
            var productDefinition = new ProductDefinition { Name = "Screen products" };
            productDefinition.Save();
            var productPage = Open<umbraco_zenvalix_settings_definitions_editproductdefinition_aspx>("/umbraco/zenvalix/settings/definitions/editproductdefinition.aspx?id=" + productDefinition.ProductDefinitionId);
            Call(productPage, "Page_Load", null, EventArgs.Empty);
            // The tab view's name is taken from the product definition's name.
            Assert.Equal("Screen products", ((SectionGroup)productPage.TabView).GetName());
            Saves(productPage, productPage.ProductDefinition);
            // The unchanged definition passes the page's validation, and the reload shows the name
            // still in place.
            Assert.True(productPage.IsValid);
            new Request("/");
            Assert.Equal("Screen products", ProductDefinition.Get(productDefinition.ProductDefinitionId).Name);
        }

        [Fact]
        public void The_settings_start_page_search_settings_apps_and_order_analytics_open_on_the_tabs_the_database_and_page_builder_give_them()
        {
            // Each screen's tab view is built from what the database and page builder give it;
            // these screens each get a single tab.
            Assert.Equal(new[] { "SettingsStartPageWidgets.ascx" }, Tabs(Open<umbraco_zenvalix_settings_settingsstartpage_aspx>("/umbraco/zenvalix/Settings/SettingsStartPage.aspx").InitializeTabView()));
            Assert.Equal(new[] { "IndexFromScratch.ascx" }, Tabs(Open<umbraco_zenvalix_settings_search_searchsettings_aspx>("/umbraco/zenvalix/settings/search/SearchSettings.aspx").InitializeTabView()));
            Assert.Equal(new[] { "InstalledApps.ascx" }, Tabs(Open<umbraco_zenvalix_settings_apps_installedappspage_aspx>("/umbraco/zenvalix/Settings/Apps/InstalledAppsPage.aspx").InitializeTabView()));
            Assert.Equal(new[] { "SalesTotals.ascx" }, Tabs(Open<umbraco_zenvalix_analytics_orderanalytics_aspx>("/umbraco/zenvalix/analytics/OrderAnalytics.aspx").InitializeTabView()));
        }

        /// <summary>The roles the user (or, with group, the user's group) is given on the access screen's tree.</summary>
        private static void Grant(string name, bool group, params Role[] roles)
        {
            // User and user group have separate screens and pipelines but the same steps: open the
            // access screen by name, then save the roles through the named pipeline.
            if (group)
            {
                var page = Open<umbraco_zenvalix_settings_security_editusergroupaccess_aspx>("/umbraco/zenvalix/settings/security/EditUserGroupAccess.aspx?id=" + name);
                // Roles are swapped for the page's own instances with the same Id, so the pipeline
                // gets the objects the screen listed. With no roles passed, an empty list is saved
                // and earlier roles are taken away.
                ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<SaveUserGroupRolesRequest, SaveUserGroupRolesResponse>>>("SaveUserGroupRoles")
                    .Execute(new SaveUserGroupRolesArgs(new SaveUserGroupRolesRequest { EditingUserGroup = page.EditingPermissionForUserGroup, Roles = roles.Select(r => page.AllRoles.Single(x => x.Id == r.Id)).ToList() }, new SaveUserGroupRolesResponse()));
            }
            else
            {
                var page = Open<umbraco_zenvalix_settings_security_edituseraccess_aspx>("/umbraco/zenvalix/settings/security/EditUserAccess.aspx?id=" + name);
                ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>>("SaveUserRoles")
                    .Execute(new SaveUserRolesArgs(new SaveUserRolesRequest { EditingUser = page.EditingPermissionForUser, Roles = roles.Select(r => page.AllRoles.Single(x => x.Id == r.Id)).ToList() }, new SaveUserRolesResponse()));
            }
        }

        private static bool EditorMaySeeSettings()
        {
            // A new request signed in as editor, so the role check reads the roles as they stand
            // now, not as an earlier request cached them.
            SignedIn("/umbraco/zenvalix/Settings/SettingsStartPage.aspx", "editor");
            try
            {
                // Throws SecurityException when the signed-in user has no settings role; that
                // exception becomes false and any other passes through.
                Guard.Against.NoSettingsRole();
                return true;
            }
            catch (SecurityException)
            {
                return false;
            }
        }

        [Fact]
        public void Access_given_to_a_user_or_the_user_s_group_on_the_access_screens_is_enforced_on_the_next_request_and_a_store_listed_anew_keeps_its_role_s_type()
        {
            // A new shop, so its catalog gets roles of its own once roles are brought up to date.
            var catalog = BasketTests.NewShop("Access screen").Catalog;
            new Request("/");
            // Brings the role list up to date so the settings role and the new catalog's roles
            // exist before they are looked up.
            ObjectFactory.Instance.Resolve<IEnsureRolesAreUpToDateService>().EnsureRolesAreUpToDate();
            var settings = Role.All().Single(x => x is SettingsRole);
            // The exact type is compared because a subclass of ProductCatalogRole would also pass
            // OfType. The catalog id picks this shop's catalog out of the others in the database.
            var catalogRoleId = Role.All().ToList().OfType<ProductCatalogRole>().Single(x => x.GetType() == typeof(ProductCatalogRole) && x.ProductCatalog.ProductCatalogId == catalog.ProductCatalogId).Id;
            // Before any grant, editor has no settings role of its own or through Editors.
            Assert.False(EditorMaySeeSettings());

            Grant("editor", false, settings);
            Assert.True(EditorMaySeeSettings());
            // Saving an empty role list takes the settings role away again, for the user here and
            // for the group below.
            Grant("editor", false);
            Assert.False(EditorMaySeeSettings());
            Grant("Editors", true, settings);
            Assert.True(EditorMaySeeSettings());
            Grant("Editors", true);
            Assert.False(EditorMaySeeSettings());

            // The store's role first met as its catalog's role's parent, in a request that lists the roles anew.
            SignedIn("/umbraco/zenvalix/settings/security/EditUserAccess.aspx?id=editor");
            // The parent of the catalog role is the store's role, reached through the catalog role
            // rather than listed directly.
            var storeRole = Role.Get(catalogRoleId).ParentRole;
            // A second shop adds roles, so the page below lists them anew.
            Shop.Create("Access screen anew");
            var page = new umbraco_zenvalix_settings_security_edituseraccess_aspx();
            // In the new listing, the store's role still comes back as ProductCatalogGroupRole.
            Assert.IsType<ProductCatalogGroupRole>(page.AllRoles.Single(x => x.Id == storeRole.Id));
        }

        [Fact]
        public void An_app_s_package_is_unpacked_into_the_apps_folder_under_a_plain_name_only_and_uninstalled_with_it()
        {
            // The trailing slash lets the source folder be joined to a file name by the install
            // pipeline.
            var source = Path.Combine(Path.GetTempPath(), "settings-apps") + "/";
            Directory.CreateDirectory(source);
            // Package.Open writes an OPC zip. Its one part is a nuspec manifest with id, title and
            // version, enough to stand as an app package.
            using (var package = Package.Open(source + "SettingsApp.nupkg", FileMode.Create))
            using (var manifest = new StreamWriter(package.CreatePart(new Uri("/SettingsApp.nuspec", UriKind.Relative), "application/xml").GetStream()))
                manifest.Write("<package><metadata><id>SettingsApp</id><title>Settings app</title><version>1.0</version></metadata></package>");
            new Request("/");
            // The apps folder is found from the app domain, as the install pipeline finds it.
            var apps = new DynamicAppsDirectoryLocator(AppDomain.CurrentDomain).LocateAppsDirectory().FullName;
            var install = PipelineFactory.Create<InstallAppArgs>("InstallApp");

            // An app name that climbs out of the apps folder makes the pipeline return Error.
            Assert.Equal(PipelineExecutionResult.Error, install.Execute(new InstallAppArgs { SourcePath = source, FileName = "SettingsApp.nupkg", AppName = "../SettingsApp" }));
            // Nothing was written beside the apps folder under that name.
            Assert.False(Directory.Exists(Path.Combine(apps, "..", "SettingsApp")));
            install.Execute(new InstallAppArgs { SourcePath = source, FileName = "SettingsApp.nupkg", AppName = "SettingsApp" });
            // With a plain name, the package's parts are unpacked into a folder of that name under
            // the apps folder.
            Assert.True(File.Exists(Path.Combine(apps, "SettingsApp", "SettingsApp.nuspec")));
            PipelineFactory.Create<UninstallAppPipelineArgs>("UninstallApp").Execute(new UninstallAppPipelineArgs { AppName = "SettingsApp" });
            // Uninstalling by the same name removes the app's folder.
            Assert.False(Directory.Exists(Path.Combine(apps, "SettingsApp")));
        }

        [Fact]
        public void Order_and_product_analytics_sum_the_orders_checked_out_through_the_pipelines()
        {
            // The basket comes from CheckoutTests with its own order number series (prefix "A-",
            // step 1) and hands back the invoice payment method it set up.
            var library = CheckoutTests.Basket("Analytics", new OrderNumberSerie { OrderNumberName = "Analytics", Prefix = "A-", Increment = 1 }, out var invoice);
            // Adds two units of the SKU; the totals below count three, so they cover the whole
            // order, not just these two.
            library.AddToBasket(2, "Analytics-1");
            library.CreatePayment(invoice.PaymentMethodId);
            // Checkout completes the order through the pipelines, which is what puts it into the
            // sales summaries.
            library.Checkout();

            new Request("/");
            var store = ProductCatalogGroup.SingleOrDefault(x => x.Name == "Analytics");
            // Today to today for this store alone gives a single summary row, in the store's
            // currency.
            var sales = Assert.Single(ObjectFactory.Instance.Resolve<IRepository<StoreSalesSummary>>().Select(new StoreSalesSummaryQuery(DateTime.Now, DateTime.Now, new[] { store }.ToList())));
            Assert.Equal(300m, sales.Revenue);
            Assert.Equal("EUR", sales.Currency);
            // The top-ten query limited to this store lists only the one product sold.
            var top = Assert.Single(ObjectFactory.Instance.Resolve<IRepository<ProductSalesSummary>>().Select(new ProductTop10Query(new[] { store }.ToList())));
            Assert.Equal(3, top.TotalSales);
            Assert.Equal("Analytics-1", top.Sku);
        }

        [Fact]
        public void A_product_top_ten_made_without_stores_lists_nothing()
        {
            new Request("/");
            // Made without stores, the top-ten query lists no products.
            Assert.Empty(ObjectFactory.Instance.Resolve<IRepository<ProductSalesSummary>>().Select(new ProductTop10Query()));
        }

        [Fact]
        public void A_shell_page_hosts_one_loader_of_the_back_office_s_scripts_for_all_its_shell_controls()
        {
            // The request's path puts the page under the shell, as a shell screen would be.
            new Request("/umbraco/zenvalix/Shell/Sitecore/CatalogManager.aspx");
            var page = new Page();
            var first = new ClientDependencyShell();
            var second = new ClientDependencyShell();
            page.Controls.Add(first);
            page.Controls.Add(second);
            foreach (var shell in new[] { first, second })
                typeof(Control).GetMethod("OnInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(shell, new object[] { EventArgs.Empty });

            // The first shell to initialise adds the loader as its only child control.
            var loader = Assert.IsAssignableFrom<ClientDependencyLoader>(Assert.Single(first.Controls.Cast<Control>()));
            Assert.Empty(second.Controls);
            // The loader is kept in the request's Items under "ClientDependencyLoader", so the
            // second shell finds it there and adds none.
            Assert.Same(loader, HttpContext.Current.Items["ClientDependencyLoader"]);
            // The loader already holds the back-office script registrations as child controls.
            Assert.NotEmpty(loader.Controls);
        }
    }
}
