/*
 * Builds the Settings section of an Umbraco backoffice tree one level at a time. It also emits the
 * client-side functions that the tree's nodes call when clicked. Each expandable node carries a
 * key of the form TypeName_id, made by GetNodeIdentifier. Render parses the current node key's
 * prefix back into a SettingsNodeType and dispatches to the matching Render method, which queries
 * entities and adds the child nodes. Clickable nodes carry javascript: actions naming functions
 * that RenderJS defines, and each function opens an edit page for the clicked entity. Render and
 * CreateRootNode both first require the current user to hold the Settings role.
 */
namespace ZenvaLix.Umbraco.Menu
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using umbraco.BusinessLogic.Actions;
    using umbraco.interfaces;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Default;
    using UI;
    using UmbracoActions = umbraco.BusinessLogic.Actions;
    using Actions;
    using Logging;
    using ZenvaLix.Infrastructure.Logging;
    using ZenvaLix.Umbraco.Menu.Extensions;

    /// <summary>
    /// Tree class for the Settings application. The application name goes to the UmbracoTree base,
    /// and the logging and localization services come either from the caller or from ObjectFactory.
    /// </summary>
    public class LoadSettings : UmbracoTree
    {
        /// <summary>
        /// Recomputed from NodeKey on every read rather than cached, so it reflects whatever key is
        /// current when Render reads it.
        /// </summary>
        protected SettingsNodeType CurrentNodeType
        {
            get { return GetSettingsTypeForNode(NodeKey); }
        }

        /// <summary>
        /// Maps a node key to its node type by parsing the text before the first underscore.
        /// Example: "DefinitionType_7" splits into "DefinitionType" and "7", and Enum.Parse returns
        /// SettingsNodeType.DefinitionType. Enum.Parse is case-sensitive here, and it also accepts
        /// a numeric prefix, so "3_1" gives the member whose value is 3. A prefix that names no
        /// member, such as "Foo_1", throws ArgumentException; under Render that exception is caught
        /// and logged, and nothing is added for that level.
        /// </summary>
        private SettingsNodeType GetSettingsTypeForNode(string nodeKey)
        {
            // No key means the tree's first level is being requested, and Render fills that level
            // through RenderSettings.
            if(string.IsNullOrEmpty(nodeKey))
            {
                return SettingsNodeType.Root;
            }

            // Only the first part is used; the id after the underscore is not read here.
            // GetNodeIdentifier puts the enum name first, and no member name contains an
            // underscore, so the prefix round-trips. A negative id such as -1 keeps its minus sign
            // in the second part and does not affect the split.
            string[] parts = nodeKey.Split(new[]{'_'});

            if(parts.Length == 0)
            {
                return SettingsNodeType.Root;
            }

           return (SettingsNodeType) Enum.Parse(typeof (SettingsNodeType), parts[0]);
        }

        /// <summary>
        /// Main constructor: stores both services. LocalizationContext later supplies the culture
        /// code that RenderDefinitionTypes uses for definition type display names.
        /// </summary>
        public LoadSettings(string application, ILoggingService loggingService, ILocalizationContext localizationContext) : base(application) {
            this.LoggingService = loggingService;
            this.LocalizationContext = localizationContext;
        }

        /// <summary>
        /// Set only by the constructors of this class.
        /// </summary>
        private ILoggingService LoggingService { get; set; }
        /// <summary>
        /// Read by RenderDefinitionTypes for CurrentCultureCode.
        /// </summary>
        private ILocalizationContext LocalizationContext { get; set; }

        /// <summary>
        /// Convenience constructor for callers that have only the application name. It resolves
        /// ILoggingService and ILocalizationContext from ObjectFactory.Instance while building the
        /// chained call, before the main constructor body runs. It therefore relies on the
        /// container having both registered when the tree is created.
        /// </summary>
        public LoadSettings(string application): this(application, Infrastructure.ObjectFactory.Instance.Resolve<ILoggingService>(), ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ILocalizationContext>())
        {
        }

        /// <summary>
        /// Appends one JavaScript function per edit page to the shared builder. Each function name
        /// must match the name used in a node Action string further down. Example:
        /// RenderCountriesRoot emits javascript:openCountry(5), which calls the openCountry
        /// function built here with id 5. Functions built with GetFrameUrlWithId take an id, those
        /// built with GetFrameUrlWithIdAndParent take an id and a parentId, and those built with
        /// GetFrameUrl take nothing. The builder is passed by ref but only appended to, so its
        /// earlier contents are kept.
        /// </summary>
        public override void RenderJS(ref StringBuilder Javascript)
        {
            // Opens a definition's edit page; nodes from RenderDefinitions call it with their
            // DefinitionId.
            JavaScriptMethod openDefinition = new JavaScriptMethod("openDefinition", new[] { "id" });

            // The generated body navigates the frame to this page with the id argument attached,
            // through the GetFrameUrlWithId helper of the base tree.
            openDefinition.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdefinition.aspx"));

            Javascript.Append(openDefinition.GetScript());

            // Takes two parameters because RenderDefinitionFields passes the field id first and
            // the owning definition's id second, matching the id and parentId names given here.
            JavaScriptMethod openDefinitionField = new JavaScriptMethod("openDefinitionField", new[] { "id", "parentId" });

            openDefinitionField.AppendToBody(this.GetFrameUrlWithIdAndParent("/settings/definitions/editdefinitionfield.aspx"));

            Javascript.Append(openDefinitionField.GetScript());

            // Product definition nodes from RenderProductDefinitions call this with a
            // ProductDefinitionId.
            JavaScriptMethod openProductDefinition = new JavaScriptMethod("openProductDefinition", new[] { "id" });

            openProductDefinition.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editproductdefinition.aspx"));

            Javascript.Append(openProductDefinition.GetScript());

            // Product definition fields are opened by field id alone; unlike plain definition
            // fields, no parent id is passed.
            JavaScriptMethod openProductDefinitionField = new JavaScriptMethod("openProductDefinitionField", new[] { "id" });

            openProductDefinitionField.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editproductdefinitionfield.aspx"));

            Javascript.Append(openProductDefinitionField.GetScript());

            // The order-related editors start here: shipping method, payment method, country,
            // currency and order number series. Each is called from the leaf nodes of the matching
            // list under the orders container.
            JavaScriptMethod openShippingMethod = new JavaScriptMethod("openShippingMethod", new[] { "id" });

            openShippingMethod.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editshippingmethod.aspx"));

            Javascript.Append(openShippingMethod.GetScript());

            JavaScriptMethod openPaymentMethod = new JavaScriptMethod("openPaymentMethod", new[] { "id" });

            openPaymentMethod.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editpaymentmethod.aspx"));

            Javascript.Append(openPaymentMethod.GetScript());

            JavaScriptMethod openCountry = new JavaScriptMethod("openCountry", new[] { "id" });

            // The page path differs in letter case from the lower-case paths used elsewhere; it is
            // passed to the helper exactly as written.
            openCountry.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editCountry.aspx"));

            Javascript.Append(openCountry.GetScript());


            JavaScriptMethod openCurrency = new JavaScriptMethod("openCurrency", new[] { "id" });

            openCurrency.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editCurrency.aspx"));

            Javascript.Append(openCurrency.GetScript());

            JavaScriptMethod openOrderNumber = new JavaScriptMethod("openOrderNumber", new[] { "id" });

            openOrderNumber.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editOrderNumberSerie.aspx"));

            Javascript.Append(openOrderNumber.GetScript());

            // The email editors follow: profiles and types each take a single id.
            JavaScriptMethod openEmailProfile = new JavaScriptMethod("openEmailProfile", new[] { "id" });

            openEmailProfile.AppendToBody(this.GetFrameUrlWithId("/settings/email/editemailProfile.aspx"));

            Javascript.Append(openEmailProfile.GetScript());

            JavaScriptMethod openEmailType = new JavaScriptMethod("openEmailType", new[] { "id" });

            openEmailType.AppendToBody(this.GetFrameUrlWithId("/settings/email/editemailtype.aspx"));

            Javascript.Append(openEmailType.GetScript());

            // RenderEmailProfileTypes calls this with the email type id first and the id of the
            // enclosing email profile second.
            JavaScriptMethod openEmailProfileType = new JavaScriptMethod("openEmailProfileType", new[] { "id", "parentId" });

            openEmailProfileType.AppendToBody(this.GetFrameUrlWithIdAndParent("/settings/email/editEmailProfileType.aspx"));

            Javascript.Append(openEmailProfileType.GetScript());

            // Opens a price group's edit page; called by RenderPriceGroups with PriceGroupId.
            JavaScriptMethod openPriceGroup = new JavaScriptMethod("openPriceGroup", new[] { "id" });

            openPriceGroup.AppendToBody(this.GetFrameUrlWithId("/settings/catalog/editpricegroup.aspx"));

            Javascript.Append(openPriceGroup.GetScript());

            // Registered under the name uc_openDataType, and RenderDataTypeRoot uses that exact
            // name in its actions. The two names have to stay in step for clicks on data type
            // nodes to reach this function.
            JavaScriptMethod openDataType = new JavaScriptMethod("uc_openDataType", new[] { "id" });

            openDataType.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdatatype.aspx"));

            Javascript.Append(openDataType.GetScript());

            // Opens an enum value's edit page; called by RenderDataTypes with DataTypeEnumId.
            JavaScriptMethod openDataTypeEnum = new JavaScriptMethod("openDataTypeEnum", new[] { "id" });

            openDataTypeEnum.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editDataTypeEnum.aspx"));

            Javascript.Append(openDataTypeEnum.GetScript());

            // Opens a product relation type's edit page; called by RenderProductRelationTypes.
            JavaScriptMethod openProductRelationType = new JavaScriptMethod("openProductRelationType", new[] { "id" });

            openProductRelationType.AppendToBody(this.GetFrameUrlWithId("/settings/catalog/editproductrelationtype.aspx"));

            Javascript.Append(openProductRelationType.GetScript());

            // RenderUsers and RenderGroups pass a quoted user name or group ExternalId as "id".
            JavaScriptMethod openUserSecurity = new JavaScriptMethod("openUserSecurity", new[] { "id" });

            openUserSecurity.AppendToBody(this.GetFrameUrlWithId("/settings/security/EditUserAccess.aspx"));

            Javascript.Append(openUserSecurity.GetScript());

            // Receives a user group's escaped ExternalId as a quoted string from RenderGroups.
            JavaScriptMethod openUserGroupSecurity = new JavaScriptMethod("openUserGroupSecurity", new[] { "id" });

            openUserGroupSecurity.AppendToBody(this.GetFrameUrlWithId("/settings/security/EditUserGroupAccess.aspx"));

            Javascript.Append(openUserGroupSecurity.GetScript());

            // The remaining three functions take no arguments. The search node calls the search
            // settings function, the product definitions container calls the definitions overview,
            // and the root node's action calls the start page function.
            JavaScriptMethod openSearchSettings = new JavaScriptMethod("openSearchSettings");

            openSearchSettings.AppendToBody(this.GetFrameUrl("/settings/search/SearchSettings.aspx"));

            Javascript.Append(openSearchSettings.GetScript());

            JavaScriptMethod openProductDefinitionsGraph = new JavaScriptMethod("openProductDefinitionsGraph");

            openProductDefinitionsGraph.AppendToBody(this.GetFrameUrl("/settings/definitions/editdefinitionsOverview.aspx"));

            Javascript.Append(openProductDefinitionsGraph.GetScript());

            JavaScriptMethod openSettingsStartPage = new JavaScriptMethod("openSettingsStartPage");

            openSettingsStartPage.AppendToBody(this.GetFrameUrl("/Settings/SettingsStartPage.aspx"));

            Javascript.Append(openSettingsStartPage.GetScript());
        }



        /// <summary>
        /// Fills one level of the tree for the current node key. A user outside the Settings role
        /// gets nothing added. Otherwise CurrentNodeType selects the Render method for that level.
        /// Four leaf types add no children, and any other type without a case falls to default and
        /// renders the top-level containers.
        /// </summary>
        public override void Render(ref umbraco.cms.presentation.Trees.XmlTree tree)
        {
            // Resolved from ObjectFactory on each call rather than passed in through the
            // constructor like the other two services.
            var securityService = Infrastructure.ObjectFactory.Instance.Resolve<ISecurityService>();
            // The role is looked up by its exact name, Settings; CreateRootNode makes the same
            // check.
            if (!securityService.UserIsInRole(Role.SingleOrDefault(x => x.Name == "Settings")))
            {
                return;
            }

            // The whole dispatch runs inside the try. A failing query, a missing entity or an
            // unparsable key is therefore logged through a freshly constructed LoggingService and
            // swallowed. Nodes added before the failure stay in the tree.
            try{
            // Are we rendering a sub tree ?
            switch (CurrentNodeType)
            {
                // An empty key parses to Root and yields the six top-level containers.
                case SettingsNodeType.Root:
                    RenderSettings(tree);
                    break;
                case SettingsNodeType.ProductCatalogRoot:
                    RenderProductCatalogRoot(tree);
                    break;
                case SettingsNodeType.ProductDefinitionsRoot:
                    RenderProductDefinitions(tree);
                    break;
                // A ProductDefinition key with a real id lists that product definition's fields.
                // RenderDefinitionTypes also uses ProductDefinition_-1 as a NodeID, but that
                // node's Source key is ProductDefinitionsRoot_-1, so it reaches the case above.
                case SettingsNodeType.ProductDefinition:
                    RenderProductDefinitionFields(tree);
                    break;
                case SettingsNodeType.OrdersRoot:
                    RenderOrdersRoot(tree);
                    break;
                case SettingsNodeType.ShippingMethodsRoot:
                    RenderShippingMethodsRoot(tree);
                    break;
                case SettingsNodeType.PaymentMethodsRoot:
                    RenderPaymentMethodsRoot(tree);
                    break;
                case SettingsNodeType.CountriesRoot:
                    RenderCountriesRoot(tree);
                    break;
                case SettingsNodeType.CurrenciesRoot:
                    RenderCurrenciesRoot(tree);
                    break;
                case SettingsNodeType.OrderNumberSeriesRoot:
                    RenderOrderNumbersRoot(tree);
                    break;
                case SettingsNodeType.EmailRoot:
                    RenderEmailRoot(tree);
                    break;
                case SettingsNodeType.EmailProfileRoot:
                    RenderEmailProfiles(tree);
                    break;
                // EmailProfileType keys come from RenderEmailProfiles, whose Source pairs this
                // prefix with a profile id, so expanding a profile lists email types beneath it.
                case SettingsNodeType.EmailProfileType:
                    RenderEmailProfileTypes(tree);
                    break;
                case SettingsNodeType.EmailTypeRoot:
                    RenderEmailTypes(tree);
                    break;
                case SettingsNodeType.PriceGroupRoot:
                    RenderPriceGroups(tree);
                    break;
                // DataTypeRoot lists all data types; DataType means a single data type was
                // expanded, and its enum values are listed.
                case SettingsNodeType.DataTypeRoot:
                    RenderDataTypeRoot(tree);
                    break;
                case SettingsNodeType.DataType:
                    RenderDataTypes(tree);
                    break;
                case SettingsNodeType.ProductRelationTypesRoot:
                    RenderProductRelationTypes(tree);
                    break;
                // Definitions are three levels deep: DefinitionsRoot shows the definition types,
                // DefinitionType lists the definitions of one type, and Definition lists the
                // fields of one definition.
                case SettingsNodeType.DefinitionsRoot:
                    RenderDefinitionTypes(tree);
                    break;
                case SettingsNodeType.DefinitionType:
                    RenderDefinitions(tree);
                    break;
                case SettingsNodeType.Definition:
                    RenderDefinitionFields(tree);
                    break;
                // The security containers: the options level, then users and groups beneath it.
                case SettingsNodeType.SecurityOptionsRoot:
                    RenderSecurityOptions(tree);
                    break;
                case SettingsNodeType.UserSecurityRoot:
                    RenderUsers(tree);
                    break;
                case SettingsNodeType.GroupSecurityRoot:
                    RenderGroups(tree);
                    break;
                // Leaf node types: nothing is added below them.
                case SettingsNodeType.ProductDefinitionField:
                    break;
                case SettingsNodeType.ShippingMethod:
                    break;
                case SettingsNodeType.PaymentMethod:
                    break;
                case SettingsNodeType.DataTypeEnum:
                    break;
                // Any type without its own case renders the same six containers as Root.
                default:
                    RenderSettings(tree);
                    break;
            }
            } catch(Exception exception) { new ZenvaLix.Umbraco.Logging.LoggingService().Log<LoadSettings>(exception); }
        }

        /// <summary>
        /// Sets up the single root node of the Settings tree. Without the Settings role, the root
        /// keeps only its gear icons, is dimmed and marked childless, and returns before Text,
        /// NodeType, NodeID, Menu and Action are set. With the role, it gets a localized label, the
        /// refresh action and a click action that opens the start page.
        /// </summary>
        protected override void CreateRootNode(ref umbraco.cms.presentation.Trees.XmlTreeNode rootNode)
        {
            var securityService = Infrastructure.ObjectFactory.Instance.Resolve<ISecurityService>();

            if (!securityService.UserIsInRole(Role.SingleOrDefault(x => x.Name == "Settings")))
            {
                rootNode.Icon = this.GetIconUrl("gear.png");
                rootNode.OpenIcon = this.GetIconUrl("gear.png");
                // Dimming plus HasChildren = false shows the section as unavailable. Render makes
                // the same role check, so expanding the node would add nothing.
                rootNode.DimNode();
                rootNode.HasChildren = false;
                return;
            }
            // setup the default stuff

            rootNode.Text = GetLocalizedText("menu_settings_root");
            rootNode.Icon = this.GetIconUrl("gear.png");
            rootNode.OpenIcon = this.GetIconUrl("gear.png");
            // NodeType and NodeID here are fixed literals, not keys built by GetNodeIdentifier.
            rootNode.NodeType = "Settings_Root";
            rootNode.NodeID = "Settings";

            // add refresh
            rootNode.Menu = new List<IAction> { UmbracoActions.ActionRefresh.Instance };
            // Calls the no-argument openSettingsStartPage function that RenderJS defines.
            rootNode.Action = "javascript:openSettingsStartPage()";
        }

        /// <summary>
        /// Builds the key used for both NodeID and Source: the enum member's name, an underscore,
        /// then the id. Example: (OrdersRoot, -1) gives "OrdersRoot_-1", and (Country, 42) gives
        /// "Country_42". Containers that stand for no single entity use -1. GetSettingsTypeForNode
        /// reads back only the part before the underscore, so renaming an enum member changes every
        /// key built from it.
        /// </summary>
        private string GetNodeIdentifier(SettingsNodeType type, int entityId)
        {
            return String.Format("{0}_{1}", type, entityId);
        }

        /// <summary>
        /// Escapes a value for use inside a quoted script string literal.
        /// </summary>
        private static string EscapeForScriptString(string value)
        {
            // A null value comes back as null. The callers pass it to string.Format, which renders
            // a null argument as an empty string, so the action ends up with '' as its argument.
            if (value == null)
            {
                return value;
            }

            // Capacity starts at the input length; each escaped character adds five more
            // characters to the output.
            var builder = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c == '%' || c < ' ' || c == '\u2028' || c == '\u2029')
                {
                    // Each escaped character becomes a backslash-u escape with four lowercase hex
                    // digits. A C# char is one UTF-16 code unit, so four digits always fit.
                    builder.AppendFormat("\\u{0:x4}", (int)c);
                }
                else
                {
                    // Everything else, including non-ASCII letters and surrogate halves, is copied
                    // unchanged.
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Adds the six top-level children of the Settings root in display order: catalog, orders,
        /// email, definitions, security and search. Each container's Source is keyed with a node
        /// type and -1, so expanding it routes through Render to the method that lists its
        /// children. Every node except the catalog node gets a NodeType string. Labels come from
        /// GetLocalizedText, except the search node's label, which is the literal text Search.
        /// </summary>
        private void RenderSettings(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            // XmlTreeNode.Create(this) ties the new node to this tree; the properties set below
            // fill it in.
            umbraco.cms.presentation.Trees.XmlTreeNode newNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
            
            newNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductCatalogRoot, -1);
            
            newNode.Text = GetLocalizedText("menu_settings_catalog_root");
            newNode.Icon = this.GetIconUrl("box.png");
            newNode.OpenIcon = this.GetIconUrl("box.png");
            newNode.Menu = new List<IAction>();
            // ProductCatalogRoot_-1 routes to RenderProductCatalogRoot, which adds the price
            // groups and relation types containers.
            newNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ProductCatalogRoot, -1));
            newNode.HasChildren = true;

            // The top-level containers offer only Refresh.
            newNode.Menu.Add(UmbracoActions.ActionRefresh.Instance);
            tree.Add(newNode);

            umbraco.cms.presentation.Trees.XmlTreeNode ordersNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            ordersNode.NodeID = GetNodeIdentifier(SettingsNodeType.OrdersRoot, -1);

            ordersNode.Text = GetLocalizedText("menu_settings_orders_root");
            ordersNode.Icon = this.GetIconUrl("documents-stack.png");
            ordersNode.OpenIcon = this.GetIconUrl("documents-stack.png");
            ordersNode.Menu = new List<IAction>();
            ordersNode.NodeType = "settings_orders_root";
            // OrdersRoot_-1 routes to RenderOrdersRoot and its five order-related containers.
            ordersNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.OrdersRoot, -1));

            ordersNode.Menu.Add(UmbracoActions.ActionRefresh.Instance);
            ordersNode.HasChildren = true;
            tree.Add(ordersNode);



            umbraco.cms.presentation.Trees.XmlTreeNode emailNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            emailNode.NodeID = GetNodeIdentifier(SettingsNodeType.EmailRoot, -1);

            emailNode.Text = GetLocalizedText("menu_settings_email_root");
            emailNode.Icon = this.GetIconUrl("mails-stack.png");
            emailNode.OpenIcon = this.GetIconUrl("mails-stack.png");
            emailNode.Menu = new List<IAction>();
            emailNode.NodeType = "settings_orders_emails_root";
            // EmailRoot_-1 routes to RenderEmailRoot and its profiles and types containers.
            emailNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.EmailRoot, -1));

            emailNode.Menu.Add(UmbracoActions.ActionRefresh.Instance);
            emailNode.HasChildren = true;
            tree.Add(emailNode);




            umbraco.cms.presentation.Trees.XmlTreeNode definitionNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            definitionNode.NodeID = GetNodeIdentifier(SettingsNodeType.DefinitionsRoot, -1);

            definitionNode.Text = GetLocalizedText("menu_settings_definition_root");
            definitionNode.Icon = this.GetIconUrl("maps-stack.png");
            definitionNode.OpenIcon = this.GetIconUrl("maps-stack.png");
            definitionNode.Menu = new List<IAction>();
            definitionNode.NodeType = "settings_orders_definitions_root";
            // DefinitionsRoot_-1 routes to RenderDefinitionTypes.
            definitionNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.DefinitionsRoot, -1));

            definitionNode.Menu.Add(UmbracoActions.ActionRefresh.Instance);
            definitionNode.HasChildren = true;
            tree.Add(definitionNode);


            umbraco.cms.presentation.Trees.XmlTreeNode securityNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            // The NodeID uses the UserSecurityRoot key, but the Source below uses
            // SecurityOptionsRoot. Expanding this node therefore runs RenderSecurityOptions, which
            // adds the user and group containers.
            securityNode.NodeID = GetNodeIdentifier(SettingsNodeType.UserSecurityRoot, -1);

            securityNode.Text = GetLocalizedText("menu_settings_security_root");
            securityNode.Icon = this.GetIconUrl("lock.png");
            securityNode.OpenIcon = this.GetIconUrl("lock.png");
            securityNode.Action = "javascript:openDefaultPage()";
            securityNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.SecurityOptionsRoot, -1));
            securityNode.NodeType = "menu_settings_userSecurity_root";
            securityNode.Menu = new List<IAction> { UmbracoActions.ActionRefresh.Instance }; ;
            securityNode.HasChildren = true;
            tree.Add(securityNode);

            umbraco.cms.presentation.Trees.XmlTreeNode searchNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            searchNode.NodeID = GetNodeIdentifier(SettingsNodeType.Search, -1);
            searchNode.Text = "Search";
            searchNode.Action = "javascript:openSearchSettings()";
            searchNode.Icon = this.GetIconUrl("magnifier.png");
            searchNode.OpenIcon = this.GetIconUrl("magnifier.png");
            searchNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.Search, -1));
            searchNode.NodeType = "search_root";
            // HasChildren is false, so the search node shows as a leaf even though it has a
            // Source; clicking it opens the search settings page.
            searchNode.HasChildren = false;
            tree.Add(searchNode);
        }

        /// <summary>
        /// Fills the definitions container. A fixed product definitions node comes first, then one
        /// node per non-deleted definition type ordered by SortOrder, then the data types node.
        /// Each of these nodes offers New, a separator and Refresh.
        /// </summary>
        private void RenderDefinitionTypes(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            umbraco.cms.presentation.Trees.XmlTreeNode productDefinitionNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
            // The NodeID uses the ProductDefinition prefix, but the Source uses
            // ProductDefinitionsRoot, so expanding this node runs RenderProductDefinitions and
            // lists the product definitions.
            productDefinitionNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductDefinition, -1);
            productDefinitionNode.Text = GetLocalizedText("menu_settings_definition_definitions_products");
            productDefinitionNode.Icon = this.GetIconUrl("map.png");
            productDefinitionNode.OpenIcon = this.GetIconUrl("map.png");
            // Clicking this node opens the definitions overview page rather than a single
            // definition.
            productDefinitionNode.Action = "javascript:openProductDefinitionsGraph()";
            productDefinitionNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            productDefinitionNode.NodeType = "settings_definitions_product";
            productDefinitionNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ProductDefinitionsRoot, -1));
            productDefinitionNode.HasChildren = true;

            tree.Add(productDefinitionNode);

            // Deleted definition types are left out, and the rest keep their configured SortOrder.
            var definitionTypes = DefinitionType.All().Where(x => !x.Deleted).OrderBy(x=>x.SortOrder);
            foreach (var definitionType in definitionTypes)
            {
                // Looks up the display name for the current culture code from LocalizationContext.
                var localizedText = definitionType.GetDescription(this.LocalizationContext.CurrentCultureCode).DisplayName;
                umbraco.cms.presentation.Trees.XmlTreeNode definitionNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                definitionNode.NodeID = GetNodeIdentifier(SettingsNodeType.DefinitionType, definitionType.DefinitionTypeId);
                // Falls back to the stored Name when the localized name is null or empty. Example:
                // a type with no description text for the current culture shows its Name.
                definitionNode.Text = string.IsNullOrEmpty(localizedText)?definitionType.Name : localizedText;
                definitionNode.Icon = this.GetIconUrl("map.png");
                definitionNode.OpenIcon = this.GetIconUrl("map.png");
                definitionNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
                definitionNode.NodeType = "settings_definitions_definitionType";
                // DefinitionType_{id} routes to RenderDefinitions, which lists the definitions of
                // this type.
                definitionNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.DefinitionType, definitionType.DefinitionTypeId));
                definitionNode.HasChildren = true;

                tree.Add(definitionNode);
            }
            umbraco.cms.presentation.Trees.XmlTreeNode dataTypeNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
            dataTypeNode.NodeID = GetNodeIdentifier(SettingsNodeType.DataTypeRoot, -1);
            dataTypeNode.Text = GetLocalizedText("menu_settings_definition_datatypes");
            dataTypeNode.Icon = this.GetIconUrl("ui-scroll-pane-list.png");
            dataTypeNode.OpenIcon = this.GetIconUrl("ui-scroll-pane-list.png");
            dataTypeNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            dataTypeNode.NodeType = "settings_definitions_datatypes_root";
            // DataTypeRoot_-1 routes to RenderDataTypeRoot.
            dataTypeNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.DataTypeRoot, -1));
            dataTypeNode.HasChildren = true;
            tree.Add(dataTypeNode);
        }

        /// <summary>
        /// Lists the definitions whose definition type id equals CurrentId, ordered by SortOrder. A
        /// definition becomes expandable only when it has at least one field; otherwise it has no
        /// Source and shows as a leaf.
        /// </summary>
        private void RenderDefinitions(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var defintions = Definition.All().Where(x=>x.DefinitionType.DefinitionTypeId == this.CurrentId).OrderBy(x=>x.SortOrder);

            umbraco.cms.presentation.Trees.XmlTreeNode definitionNode;

            foreach(var definition in defintions)
            {
                definitionNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                definitionNode.NodeID = GetNodeIdentifier(SettingsNodeType.Definition, definition.DefinitionId);
                definitionNode.Text = definition.Name;
                // The action passes the definition id to openDefinition. Example: definition 9
                // gives javascript:openDefinition(9).
                definitionNode.Action = string.Format("javascript:openDefinition({0})", definition.DefinitionId);
                definitionNode.Icon = this.GetIconUrl("map.png");
                definitionNode.OpenIcon = this.GetIconUrl("map.png");
                definitionNode.NodeType = "settings_definitions_definition";
                // The menu holds New, two separators, the two sort actions, another separator and
                // Refresh. Delete is appended after Refresh only for definitions that are not
                // BuiltIn, so built-in definitions offer no delete in the tree.
                definitionNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ContextMenuSeperator.Instance, DefinitionRelationsSortAction.Instance, DefinitionFieldsSortAction.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
                if (!definition.BuiltIn)
                {
                    definitionNode.Menu.Add(UmbracoActions.ActionDelete.Instance);
                }

                if (definition.DefinitionFields.Any()) {
                    // Definition_{id} routes to RenderDefinitionFields for this definition.
                    definitionNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.Definition, definition.DefinitionId));
                    definitionNode.HasChildren = true;
                }
                tree.Add(definitionNode);
                
            }
        }

        /// <summary>
        /// Lists non-deleted product definitions ordered by SortOrder. Unlike plain definitions,
        /// every product definition offers Delete, placed before the two sort actions.
        /// </summary>
        private void RenderProductDefinitions(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var productDefinitions = ProductDefinition.Find(x => !x.Deleted).OrderBy(x=>x.SortOrder);

            umbraco.cms.presentation.Trees.XmlTreeNode productDefinitionNode;

            foreach (var productDefinition in productDefinitions)
            {
                productDefinitionNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                productDefinitionNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductDefinition, productDefinition.ProductDefinitionId);
                productDefinitionNode.Text = productDefinition.Name;
                productDefinitionNode.Action = string.Format("javascript:openProductDefinition({0})", productDefinition.ProductDefinitionId);
                productDefinitionNode.Icon = this.GetIconUrl("map.png");
                productDefinitionNode.OpenIcon = this.GetIconUrl("map.png");
                productDefinitionNode.NodeType = "settings_catalog_productdefinition";
                productDefinitionNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionDelete.Instance, UmbracoActions.ContextMenuSeperator.Instance, ProductDefinitionRelationsSortAction.Instance, ProductDefinitionFieldsSortAction.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
                
                // Any() counts every entry in ProductDefinitionFields. A definition therefore
                // expands whenever it has any field, and RenderProductDefinitionFields then
                // filters the deleted ones out of the listing.
                if (productDefinition.ProductDefinitionFields.Any())
                {
                    productDefinitionNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ProductDefinition, productDefinition.ProductDefinitionId));
                    productDefinitionNode.HasChildren = true;
                }
                tree.Add(productDefinitionNode);

            }
        }

        /// <summary>
        /// Lists the fields of the definition whose id equals CurrentId, ordered by SortOrder.
        /// </summary>
        private void RenderDefinitionFields(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var definitionFields = DefinitionField.Find(x=>x.Definition.DefinitionId == CurrentId).OrderBy(x=>x.SortOrder);

            umbraco.cms.presentation.Trees.XmlTreeNode fieldNode;

            foreach (var definitionField in definitionFields)
            {
                fieldNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                // Field nodes use the DefinitionField prefix. That type has no case in Render, so
                // their keys are not used to expand anything.
                fieldNode.NodeID = GetNodeIdentifier(SettingsNodeType.DefinitionField, definitionField.DefinitionFieldId);
                fieldNode.Text = definitionField.Name;
                // Passes two arguments, the field id and then the owning definition id, matching
                // openDefinitionField(id, parentId). Example: field 14 on definition 3 gives
                // javascript:openDefinitionField(14, 3).
                fieldNode.Action = string.Format("javascript:openDefinitionField({0}, {1})", definitionField.DefinitionFieldId, definitionField.Definition.DefinitionId);
                // The icon comes from the field's data type through GetIcon. Fields that are not
                // rendered in the editor are dimmed but still listed.
                fieldNode.Icon = this.GetIconUrl(definitionField.DataType.GetIcon());
                if (!definitionField.RenderInEditor)
                {
                    fieldNode.DimNode();
                }
                fieldNode.OpenIcon = this.GetIconUrl(definitionField.DataType.GetIcon());
                fieldNode.NodeType = "settings_definitions_field";
                fieldNode.Menu = new List<IAction>();
                // Built-in fields get an empty menu; all others get only Delete.
                if (!definitionField.BuiltIn)
                {
                    fieldNode.Menu.Add(UmbracoActions.ActionDelete.Instance);
                }
                tree.Add(fieldNode);
            }
        }

        /// <summary>
        /// Lists the fields of the product definition whose id equals CurrentId. SingleOrDefault
        /// yields null when no definition matches, and the next statement then throws; Render's
        /// catch logs that, and this level stays empty.
        /// </summary>
        private void RenderProductDefinitionFields(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var definition = ProductDefinition.SingleOrDefault(def => def.ProductDefinitionId == CurrentId);
            // The join pairs each field with the entry of DataType.All() equal to its DataType,
            // then keeps only pairs where neither the field nor the data type is deleted. A field
            // whose data type is not among DataType.All() drops out of the join entirely.
            var definitionFields = definition.ProductDefinitionFields
                .Join(DataType.All(),
                    field => field.DataType,
                    dataType => dataType,
                    (field, dataType) => new { field, dataType })
                .Where(e => !e.field.Deleted && !e.dataType.Deleted)
                .Select(e => e.field);


            umbraco.cms.presentation.Trees.XmlTreeNode fieldNode;

            // Ordering by SortOrder is applied after the deleted entries have been filtered out.
            foreach (var definitionField in definitionFields.OrderBy(x=>x.SortOrder))
            {
                fieldNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                fieldNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductDefinitionField, definitionField.ProductDefinitionFieldId);
                fieldNode.Text = definitionField.Name;
                // Product definition fields are opened by field id alone, matching the
                // one-parameter openProductDefinitionField.
                fieldNode.Action = string.Format("javascript:openProductDefinitionField({0})", definitionField.ProductDefinitionFieldId);
                fieldNode.Icon = this.GetIconUrl(definitionField.DataType.GetIcon());
                if(!definitionField.RenderInEditor)
                {
                    fieldNode.DimNode();
                }
                fieldNode.OpenIcon = this.GetIconUrl(definitionField.DataType.GetIcon());
                fieldNode.NodeType = "settings_catalog_productdefinition_field";
                // Every product definition field offers Delete; there is no BuiltIn check here.
                fieldNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(fieldNode);
            }



        }

        /// <summary>
        /// Lists every non-deleted data type in the order DataType.All() yields them; no sort is
        /// applied. Data types that have enum values get a Source keyed DataType_{id}, which Render
        /// sends to RenderDataTypes.
        /// </summary>
        private void RenderDataTypeRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {

            var dataTypes = DataType.All().Where(x => !x.Deleted);

            umbraco.cms.presentation.Trees.XmlTreeNode dataTypeNode;

            foreach (var dataType in dataTypes)
            {
                dataTypeNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                dataTypeNode.NodeID = GetNodeIdentifier(SettingsNodeType.DataType, dataType.DataTypeId);
                // Labeled by TypeName; the icon comes from the data type's GetIcon.
                dataTypeNode.Text = dataType.TypeName;
                // Uses the uc_ prefixed function name that RenderJS registers for the data type
                // editor.
                dataTypeNode.Action = string.Format("javascript:uc_openDataType({0})", dataType.DataTypeId);
                dataTypeNode.Icon = this.GetIconUrl(dataType.GetIcon());
                dataTypeNode.OpenIcon = this.GetIconUrl(dataType.GetIcon());
                dataTypeNode.NodeType = "settings_definitions_datatype";
                // DataTypeEnums is checked without a Deleted filter, so a data type whose enum
                // values are all deleted still expands, and RenderDataTypes then lists none.
                if (dataType.DataTypeEnums.Any())
                {
                    dataTypeNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.DataType, dataType.DataTypeId));
                    dataTypeNode.HasChildren = true;
                }
                // Built-in data types get an empty menu. Other data types start with Delete. For
                // the Enum and EnumMultiSelect definitions, New is inserted in front and a
                // separator and Refresh are appended, giving New, Delete, separator, Refresh. Any
                // other custom data type keeps Delete alone.
                if (!dataType.BuiltIn)
                {
                    dataTypeNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                    // Matched by exact, case-sensitive definition name.
                    if (dataType.DefinitionName == "Enum" || dataType.DefinitionName == "EnumMultiSelect")
                    {
                        dataTypeNode.Menu.Insert(0, UmbracoActions.ActionNew.Instance);
                        dataTypeNode.Menu.Add(UmbracoActions.ContextMenuSeperator.Instance);
                        dataTypeNode.Menu.Add(UmbracoActions.ActionRefresh.Instance);
                    }
                }
                else
                {
                    dataTypeNode.Menu = new List<IAction> { };
                }
                tree.Add(dataTypeNode);
            }
        }

        /// <summary>
        /// Lists the non-deleted enum values of the data type whose id equals CurrentId, ordered by
        /// SortOrder.
        /// </summary>
        private void RenderDataTypes(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var dataTypeEnums =
                DataTypeEnum.All().Where(dataTypeEnum => dataTypeEnum.DataType.DataTypeId == CurrentId && !dataTypeEnum.Deleted).OrderBy(dataTypeEnum => dataTypeEnum.SortOrder);
            umbraco.cms.presentation.Trees.XmlTreeNode dataTypeEnumNode;
            foreach (var dataTypeEnum in dataTypeEnums)
            {
                dataTypeEnumNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                dataTypeEnumNode.NodeID = GetNodeIdentifier(SettingsNodeType.DataTypeEnum, dataTypeEnum.DataTypeEnumId);
                // Each enum value is labeled with its Value text; every one is a leaf that offers
                // Delete.
                dataTypeEnumNode.Text = dataTypeEnum.Value;
                dataTypeEnumNode.Action = string.Format("javascript:openDataTypeEnum({0})", dataTypeEnum.DataTypeEnumId);
                dataTypeEnumNode.Icon = this.GetIconUrl("ui-button.png");
                dataTypeEnumNode.OpenIcon = this.GetIconUrl("ui-button.png");
                dataTypeEnumNode.NodeType = "settings_definitions_datatype_enum";
                dataTypeEnumNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(dataTypeEnumNode);

            }
        }

        /// <summary>
        /// The catalog node holds two containers: price groups and product relation types.
        /// </summary>
        private void RenderProductCatalogRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            umbraco.cms.presentation.Trees.XmlTreeNode priceGroupsNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            priceGroupsNode.NodeID = GetNodeIdentifier(SettingsNodeType.PriceGroupRoot, -1);

            priceGroupsNode.Text = GetLocalizedText("menu_settings_catalog_pricegroups");
            priceGroupsNode.Icon = this.GetIconUrl("money-coin.png");
            priceGroupsNode.OpenIcon = this.GetIconUrl("money-coin.png");
            priceGroupsNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            priceGroupsNode.NodeType = "settings_catalog_pricegroups_root";
            // PriceGroupRoot_-1 routes to RenderPriceGroups.
            priceGroupsNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.PriceGroupRoot, -1));
            priceGroupsNode.HasChildren = true;
            tree.Add(priceGroupsNode);

            umbraco.cms.presentation.Trees.XmlTreeNode productRelationTypesNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            productRelationTypesNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductRelationTypesRoot, -1);

            productRelationTypesNode.Text = GetLocalizedText("menu_settings_catalog_productrelationtypes");
            productRelationTypesNode.Icon = this.GetIconUrl("product_relation_root.png");
            productRelationTypesNode.OpenIcon = this.GetIconUrl("product_relation_root.png");
            productRelationTypesNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            productRelationTypesNode.NodeType = "settings_catalog_productrelationtypes_root";
            // ProductRelationTypesRoot_-1 routes to RenderProductRelationTypes.
            productRelationTypesNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ProductRelationTypesRoot, -1));
            productRelationTypesNode.HasChildren = true;
            tree.Add(productRelationTypesNode);
        }

        /// <summary>
        /// Lists non-deleted price groups ordered by Name. Each opens with its PriceGroupId and
        /// offers only Delete.
        /// </summary>
        private void RenderPriceGroups(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var priceGroups = PriceGroup.All().Where(p=>!p.Deleted).OrderBy(p=>p.Name);

            umbraco.cms.presentation.Trees.XmlTreeNode priceGroupNode;

            foreach (var priceGroup in priceGroups)
            {
                priceGroupNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                priceGroupNode.NodeID = GetNodeIdentifier(SettingsNodeType.PriceGroup, priceGroup.PriceGroupId);
                priceGroupNode.Text = priceGroup.Name;
                priceGroupNode.Action = string.Format("javascript:openPriceGroup({0})", priceGroup.PriceGroupId);
                priceGroupNode.Icon = this.GetIconUrl("money.png");
                priceGroupNode.OpenIcon = this.GetIconUrl("money.png");
                priceGroupNode.NodeType = "settings_catalog_pricegroups_pricegroup";
                priceGroupNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(priceGroupNode);
            }
        }

        /// <summary>
        /// Lists every product relation type returned by ProductRelationType.All(), ordered by
        /// Name. Each is a leaf that offers Delete.
        /// </summary>
        private void RenderProductRelationTypes(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var productRelationTypes = ProductRelationType.All().OrderBy(p => p.Name);

            umbraco.cms.presentation.Trees.XmlTreeNode productRelationTypeNode;

            foreach (var productRelationType in productRelationTypes)
            {
                productRelationTypeNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                productRelationTypeNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductRelationType, productRelationType.ProductRelationTypeId);
                productRelationTypeNode.Text = productRelationType.Name;
                productRelationTypeNode.Action = string.Format("javascript:openProductRelationType({0})", productRelationType.ProductRelationTypeId);
                productRelationTypeNode.Icon = this.GetIconUrl("product_relation.png");
                productRelationTypeNode.OpenIcon = this.GetIconUrl("product_relation.png");
                productRelationTypeNode.NodeType = "settings_catalog_productrelationtype";
                productRelationTypeNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(productRelationTypeNode);
            }
        }

        /// <summary>
        /// Adds the five order-related containers: shipping methods, payment methods, countries,
        /// currencies and order number series. Each offers New, a separator and Refresh. Each
        /// container's Source key routes to the Render method that lists its entities.
        /// </summary>
        private void RenderOrdersRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {

            // setup new node
            umbraco.cms.presentation.Trees.XmlTreeNode shippingMethodsNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            shippingMethodsNode.NodeID = GetNodeIdentifier(SettingsNodeType.ShippingMethodsRoot, -1);

            shippingMethodsNode.Text = GetLocalizedText("menu_settings_orders_shippingmethods");
            shippingMethodsNode.Icon = this.GetIconUrl("lorry.png");
            shippingMethodsNode.OpenIcon = this.GetIconUrl("lorry.png");
            shippingMethodsNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            shippingMethodsNode.NodeType = "settings__orders_shippingmethods_root";
            // ShippingMethodsRoot_-1 routes to RenderShippingMethodsRoot.
            shippingMethodsNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ShippingMethodsRoot, -1));
            shippingMethodsNode.HasChildren = true;
            tree.Add(shippingMethodsNode);

            umbraco.cms.presentation.Trees.XmlTreeNode paymentMethodsNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            paymentMethodsNode.NodeID = GetNodeIdentifier(SettingsNodeType.PaymentMethodsRoot, -1);

            paymentMethodsNode.Text = GetLocalizedText("menu_settings_orders_paymentmethods");
            paymentMethodsNode.Icon = this.GetIconUrl("credit-cards.png");
            paymentMethodsNode.OpenIcon = this.GetIconUrl("credit-cards.png");
            paymentMethodsNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            paymentMethodsNode.NodeType = "settings_order_paymentmethods_root";
            // PaymentMethodsRoot_-1 routes to RenderPaymentMethodsRoot.
            paymentMethodsNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.PaymentMethodsRoot, -1));
            paymentMethodsNode.HasChildren = true;
            tree.Add(paymentMethodsNode);

            umbraco.cms.presentation.Trees.XmlTreeNode countriesNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            countriesNode.NodeID = GetNodeIdentifier(SettingsNodeType.CountriesRoot, -1);

            countriesNode.Text = GetLocalizedText("menu_settings_orders_countries");
            countriesNode.Icon = this.GetIconUrl("globe-green.png");
            countriesNode.OpenIcon = this.GetIconUrl("globe-green.png");
            countriesNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            countriesNode.NodeType = "settings_orders_countries_root";
            // CountriesRoot_-1 routes to RenderCountriesRoot.
            countriesNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.CountriesRoot, -1));
            countriesNode.HasChildren = true;
            tree.Add(countriesNode);

            umbraco.cms.presentation.Trees.XmlTreeNode currenciesNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            currenciesNode.NodeID = GetNodeIdentifier(SettingsNodeType.CurrenciesRoot, -1);

            currenciesNode.Text = GetLocalizedText("menu_settings_orders_currencies");
            currenciesNode.Icon = this.GetIconUrl("currency-euro.png");
            currenciesNode.OpenIcon = this.GetIconUrl("currency-euro.png");
            currenciesNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            currenciesNode.NodeType = "settings_orders_currencies";
            // CurrenciesRoot_-1 routes to RenderCurrenciesRoot.
            currenciesNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.CurrenciesRoot, -1));
            currenciesNode.HasChildren = true;
            tree.Add(currenciesNode);

            umbraco.cms.presentation.Trees.XmlTreeNode orderNumbersNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            orderNumbersNode.NodeID = GetNodeIdentifier(SettingsNodeType.OrderNumberSeriesRoot, -1);

            orderNumbersNode.Text = GetLocalizedText("menu_settings_orders_ordernumbers");
            orderNumbersNode.Icon = this.GetIconUrl("counter.png");
            orderNumbersNode.OpenIcon = this.GetIconUrl("counter.png");
            orderNumbersNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            orderNumbersNode.NodeType = "settings_orders_ordernumbersseries_root";
            // OrderNumberSeriesRoot_-1 routes to RenderOrderNumbersRoot.
            orderNumbersNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.OrderNumberSeriesRoot, -1));
            orderNumbersNode.HasChildren = true;
            tree.Add(orderNumbersNode);
        }

        /// <summary>
        /// Lists non-deleted shipping methods ordered by Name. ShippingMethod keys are leaves in
        /// Render's switch, so nothing expands beneath them.
        /// </summary>
        private void RenderShippingMethodsRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var shippingMethods = ShippingMethod.Find(shippingMethod => !shippingMethod.Deleted).OrderBy(s => s.Name);

            umbraco.cms.presentation.Trees.XmlTreeNode shippingMethodNode;

            foreach (var shippingMethod in shippingMethods)
            {
                shippingMethodNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                shippingMethodNode.NodeID = GetNodeIdentifier(SettingsNodeType.ShippingMethod, shippingMethod.ShippingMethodId);
                shippingMethodNode.Text = shippingMethod.Name;
                // Example: shipping method 6 gives javascript:openShippingMethod(6).
                shippingMethodNode.Action = string.Format("javascript:openShippingMethod({0})", shippingMethod.ShippingMethodId);
                shippingMethodNode.Icon = this.GetIconUrl("lorry_go.png");
                shippingMethodNode.OpenIcon = this.GetIconUrl("lorry_go.png");
                shippingMethodNode.NodeType = "settings_orders__shippingmethods_shippingmethod";
                shippingMethodNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(shippingMethodNode);
            }
        }

        /// <summary>
        /// Lists non-deleted payment methods ordered by Name, each a leaf offering Delete.
        /// </summary>
        private void RenderPaymentMethodsRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var paymentMethods = PaymentMethod.Find(paymentMethod => !paymentMethod.Deleted).OrderBy(p => p.Name);

            umbraco.cms.presentation.Trees.XmlTreeNode paymentMethodNode;

            foreach (var paymentMethod in paymentMethods)
            {
                paymentMethodNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                paymentMethodNode.NodeID = GetNodeIdentifier(SettingsNodeType.PaymentMethod, paymentMethod.PaymentMethodId);
                paymentMethodNode.Text = paymentMethod.Name;
                paymentMethodNode.Action = string.Format("javascript:openPaymentMethod({0})", paymentMethod.PaymentMethodId);
                paymentMethodNode.Icon = this.GetIconUrl("credit-card-green.png");
                paymentMethodNode.OpenIcon = this.GetIconUrl("credit-card-green.png");
                paymentMethodNode.NodeType = "settings_orders_paymentmethods_paymentmethod";
                paymentMethodNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                // Disabled payment methods stay in the list but are dimmed.
                if (!paymentMethod.Enabled) {
                    paymentMethodNode.DimNode();
                }
                tree.Add(paymentMethodNode);
            }
        }

        /// <summary>
        /// Lists non-deleted countries ordered by Name, each opening by CountryId and offering
        /// Delete.
        /// </summary>
        private void RenderCountriesRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var countries = Country.All().Where(c => !c.Deleted).OrderBy(c => c.Name);

            umbraco.cms.presentation.Trees.XmlTreeNode countryNode;

            foreach (var country in countries)
            {
                countryNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                countryNode.NodeID = GetNodeIdentifier(SettingsNodeType.Country, country.CountryId);
                countryNode.Text = country.Name;
                countryNode.Action = string.Format("javascript:openCountry({0})", country.CountryId);
                countryNode.Icon = this.GetIconUrl("globe-medium-green.png");
                countryNode.OpenIcon = this.GetIconUrl("globe-medium-green.png");
                countryNode.NodeType = "settings_orders_countries_country";
                countryNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(countryNode);
            }
        }

        /// <summary>
        /// Currencies are sorted and labeled by ISOCode rather than by a name.
        /// </summary>
        private void RenderCurrenciesRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var currencies = Currency.All().Where(c => !c.Deleted).OrderBy(c => c.ISOCode);

            umbraco.cms.presentation.Trees.XmlTreeNode currencyNode;

            foreach (var currency in currencies)
            {
                currencyNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                currencyNode.NodeID = GetNodeIdentifier(SettingsNodeType.Currency, currency.CurrencyId);
                currencyNode.Text = currency.ISOCode;
                // The action uses CurrencyId, not the ISO code shown as the label.
                currencyNode.Action = string.Format("javascript:openCurrency({0})", currency.CurrencyId);
                currencyNode.Icon = this.GetIconUrl("money--arrow.png");
                currencyNode.OpenIcon = this.GetIconUrl("money--arrow.png");
                currencyNode.NodeType = "settings_orders_currencies_currency";
                currencyNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(currencyNode);
            }
        }

        /// <summary>
        /// Lists non-deleted order number series ordered by OrderNumberName, and uses the same name
        /// as the label.
        /// </summary>
        private void RenderOrderNumbersRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {

            var orderNumbersSeries = OrderNumberSerie.All().Where(on => !on.Deleted).OrderBy(on => on.OrderNumberName);

            umbraco.cms.presentation.Trees.XmlTreeNode orderNumberSeriesNode;

            foreach (var orderNumberSeries in orderNumbersSeries)
            {
                orderNumberSeriesNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                orderNumberSeriesNode.NodeID = GetNodeIdentifier(SettingsNodeType.OrderNumberSeries, orderNumberSeries.OrderNumberId);
                orderNumberSeriesNode.Text = orderNumberSeries.OrderNumberName;
                // The series is opened by its OrderNumberId.
                orderNumberSeriesNode.Action = string.Format("javascript:openOrderNumber({0})", orderNumberSeries.OrderNumberId);
                orderNumberSeriesNode.Icon = this.GetIconUrl("counter-count-up.png");
                orderNumberSeriesNode.OpenIcon = this.GetIconUrl("counter-count-up.png");
                orderNumberSeriesNode.NodeType = "settings_orders_ordernumbersseries_ordernumberserie";
                orderNumberSeriesNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(orderNumberSeriesNode);
            }
        }

        /// <summary>
        /// Adds the two email containers, profiles and types, each offering New, a separator and
        /// Refresh.
        /// </summary>
        private void RenderEmailRoot(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            // setup new node
            umbraco.cms.presentation.Trees.XmlTreeNode emailProfilesNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            emailProfilesNode.NodeID = GetNodeIdentifier(SettingsNodeType.EmailProfileRoot, -1);

            emailProfilesNode.Text = GetLocalizedText("menu_settings_email_profiles");
            emailProfilesNode.Icon = this.GetIconUrl("mail-open-table.png");
            emailProfilesNode.OpenIcon = this.GetIconUrl("mail-open-table.png");
            emailProfilesNode.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            emailProfilesNode.NodeType = "settings_orders_emails_profiles_root";
            // EmailProfileRoot_-1 routes to RenderEmailProfiles.
            emailProfilesNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.EmailProfileRoot, -1));
            emailProfilesNode.HasChildren = true;
            tree.Add(emailProfilesNode);

            umbraco.cms.presentation.Trees.XmlTreeNode emailTypes = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            emailTypes.NodeID = GetNodeIdentifier(SettingsNodeType.EmailTypeRoot, -1);

            emailTypes.Text = GetLocalizedText("menu_settings_email_types");
            emailTypes.Icon = this.GetIconUrl("mails.png");
            emailTypes.OpenIcon = this.GetIconUrl("mails.png");
            emailTypes.Menu = new List<IAction> { UmbracoActions.ActionNew.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
            emailTypes.NodeType = "settings_orders_emails_types_root";
            // EmailTypeRoot_-1 routes to RenderEmailTypes.
            emailTypes.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.EmailTypeRoot, -1));
            emailTypes.HasChildren = true;
            tree.Add(emailTypes);
        }

        /// <summary>
        /// Lists non-deleted email profiles ordered by Name. Every profile is expandable and offers
        /// Delete, a separator and Refresh.
        /// </summary>
        private void RenderEmailProfiles(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var emailProfiles = EmailProfile.Find(profile => !profile.Deleted).OrderBy(t => t.Name);

            umbraco.cms.presentation.Trees.XmlTreeNode emailProfileNode;

            foreach (var emailProfile in emailProfiles)
            {
                emailProfileNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                emailProfileNode.NodeID = GetNodeIdentifier(SettingsNodeType.EmailProfile, emailProfile.EmailProfileId);
                emailProfileNode.Text = emailProfile.Name;
                emailProfileNode.Action = string.Format("javascript:openEmailProfile({0})", emailProfile.EmailProfileId);
                emailProfileNode.Icon = this.GetIconUrl("mails.png");
                emailProfileNode.OpenIcon = this.GetIconUrl("mails.png");
                emailProfileNode.NodeType = "settings_orders_emails_profile";
                // The Source key pairs the EmailProfileType prefix with the profile's id, so
                // expanding a profile runs RenderEmailProfileTypes. Example: profile 4 gets the
                // Source key EmailProfileType_4.
                emailProfileNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.EmailProfileType, emailProfile.EmailProfileId));
                emailProfileNode.HasChildren = true;
                emailProfileNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance, UmbracoActions.ContextMenuSeperator.Instance, UmbracoActions.ActionRefresh.Instance };
                tree.Add(emailProfileNode);
            }
        }

        /// <summary>
        /// Lists non-deleted email types ordered by Name, each a leaf offering only Delete.
        /// </summary>
        private void RenderEmailTypes(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var emailTypes = EmailType.Find(type => !type.Deleted).OrderBy(t => t.Name);

            umbraco.cms.presentation.Trees.XmlTreeNode emailTypeNode;

            foreach (var emailType in emailTypes)
            {
                emailTypeNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                emailTypeNode.NodeID = GetNodeIdentifier(SettingsNodeType.EmailType, emailType.EmailTypeId);
                emailTypeNode.Text = emailType.Name;
                emailTypeNode.Action = string.Format("javascript:openEmailType({0})", emailType.EmailTypeId);
                emailTypeNode.Icon = this.GetIconUrl("mail.png");
                emailTypeNode.OpenIcon = this.GetIconUrl("mail.png");
                emailTypeNode.NodeType = "settings_orders_emails_type";
                emailTypeNode.Menu = new List<IAction> { UmbracoActions.ActionDelete.Instance };
                tree.Add(emailTypeNode);
            }
        }

        /// <summary>
        /// Lists the same non-deleted email types as RenderEmailTypes, but as children of one
        /// profile. NodeIDs use the EmailProfileType prefix, and menus are empty, so nothing can be
        /// created or deleted at this level.
        /// </summary>
        private void RenderEmailProfileTypes(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var emailTypes = EmailType.Find(type => !type.Deleted).OrderBy(e => e.Name);

            umbraco.cms.presentation.Trees.XmlTreeNode emailTypeNode;

            foreach (var emailType in emailTypes)
            {
                emailTypeNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                emailTypeNode.NodeID = GetNodeIdentifier(SettingsNodeType.EmailProfileType, emailType.EmailTypeId);
                emailTypeNode.Text = emailType.Name;
                // Passes the email type id and CurrentId, the id carried in the expanded profile's
                // key. Example: email type 2 under profile 4 gives
                // javascript:openEmailProfileType(2, 4).
                emailTypeNode.Action = string.Format("javascript:openEmailProfileType({0}, {1})", emailType.EmailTypeId, CurrentId);
                emailTypeNode.Icon = this.GetIconUrl("mail-open-document-text.png");
                emailTypeNode.OpenIcon = this.GetIconUrl("mail-open-document-text.png");
                emailTypeNode.NodeType = "settings_orders_emails_profile_type";
                emailTypeNode.Menu = new List<IAction>();
                tree.Add(emailTypeNode);
            }
        }

        /// <summary>
        /// Adds the two security containers, users first and then groups. Each offers only Refresh
        /// and calls openDefaultPage when clicked.
        /// </summary>
        private void RenderSecurityOptions(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            umbraco.cms.presentation.Trees.XmlTreeNode userSecurityNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            userSecurityNode.NodeID = GetNodeIdentifier(SettingsNodeType.UserSecurityRoot, -1);

            userSecurityNode.Text = GetLocalizedText("menu_settings_usersecurity_root");
            userSecurityNode.Icon = this.GetIconUrl("lockUser.png");
            userSecurityNode.OpenIcon = this.GetIconUrl("lockUser.png");
            userSecurityNode.Action = "javascript:openDefaultPage()";
            // UserSecurityRoot_-1 routes to RenderUsers.
            userSecurityNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.UserSecurityRoot, -1));
            userSecurityNode.NodeType = "menu_settings_userSecurity_root";
            userSecurityNode.Menu = new List<IAction> { UmbracoActions.ActionRefresh.Instance }; ;
            userSecurityNode.HasChildren = true;
            tree.Add(userSecurityNode);

            umbraco.cms.presentation.Trees.XmlTreeNode groupSecurityNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);

            groupSecurityNode.NodeID = GetNodeIdentifier(SettingsNodeType.GroupSecurityRoot, -1);

            groupSecurityNode.Text = GetLocalizedText("menu_settings_groupsecurity_root");
            groupSecurityNode.Icon = this.GetIconUrl("lockGroup.png");
            groupSecurityNode.OpenIcon = this.GetIconUrl("lockGroup.png");
            groupSecurityNode.Action = "javascript:openDefaultPage()";
            // GroupSecurityRoot_-1 routes to RenderGroups.
            groupSecurityNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.GroupSecurityRoot, -1));
            groupSecurityNode.NodeType = "menu_settings_groupSecurity_root";
            groupSecurityNode.Menu = new List<IAction> { UmbracoActions.ActionRefresh.Instance }; ;
            groupSecurityNode.HasChildren = true;
            tree.Add(groupSecurityNode);
        }

        /// <summary>
        /// Each user group gets a leaf node, shown by name. The click action passes the group's
        /// ExternalId, which the edit page looks the group up by.
        /// </summary>
        private void RenderGroups(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            // Resolved on each call, as in Render.
            var securityService = Infrastructure.ObjectFactory.Instance.Resolve<ISecurityService>();

            // Groups are listed in the order GetUserGroups returns them; no sort is applied.
            var groups = securityService.GetUserGroups();

            umbraco.cms.presentation.Trees.XmlTreeNode groupNode;

            foreach (var group in groups)
            {
                groupNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                groupNode.NodeID = GetNodeIdentifier(SettingsNodeType.GroupSecurityRoot, -1);
                // The label is the group's Name; the ExternalId goes only into the action.
                groupNode.Text = group.Name;
                // The group's ExternalId is escaped and placed inside single quotes in the script.
                groupNode.Action = string.Format("javascript:openUserGroupSecurity('{0}')", EscapeForScriptString(group.ExternalId));
                groupNode.Icon = this.GetIconUrl("users4.png");
                groupNode.OpenIcon = this.GetIconUrl("users4.png");
                groupNode.NodeType = "menu_settings_groupSecurity_root";
                groupNode.Menu = new List<IAction> { };
                tree.Add(groupNode);
            }
        }

        private void RenderUsers(umbraco.cms.presentation.Trees.XmlTree tree)
        {
            var securityService = Infrastructure.ObjectFactory.Instance.Resolve<ISecurityService>();

            // Resolved per call from the same service type that Render uses for the role check.
            var users = securityService.GetUsers();

            umbraco.cms.presentation.Trees.XmlTreeNode userNode;

            foreach (var user in users)
            {
                userNode = umbraco.cms.presentation.Trees.XmlTreeNode.Create(this);
                // Unlike the other security nodes, user nodes put the user's own id after the
                // prefix.
                userNode.NodeID = GetNodeIdentifier(SettingsNodeType.UserSecurityRoot, user.UserId);
                userNode.Text = user.UserName;
                // The user name is escaped and placed inside single quotes, just as the group
                // name is.
                userNode.Action = string.Format("javascript:openUserSecurity('{0}')", EscapeForScriptString(user.UserName));
                userNode.Icon = this.GetIconUrl("user.png");
                userNode.OpenIcon = this.GetIconUrl("user.png");
                userNode.Menu = new List<IAction> { };
                userNode.NodeType = "menu_settings_userSecurity_root";
                tree.Add(userNode);
            }
        }

        #region Nested type: SettingNodeType

        /// <summary>
        /// Node types of the Settings tree. GetNodeIdentifier writes member names into every node
        /// key, and Enum.Parse reads them back by name. Renaming a member therefore changes the
        /// keys built from it, and a name containing an underscore would be cut short by the split.
        /// Render has cases for only some members; the rest fall to its default case.
        /// </summary>
        protected enum SettingsNodeType
        {
            Root,
            ProductCatalogRoot,
            ProductDefinitionsRoot,
            ProductDefinition,
            ProductDefinitionField,
            OrdersRoot,
            ShippingMethodsRoot,
            ShippingMethod,
            PaymentMethodsRoot,
            PaymentMethod,
            CountriesRoot,
            Country,
            OrderNumberSeriesRoot,
            OrderNumberSeries,
            CurrenciesRoot,
            Currency,
            EmailRoot,
            EmailProfileRoot,
            EmailProfile,
            EmailProfileType,
            EmailTypeRoot,
            EmailType,
            PriceGroupRoot,
            PriceGroup,
            DataTypeRoot,
            DataType,
            DataTypeEnum,
            ProductRelationTypesRoot,
            ProductRelationType,
            DefinitionsRoot,
            DefinitionType,
            Definition,
            DefinitionField,
            CategoryDefinitionsRoot,
            UserSecurityRoot,
            User,
            Search,
            SecurityOptionsRoot,
            GroupSecurityRoot
        }

        #endregion
    }
}
