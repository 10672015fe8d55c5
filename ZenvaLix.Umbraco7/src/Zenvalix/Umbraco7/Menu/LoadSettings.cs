/*
 * Builds the back-office settings tree, which the client loads one level at a time. Every child
 * node gets a key of the form "Type_Id" as both NodeID and Source. Expanding a node sends that key
 * back, and Render parses the type part into SettingsNodeType and calls the one Render... method
 * that adds the children, reading the numeric part through CurrentId. RenderJS emits the client
 * functions that the nodes' javascript: actions call, so names and argument counts on both sides
 * must agree. Access is checked against the "Settings" role in both CreateRootNode and Render, and
 * rendering errors are logged and swallowed rather than thrown.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using umbraco.BusinessLogic.Actions;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Runtime;
using ZenvaLix.Security.Default;
using ZenvaLix.Umbraco7.Logging;
using ZenvaLix.Umbraco7.Menu.Extensions;
using ZenvaLix.Umbraco7.UI;

namespace ZenvaLix.Umbraco7.Menu
{
    /// <summary>
    /// Render and its helpers read NodeKey and CurrentId from the base tree class. Those values
    /// describe the node being expanded in the current request.
    /// </summary>
    public class LoadSettings : UmbracoTree
    {
        /// <summary>
        /// Member names, not numeric values, are written into node keys and parsed back. A new
        /// member that should have children needs its own case in Render, or its expansion falls to
        /// the default and lists the top-level settings again.
        /// </summary>
        protected enum SettingsNodeType
        {
            // Root
            Root, 
            // Product catalog
            ProductCatalogRoot, 
            // Product Definitions
            ProductDefinitionsRoot, 
            /// <summary>
            /// Used both for single product definition keys and for the NodeID of the product
            /// definitions folder, whose Source uses ProductDefinitionsRoot instead.
            /// </summary>
            ProductDefinition, 
            /// <summary>
            /// Leaf type for product definition fields; Render has an empty case for it.
            /// </summary>
            ProductDefinitionField,
            // Orders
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
            // Email
            EmailRoot, 
            EmailProfileRoot, 
            EmailProfile, 
            /// <summary>
            /// Used as the Source type of each email profile and as the NodeID type of the email
            /// types listed under a profile.
            /// </summary>
            EmailProfileType, 
            EmailTypeRoot, 
            EmailType,
            // Catalog
            PriceGroupRoot, 
            PriceGroup,
            // Data type
            DataTypeRoot, 
            /// <summary>
            /// Key of one data type; expanding it lists that type's enum values.
            /// </summary>
            DataType, 
            DataTypeEnum, 
            // Product relation type
            ProductRelationTypesRoot, 
            ProductRelationType,
            // Definitions
            DefinitionsRoot, 
            /// <summary>
            /// Key of one definition type; expanding it lists the definitions of that type.
            /// </summary>
            DefinitionType, 
            /// <summary>
            /// Key of one definition; expanding it lists its fields.
            /// </summary>
            Definition, 
            DefinitionField,
            // Category definitions
            CategoryDefinitionsRoot, 
            // User/Group security settings
            UserSecurityRoot,
            User,

            // Other
            Search
        }

        /// <summary>
        /// This is re-parsed from NodeKey on every read. Render reads it once per request, inside
        /// the switch.
        /// </summary>
        protected SettingsNodeType CurrentNodeType
        {
            get { return GetSettingsTypeForNode(NodeKey); }
        }

        /// <summary>
        /// Node keys take the form "Type_Id", as built by GetNodeIdentifier. Only the part before
        /// the first underscore is used, so "DataType_12" maps to SettingsNodeType.DataType. A null
        /// or empty key is treated as the tree root.
        /// </summary>
        private SettingsNodeType GetSettingsTypeForNode(string nodeKey)
        {
            if (string.IsNullOrEmpty(nodeKey))
                return SettingsNodeType.Root;
            // For "DataType_12" the split gives ["DataType", "12"], and for "Root" it gives a
            // single element holding the whole key.
            var key = nodeKey.Split('_');
            if(key.Length == 0)
                return SettingsNodeType.Root;

            // Enum.Parse is case-sensitive and throws on a name that is not in SettingsNodeType.
            // Renaming an enum member therefore breaks every node key already issued under the old
            // name. Render catches and logs the exception, and the tree stays empty.
            return (SettingsNodeType) Enum.Parse(typeof (SettingsNodeType), key[0]);
        }

        /// <summary>
        /// The application name goes to the base tree. The localization context is kept for naming
        /// definition types in the current culture.
        /// </summary>
        public LoadSettings(string application, ILocalizationContext localizationContext) : base(application)
        {
            LocalizationContext = localizationContext;
        }

        /// <summary>
        /// Set only by the constructors and read by RenderDefinitionTypes.
        /// </summary>
        private ILocalizationContext LocalizationContext { get; set; }

        /// <summary>
        /// Falls back to the globally registered ILocalizationContext, used for localised
        /// definition type names.
        /// </summary>
        public LoadSettings(string application) : this(application, ObjectFactory.Instance.Resolve<ILocalizationContext>())
        {
        }

        /// <summary>
        /// Each function name emitted here must match a "javascript:..." Action string set on the
        /// nodes below. Renaming one side alone leaves clicks calling an undefined function.
        /// Functions declared with "id, parentId" receive two arguments from their Action strings.
        /// </summary>
        public override void RenderJS(ref StringBuilder javascript)
        {
            // Every function below follows one pattern: a JavaScriptMethod with a name and
            // parameter names, a body from a frame-URL helper for the editor page, and the script
            // appended to the shared builder.
            var editDefinition = new JavaScriptMethod("openDefinition", "id");
            editDefinition.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdefinition.aspx"));
            javascript.Append(editDefinition.GetScript());

            // Declared with two parameters because RenderDefinitionFields passes the field id and
            // its parent definition id.
            var editDefinitionField = new JavaScriptMethod("openDefinitionField", "id", "parentId");
            editDefinitionField.AppendToBody(this.GetFrameUrlWithIdAndParent("/settings/definitions/editdefinitionfield.aspx"));
            javascript.Append(editDefinitionField.GetScript());

            // Called by nodes from RenderProductDefinitions with a ProductDefinitionId.
            var editProductDefinition = new JavaScriptMethod("openProductDefinition", "id");
            editProductDefinition.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editproductdefinition.aspx"));
            javascript.Append(editProductDefinition.GetScript());

            // Only one parameter: RenderProductDefinitionFields passes just the
            // ProductDefinitionFieldId.
            var editProductDefinitionField = new JavaScriptMethod("openProductDefinitionField", "id");
            editProductDefinitionField.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editproductdefinitionfield.aspx"));
            javascript.Append(editProductDefinitionField.GetScript());

            // Called by shipping method leaves. The payment method, country, currency and order
            // number functions that follow use the same single-id form.
            var editShippingMethodJS = new JavaScriptMethod("openShippingMethod", "id");
            editShippingMethodJS.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editshippingmethod.aspx"));
            javascript.Append(editShippingMethodJS.GetScript());

            var editPaymentMethodJS = new JavaScriptMethod("openPaymentMethod", "id");
            editPaymentMethodJS.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editpaymentmethod.aspx"));
            javascript.Append(editPaymentMethodJS.GetScript());

            var editCountryJS = new JavaScriptMethod("openCountry", "id");
            editCountryJS.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editCountry.aspx"));
            javascript.Append(editCountryJS.GetScript());

            var editCurrencyJS = new JavaScriptMethod("openCurrency", "id");
            editCurrencyJS.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editCurrency.aspx"));
            javascript.Append(editCurrencyJS.GetScript());

            // Matches the action set in RenderOrderNumbersRoot, which passes the series'
            // OrderNumberId.
            var editOrderNumberJS = new JavaScriptMethod("openOrderNumber", "id");
            editOrderNumberJS.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editOrderNumberSerie.aspx"));
            javascript.Append(editOrderNumberJS.GetScript());

            // Called by profile nodes from RenderEmailProfiles with an EmailProfileId.
            var editEmailProfileJS = new JavaScriptMethod("openEmailProfile", "id");
            editEmailProfileJS.AppendToBody(this.GetFrameUrlWithId("/settings/email/editemailProfile.aspx"));
            javascript.Append(editEmailProfileJS.GetScript());

            // Called by nodes from RenderEmailTypes with an EmailTypeId.
            var editEmailTypeJS = new JavaScriptMethod("openEmailType", "id");
            editEmailTypeJS.AppendToBody(this.GetFrameUrlWithId("/settings/email/editemailtype.aspx"));
            javascript.Append(editEmailTypeJS.GetScript());

            // Two parameters because RenderEmailProfileTypes passes the email type id first and
            // the profile id second.
            var editEmailProfileTypeJS = new JavaScriptMethod("openEmailProfileType", "id", "parentId");
            editEmailProfileTypeJS.AppendToBody(this.GetFrameUrlWithIdAndParent("/settings/email/editEmailProfileType.aspx"));
            javascript.Append(editEmailProfileTypeJS.GetScript());

            // Called by nodes from RenderPriceGroups with a PriceGroupId.
            var editPriceGroupJS = new JavaScriptMethod("openPriceGroup", "id");
            editPriceGroupJS.AppendToBody(this.GetFrameUrlWithId("/settings/catalog/editpricegroup.aspx"));
            javascript.Append(editPriceGroupJS.GetScript());

            // The name carries a "uc_" prefix, unlike its siblings. RenderDataTypeRoot calls it by
            // that exact name.
            var editDataTypeJS = new JavaScriptMethod("uc_openDataType", "id");
            editDataTypeJS.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdatatype.aspx"));
            javascript.Append(editDataTypeJS.GetScript());

            // Called by enum value nodes from RenderDataTypes with a DataTypeEnumId.
            var editDataTypeEnumJS = new JavaScriptMethod("openDataTypeEnum", "id");
            editDataTypeEnumJS.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editDataTypeEnum.aspx"));
            javascript.Append(editDataTypeEnumJS.GetScript());

            // Called by nodes from RenderProductRelationTypes with a ProductRelationTypeId.
            var editProductRelationType = new JavaScriptMethod("openProductRelationType", "id");
            editProductRelationType.AppendToBody(this.GetFrameUrlWithId("/settings/catalog/editproductrelationtype.aspx"));
            javascript.Append(editProductRelationType.GetScript());

            // The generated URL takes the user name as its id, because RenderUsers passes the
            // name, quoted as a string, rather than a numeric id.
            var editUserSecurity = new JavaScriptMethod("openUserSecurity", "id");
            editUserSecurity.AppendToBody(this.GetFrameUrlWithId("/settings/security/EditUserAccess.aspx"));
            javascript.Append(editUserSecurity.GetScript());

            // Takes no parameters; the Search node calls it with none, and GetFrameUrl builds the
            // body without an id.
            var editSearchSettings = new JavaScriptMethod("openSearchSettings");
            editSearchSettings.AppendToBody(this.GetFrameUrl("/settings/search/SearchSettings.aspx"));
            javascript.Append(editSearchSettings.GetScript());

            // Container nodes use this as their click action, so selecting a folder opens the
            // dashboard instead of an editor.
            var setDefaultPage = new JavaScriptMethod("openDefaultPage");
            // The body is written inline instead of through a frame-URL helper, because it opens
            // the dashboard with the 'zenvaLix' alias rather than an editor page.
            setDefaultPage.AppendToBody("UmbClientMgr.appActions().openDashboard('zenvaLix')");
            javascript.Append(setDefaultPage.GetScript());

            // Click action of the product definitions folder, opening the definitions overview
            // page instead of the dashboard.
            var productDefinitionsGraph = new JavaScriptMethod("openProductDefinitionsGraph");
            productDefinitionsGraph.AppendToBody(this.GetFrameUrl("/settings/definitions/editdefinitionsOverview.aspx"));
            javascript.Append(productDefinitionsGraph.GetScript());
        }

        /// <summary>
        /// Each expansion of a node calls Render again with that node's Source key. The switch
        /// picks which children to produce from the type part of the key, and CurrentId supplies
        /// the numeric part.
        /// </summary>
        public override void Render(ref XmlTree tree)
        {
            // Resolved on every call instead of held in a field, as CreateRootNode and RenderUsers
            // also do.
            var securityService = ObjectFactory.Instance.Resolve<ZenvaLix.Security.ISecurityService>();
            // Users outside the "Settings" role get no child nodes at all. CreateRootNode dims the
            // root for them as well.
            if (!securityService.UserIsInRole(Role.SingleOrDefault(x => x.Name == "Settings")))
                return;

            // Any exception from a data lookup or key parse is logged and swallowed. The client
            // then receives whatever nodes were added before the failure, possibly none.
            try
            {
                switch (CurrentNodeType)
                {
                    // Reached for an empty key, a "Root" key, or any key whose type is handled by
                    // the default case.
                    case SettingsNodeType.Root:
                        RenderSettings(tree);
                        break;
                    // Reached from the catalog folder added by RenderSettings.
                    case SettingsNodeType.ProductCatalogRoot:
                        RenderProductCatalogRoot(tree);
                        break;
                    // Reached from the product definitions folder, whose Source uses this type
                    // although its NodeID says ProductDefinition.
                    case SettingsNodeType.ProductDefinitionsRoot:
                        RenderProductDefinitions(tree);
                        break;
                    // Reached from one product definition, so CurrentId holds its
                    // ProductDefinitionId.
                    case SettingsNodeType.ProductDefinition:
                        RenderProductDefinitionFields(tree);
                        break;
                    // Reached from the orders folder added by RenderSettings.
                    case SettingsNodeType.OrdersRoot:
                        RenderOrdersRoot(tree);
                        break;
                    // This case and the next four are reached from the five folders added by
                    // RenderOrdersRoot.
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
                    // Reached from the email folder; it adds the profiles and types folders.
                    case SettingsNodeType.EmailRoot:
                        RenderEmailRoot(tree);
                        break;
                    case SettingsNodeType.EmailProfileRoot:
                        RenderEmailProfiles(tree);
                        break;
                    // This case is reached by expanding an email profile. RenderEmailProfiles
                    // points each profile's Source at an EmailProfileType key that carries the
                    // profile id, not a type id.
                    case SettingsNodeType.EmailProfileType:
                        RenderEmailProfileTypes(tree);
                        break;
                    // Reached from the email types folder and lists the types as plain leaves,
                    // unlike the per-profile list.
                    case SettingsNodeType.EmailTypeRoot:
                        RenderEmailTypes(tree);
                        break;
                    // Reached from the price groups folder added by RenderProductCatalogRoot.
                    case SettingsNodeType.PriceGroupRoot:
                        RenderPriceGroups(tree);
                        break;
                    // Reached from the data types folder added at the end of
                    // RenderDefinitionTypes.
                    case SettingsNodeType.DataTypeRoot:
                        RenderDataTypeRoot(tree);
                        break;
                    // This case is reached by expanding a data type node and lists that type's
                    // enum values. It is not the data type list itself, which is the DataTypeRoot
                    // case.
                    case SettingsNodeType.DataType:
                        RenderDataTypes(tree);
                        break;
                    // Reached from the relation types folder added by RenderProductCatalogRoot.
                    case SettingsNodeType.ProductRelationTypesRoot:
                        RenderProductRelationTypes(tree);
                        break;
                    // Reached from the definitions folder. It lists the definition types between
                    // the product definitions and data types folders.
                    case SettingsNodeType.DefinitionsRoot:
                        RenderDefinitionTypes(tree);
                        break;
                    // CurrentId is the DefinitionTypeId taken from a key such as
                    // "DefinitionType_3".
                    case SettingsNodeType.DefinitionType:
                        RenderDefinitions(tree);
                        break;
                    // CurrentId is the DefinitionId taken from a key such as "Definition_7".
                    case SettingsNodeType.Definition:
                        RenderDefinitionFields(tree);
                        break;
                    // Reached from the user security folder and lists users as leaves.
                    case SettingsNodeType.UserSecurityRoot:
                        RenderUsers(tree);
                        break;
                    // These leaf types never set a Source, so no expansion request is expected for
                    // them. The empty cases return no children rather than falling to default.
                    case SettingsNodeType.ProductDefinitionField:
                        break;
                    case SettingsNodeType.ShippingMethod:
                        break;
                    case SettingsNodeType.PaymentMethod:
                        break;
                    case SettingsNodeType.DataTypeEnum:
                        break;
                    // Any other parsed type, including Search and the individual entity types,
                    // falls back to the top-level settings list.
                    default:
                        RenderSettings(tree);
                        break;
                }

            }
            catch (Exception ex)
            {
                // A new LoggingService is created for each failure. It writes every exception in
                // the inner chain as its own entry, tagged with LoadSettings.
                new LoggingService().Log<LoadSettings>(ex);
            }
        }
        

        /// <summary>
        /// The menu is reset to an empty list first, so unauthorised users get a root without a
        /// context menu. Such a root is also dimmed and not expandable.
        /// </summary>
        protected override void CreateRootNode(ref XmlTreeNode rootNode)
        {

            var securityService = ObjectFactory.Instance.Resolve<ZenvaLix.Security.ISecurityService>();
            rootNode.Menu = new System.Collections.Generic.List<IAction>();
            if (!securityService.UserIsInRole(Role.SingleOrDefault(x => x.Name == "Settings")))
            {
                // The dimmed root keeps the gear icons but gets no localized text, NodeType or
                // NodeID from this method.
                rootNode.Icon = this.GetIconUrl("gear.png");
                rootNode.OpenIcon = this.GetIconUrl("gear.png");
                rootNode.Style.DimNode();
                rootNode.HasChildren = false;
                return;
            }

            // Only authorised users get the refresh action and the "Settings" node id.
            rootNode.Menu = new System.Collections.Generic.List<IAction>{ActionRefresh.Instance};

            // The label comes from the "menu_settings_root" resource key in the user's language.
            rootNode.Text = GetLocalizedText("menu_settings_root");
            rootNode.Icon = this.GetIconUrl("gear.png");
            rootNode.OpenIcon = this.GetIconUrl("gear.png");
            // NodeID "Settings" is not in "Type_Id" form, unlike every key built by
            // GetNodeIdentifier for child nodes.
            rootNode.NodeType = "Settings_Root";
            rootNode.NodeID = "Settings";
        }

        /// <summary>
        /// Produces the key that GetSettingsTypeForNode parses back. For example, (Currency, 5)
        /// gives "Currency_5". Fixed container nodes use -1, which gives "OrdersRoot_-1". The round
        /// trip relies on enum names containing no underscore.
        /// </summary>
        private string GetNodeIdentifier(SettingsNodeType type, int entityId)
        {
            return string.Format("{0}_{1}", type, entityId);
        }

        /// <summary>
        /// The top-level settings children. Each container uses id -1, so its Source key routes
        /// expansion to the matching case in Render.
        /// </summary>
        private void RenderSettings(XmlTree tree)
        {
            // Adds five folders in a fixed order (catalog, orders, email, definitions, user
            // security), then the Search leaf.
            var productCatalogRoot = XmlTreeNode.Create(this);
            productCatalogRoot.NodeID = GetNodeIdentifier(SettingsNodeType.ProductCatalogRoot, -1);
            productCatalogRoot.Text = GetLocalizedText("menu_settings_catalog_root");
            productCatalogRoot.Icon = this.GetIconUrl("box.png");
            productCatalogRoot.OpenIcon = this.GetIconUrl("box.png");
            productCatalogRoot.Action = "javascript:openDefaultPage()";
            // This folder's menu holds only Refresh, added below, and unlike its siblings it sets
            // no NodeType.
            productCatalogRoot.Menu = new System.Collections.Generic.List<IAction>();
            // Source carries the same key as NodeID, so expanding sends "ProductCatalogRoot_-1"
            // back and Render calls RenderProductCatalogRoot.
            productCatalogRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ProductCatalogRoot, -1));
            productCatalogRoot.HasChildren = true;
            productCatalogRoot.Menu.Add(ActionRefresh.Instance);
            tree.Add(productCatalogRoot);

            var ordersRoot = XmlTreeNode.Create(this);
            ordersRoot.NodeID = GetNodeIdentifier(SettingsNodeType.OrdersRoot, -1);
            ordersRoot.Text = GetLocalizedText("menu_settings_orders_root");
            ordersRoot.Icon = this.GetIconUrl("documents-stack.png");
            ordersRoot.OpenIcon = this.GetIconUrl("documents-stack.png");
            ordersRoot.Action = "javascript:openDefaultPage()";
            ordersRoot.Menu = new System.Collections.Generic.List<IAction>();
            ordersRoot.NodeType = "settings_orders_root";
            ordersRoot.Source =
                GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.OrdersRoot, -1));
            ordersRoot.Menu.Add(ActionRefresh.Instance);
            ordersRoot.HasChildren = true;
            tree.Add(ordersRoot);

            var emailRoot = XmlTreeNode.Create(this);
            emailRoot.NodeID = GetNodeIdentifier(SettingsNodeType.EmailRoot, -1);
            emailRoot.Text = GetLocalizedText("menu_settings_email_root");
            emailRoot.Icon = this.GetIconUrl("mails-stack.png");
            emailRoot.OpenIcon = this.GetIconUrl("mails-stack.png");
            emailRoot.Action = "javascript:openDefaultPage()";
            emailRoot.Menu = new System.Collections.Generic.List<IAction>();
            emailRoot.NodeType = "settings_orders_emails_root";
            // Expanding sends "EmailRoot_-1", which Render routes to RenderEmailRoot.
            emailRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.EmailRoot, -1));
            emailRoot.Menu.Add(ActionRefresh.Instance);
            emailRoot.HasChildren = true;
            tree.Add(emailRoot);

            var definitionRoot = XmlTreeNode.Create(this);
            definitionRoot.NodeID = GetNodeIdentifier(SettingsNodeType.DefinitionsRoot, -1);
            definitionRoot.Text = GetLocalizedText("menu_settings_definition_root");
            definitionRoot.Icon = this.GetIconUrl("maps-stack.png");
            definitionRoot.OpenIcon = this.GetIconUrl("maps-stack.png");
            definitionRoot.Action = "javascript:openDefaultPage()";
            definitionRoot.Menu = new System.Collections.Generic.List<IAction>();
            definitionRoot.NodeType = "settings_orders_definitions_root";
            definitionRoot.Source =
                GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.DefinitionsRoot, -1));
            definitionRoot.Menu.Add(ActionRefresh.Instance);
            definitionRoot.HasChildren = true;
            tree.Add(definitionRoot);

            var userSecurityRoot = XmlTreeNode.Create(this);
            userSecurityRoot.NodeID = GetNodeIdentifier(SettingsNodeType.UserSecurityRoot, -1);
            userSecurityRoot.Text = GetLocalizedText("menu_settings_usersecurity_root");
            userSecurityRoot.Icon = this.GetIconUrl("lock.png");
            userSecurityRoot.OpenIcon = this.GetIconUrl("lock.png");
            userSecurityRoot.Action = "javascript:openDefaultPage()";
            // Expanding sends "UserSecurityRoot_-1", which Render routes to RenderUsers.
            userSecurityRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.UserSecurityRoot, -1));
            userSecurityRoot.NodeType = "menu_settings_userSecurity_root";
            // The user security folder offers only Refresh, with no New or Delete.
            userSecurityRoot.Menu = new System.Collections.Generic.List<IAction> { ActionRefresh.Instance };
            userSecurityRoot.HasChildren = true;
            tree.Add(userSecurityRoot);

            // Search is a leaf with a fixed, untranslated label. Clicking it opens the search
            // settings editor directly.
            var searchSettings = XmlTreeNode.Create(this);
            searchSettings.NodeID = GetNodeIdentifier(SettingsNodeType.Search, -1);
            searchSettings.Text = "Search";
            searchSettings.Action = "javascript:openSearchSettings()";
            searchSettings.Icon = this.GetIconUrl("magnifier.png");
            searchSettings.OpenIcon = this.GetIconUrl("magnifier.png");
            // A Source is set although HasChildren is false; should a request arrive with this
            // key, Render's default case would list the top-level settings.
            searchSettings.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.Search, -1));
            searchSettings.NodeType = "search_root";
            searchSettings.HasChildren = false;
            tree.Add(searchSettings);
        }

        /// <summary>
        /// Children of the definitions root: a product definitions folder, one node per live
        /// definition type in SortOrder, then the data types folder.
        /// </summary>
        private void RenderDefinitionTypes(XmlTree tree)
        {
            // Adds the product definitions folder first, then one node per live definition type,
            // then the data types folder last.
            var productDefinitions = XmlTreeNode.Create(this);
            // The NodeID says ProductDefinition, but the Source below uses ProductDefinitionsRoot.
            // Expansion therefore lists all product definitions and never calls
            // RenderProductDefinitionFields with id -1.
            productDefinitions.NodeID = GetNodeIdentifier(SettingsNodeType.ProductDefinition, -1);
            productDefinitions.Text = GetLocalizedText("menu_settings_definition_definitions_products");
            productDefinitions.Icon = this.GetIconUrl("map.png");
            productDefinitions.OpenIcon = this.GetIconUrl("map.png");
            // Clicking opens the definitions overview page, not the dashboard used by other
            // folders.
            productDefinitions.Action = "javascript:openProductDefinitionsGraph()";
            // New, a separator, then Refresh; the same menu is used for each definition type and
            // for the data types folder.
            productDefinitions.Menu = new System.Collections.Generic.List<IAction>
                                          {
                                              ActionNew.Instance,
                                              ContextMenuSeperator.Instance,
                                              ActionRefresh.Instance
                                          };
            productDefinitions.NodeType = "settings_definitions_product";
            productDefinitions.Source =
                GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ProductDefinitionsRoot, -1));
            productDefinitions.HasChildren = true;
            tree.Add(productDefinitions);

            // The query runs when foreach enumerates it, keeping only types not marked deleted, in
            // ascending SortOrder.
            var definitionTypes = from definitionType in DefinitionType.All()
                                  where definitionType.Deleted == false
                                  orderby definitionType.SortOrder
                                  select definitionType;

            foreach (DefinitionType type in definitionTypes)
            {
                // When the current culture has an empty display name, the type's internal Name is
                // shown instead.
                var name = type.GetDescription(LocalizationContext.CurrentCultureCode).DisplayName;
                var definitionTypeNode = XmlTreeNode.Create(this);
                // Key such as "DefinitionType_3"; the Source below uses the same key, so expansion
                // reaches RenderDefinitions with CurrentId 3.
                definitionTypeNode.NodeID = GetNodeIdentifier(SettingsNodeType.DefinitionType, type.DefinitionTypeId);
                definitionTypeNode.Text = string.IsNullOrEmpty(name) ? type.Name : name;
                definitionTypeNode.Icon = this.GetIconUrl("map.png");
                definitionTypeNode.OpenIcon = this.GetIconUrl("map.png");
                // Definition type nodes have no editor of their own; clicking opens the dashboard
                // as folders do.
                definitionTypeNode.Action = "javascript:openDefaultPage()";
                definitionTypeNode.Menu = new System.Collections.Generic.List<IAction>
                                     {
                                         ActionNew.Instance,
                                         ContextMenuSeperator.Instance,
                                         ActionRefresh.Instance
                                     };
                definitionTypeNode.NodeType = "settings_definitions_definitionType";
                definitionTypeNode.Source = 
                    GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.DefinitionType, type.DefinitionTypeId));
                // Set to true without checking for definitions, so a type without any expands to
                // an empty list.
                definitionTypeNode.HasChildren = true;
                tree.Add(definitionTypeNode);
            }

            // The data types folder sits below the definition types list.
            var dataTypeRoot = XmlTreeNode.Create(this);
            dataTypeRoot.NodeID = GetNodeIdentifier(SettingsNodeType.DataTypeRoot, -1);
            dataTypeRoot.Text = GetLocalizedText("menu_settings_definition_datatypes");
            dataTypeRoot.Icon = this.GetIconUrl("ui-scroll-pane-list.png");
            dataTypeRoot.OpenIcon = this.GetIconUrl("ui-scroll-pane-list.png");
            dataTypeRoot.Action = "javascript:openDefaultPage()";
            dataTypeRoot.Menu = new System.Collections.Generic.List<IAction>
                                     {
                                         ActionNew.Instance,
                                         ContextMenuSeperator.Instance,
                                         ActionRefresh.Instance
                                     };
            dataTypeRoot.NodeType = "settings_definitions_datatypes_root";
            // Expanding sends "DataTypeRoot_-1", which Render routes to RenderDataTypeRoot.
            dataTypeRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.DataTypeRoot, -1));
            dataTypeRoot.HasChildren = true;
            tree.Add(dataTypeRoot);
        }


        /// <summary>
        /// CurrentId is the DefinitionTypeId taken from the expanded node's key. Deleted
        /// definitions are not filtered out here, unlike the definition types themselves.
        /// </summary>
        private void RenderDefinitions(XmlTree tree)
        {
            // Every definition is loaded and its DefinitionType.DefinitionTypeId compared with
            // CurrentId; for key "DefinitionType_3" only definitions of type 3 are listed.
            var definitions = from definition in Definition.All()
                              where definition.DefinitionType.DefinitionTypeId == CurrentId
                              orderby definition.SortOrder
                              select definition;

            foreach (var definition in definitions)
            {
                var definitionNode = XmlTreeNode.Create(this);
                // Key "Definition_{id}"; the Source below repeats it, so expansion reaches
                // RenderDefinitionFields with that DefinitionId.
                definitionNode.NodeID = GetNodeIdentifier(SettingsNodeType.Definition, definition.DefinitionId);
                definitionNode.Text = definition.Name;
                // The id is written as a bare number into the call, matching openDefinition(id)
                // from RenderJS.
                definitionNode.Action = string.Format("javascript:openDefinition({0})", definition.DefinitionId);
                definitionNode.Icon = this.GetIconUrl("map.png");
                definitionNode.OpenIcon = this.GetIconUrl("map.png");
                definitionNode.NodeType = "settings_definitions_definition";
                // Order is New, two separators, the parent-definitions sort, the fields sort, a
                // separator, then Refresh.
                definitionNode.Menu = new System.Collections.Generic.List<IAction>
                                          {
                                              ActionNew.Instance,
                                              ContextMenuSeperator.Instance,
                                              ContextMenuSeperator.Instance,
                                              Menu.Actions.DefinitionRelationsSortAction.Instance,
                                              Menu.Actions.DefinitionFieldsSortAction.Instance,
                                              ContextMenuSeperator.Instance,
                                              ActionRefresh.Instance
                                          };

                // Built-in definitions cannot be deleted from the menu. For the rest, Delete is
                // appended after Refresh, at the end of the list.
                if (definition.BuiltIn == false)
                    definitionNode.Menu.Add(ActionDelete.Instance);
                
                // Source is set for every definition, but it only shows an expander when
                // HasChildren is set below.
                definitionNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.Definition, definition.DefinitionId));
                // A definition with no fields keeps the default HasChildren, so it shows no
                // expander.
                if (definition.DefinitionFields.Any())
                    definitionNode.HasChildren = true;

                tree.Add(definitionNode);
            }

        }

        /// <summary>
        /// Lists non-deleted product definitions in SortOrder. Each one is expandable only when it
        /// has fields, and its Source leads to RenderProductDefinitionFields.
        /// </summary>
        private void RenderProductDefinitions(XmlTree tree)
        {
            // Deleted product definitions are filtered by the Find predicate, and the rest are
            // sorted by SortOrder.
            foreach (var definition in ProductDefinition.Find(x => !x.Deleted).OrderBy(x => x.SortOrder))
            {
                var definitionNode = XmlTreeNode.Create(this);
                // Key "ProductDefinition_{id}"; expanding reaches RenderProductDefinitionFields
                // with CurrentId set to that ProductDefinitionId.
                definitionNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductDefinition, definition.ProductDefinitionId);
                definitionNode.Text = definition.Name;
                // Clicking opens the product definition editor through openProductDefinition(id).
                definitionNode.Action = string.Format("javascript:openProductDefinition({0})", definition.ProductDefinitionId);
                definitionNode.Icon = this.GetIconUrl("map.png");
                definitionNode.OpenIcon = this.GetIconUrl("map.png");
                definitionNode.NodeType = "settings_catalog_productdefinition";
                definitionNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ProductDefinition, definition.ProductDefinitionId));
                // Counts every field in ProductDefinitionFields without a Deleted check, while
                // RenderProductDefinitionFields drops deleted ones, so a definition whose fields
                // are all deleted shows an expander but expands to nothing.
                definitionNode.HasChildren = definition.ProductDefinitionFields.Any();
                // Delete is offered on every product definition; no BuiltIn check is made here.
                definitionNode.Menu = new System.Collections.Generic.List<IAction>
                                          {
                                            ActionNew.Instance,
                                            ContextMenuSeperator.Instance,
                                            ActionDelete.Instance,
                                            ContextMenuSeperator.Instance,
                                            Menu.Actions.ProductDefinitionRelationsSortAction.Instance,
                                            Menu.Actions.ProductDefinitionFieldsSortAction.Instance,
                                            ContextMenuSeperator.Instance,
                                            ActionRefresh.Instance
                                          };
                tree.Add(definitionNode);
            }
        }

        /// <summary>
        /// CurrentId is the DefinitionId of the expanded definition. Fields are sorted by
        /// SortOrder, and deleted fields are not filtered here.
        /// </summary>
        private void RenderDefinitionFields(XmlTree tree)
        {
            // Each field's Definition.DefinitionId is compared with CurrentId; for "Definition_7"
            // the fields of definition 7 are listed, sorted by SortOrder.
            var fields = DefinitionField.Find(x => x.Definition.DefinitionId == this.CurrentId).OrderBy(x => x.SortOrder);
            foreach (var field in fields)
            {
                var fieldNode = XmlTreeNode.Create(this);
                // No Source is set, so definition fields are leaves.
                fieldNode.NodeID = GetNodeIdentifier(SettingsNodeType.DefinitionField, field.DefinitionFieldId);
                fieldNode.Text = field.Name;
                // Passes both the field id and its parent definition id, matching
                // openDefinitionField(id, parentId).
                fieldNode.Action = string.Format("javascript:openDefinitionField({0}, {1})", field.DefinitionFieldId, field.Definition.DefinitionId);
                // Both icons come from the field's data type through GetIcon, so fields of the
                // same data type share an icon.
                fieldNode.Icon = this.GetIconUrl(field.DataType.GetIcon());
                // Fields hidden from the editor stay listed, shown dimmed.
                if (field.RenderInEditor == false)
                    fieldNode.Style.DimNode();
                fieldNode.OpenIcon = this.GetIconUrl(field.DataType.GetIcon());
                fieldNode.NodeType = "settings_definitions_field";
                fieldNode.Menu = new System.Collections.Generic.List<IAction>();
                // Built-in fields get an empty menu, and only other fields get Delete.
                if (field.BuiltIn == false)
                    fieldNode.Menu.Add(ActionDelete.Instance);
                tree.Add(fieldNode);
            }
        }


        /// <summary>
        /// If no product definition has the id in CurrentId, definition is null. The exception from
        /// the next query is then logged by Render and no fields appear.
        /// </summary>
        private void RenderProductDefinitionFields(XmlTree tree)
        {
            // CurrentId is the ProductDefinitionId from a key such as "ProductDefinition_4".
            var definition = ProductDefinition.SingleOrDefault(def => def.ProductDefinitionId == this.CurrentId);

            // The join on DataType drops fields whose data type is deleted, as well as fields that
            // are deleted themselves.
            var fields = from field in definition.ProductDefinitionFields
                         join dataType in DataType.All() on field.DataType equals dataType
                         where field.Deleted == false && dataType.Deleted == false
                         select field;

            // Sorting happens after the join, so only the kept fields are ordered by SortOrder.
            foreach (var field in fields.OrderBy(x => x.SortOrder))
            {
                var fieldNode = XmlTreeNode.Create(this);
                // No Source is set, so product definition fields are leaves, matching the empty
                // ProductDefinitionField case in Render.
                fieldNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductDefinitionField, field.ProductDefinitionFieldId);
                fieldNode.Text = field.Name;
                // Only the field id is passed, matching the single-parameter
                // openProductDefinitionField from RenderJS.
                fieldNode.Action = string.Format("javascript:openProductDefinitionField({0})", field.ProductDefinitionFieldId);
                fieldNode.Icon = this.GetIconUrl(field.DataType.GetIcon());
                if (field.RenderInEditor == false)
                    fieldNode.Style.DimNode();
                fieldNode.OpenIcon = this.GetIconUrl(field.DataType.GetIcon());
                fieldNode.NodeType = "settings_catalog_productdefinition_field";
                // Every product definition field gets Delete, with no BuiltIn check.
                fieldNode.Menu = new System.Collections.Generic.List<IAction> { ActionDelete.Instance };
                tree.Add(fieldNode);
            }
        }

        /// <summary>
        /// Lists every non-deleted data type in store order. Only types that have enum values are
        /// expandable.
        /// </summary>
        private void RenderDataTypeRoot(XmlTree tree)
        {
            // Render first level of data types
            var dataTypes = from dataType in DataType.All() where dataType.Deleted == false select dataType;
            // Deleted data types are skipped; no sort is applied, so order is whatever
            // DataType.All() yields.
            foreach (var dataType in dataTypes)
            {
                var dataTypeNode = XmlTreeNode.Create(this);
                dataTypeNode.NodeID = GetNodeIdentifier(SettingsNodeType.DataType, dataType.DataTypeId);
                // The label is the type's TypeName.
                dataTypeNode.Text = dataType.TypeName;
                // Calls the "uc_" prefixed function emitted in RenderJS.
                dataTypeNode.Action = string.Format("javascript:uc_openDataType({0})", dataType.DataTypeId);
                dataTypeNode.Icon = this.GetIconUrl(dataType.GetIcon());
                dataTypeNode.OpenIcon = this.GetIconUrl(dataType.GetIcon());
                dataTypeNode.NodeType = "settings_definitions_datatype";
                // Counts all enum values, without a Deleted check, while RenderDataTypes lists
                // only non-deleted values.
                var hasChildren = dataType.DataTypeEnums.Any();
                dataTypeNode.HasChildren = hasChildren;
                // Expanding sends "DataType_{id}", which Render routes to RenderDataTypes with
                // that DataTypeId as CurrentId.
                dataTypeNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.DataType, dataType.DataTypeId));
                // Built-in data types get an empty menu and so cannot be deleted or extended from
                // the tree.
                if (dataType.BuiltIn == false)
                {
                    // Example: a non-built-in type with another DefinitionName keeps just
                    // [Delete]; an "Enum" or "EnumMultiSelect" type ends up as [New, Delete,
                    // separator, Refresh].
                    dataTypeNode.Menu = new System.Collections.Generic.List<IAction>
                                             {
                                                 ActionDelete.Instance
                                             };
                    // Insert New b4 delete action if enum type
                    if (dataType.DefinitionName == "Enum" || dataType.DefinitionName == "EnumMultiSelect")
                    {
                        // Insert at index 0 puts New ahead of the Delete already in the list.
                        dataTypeNode.Menu.Insert(0, ActionNew.Instance);
                        dataTypeNode.Menu.Add(ContextMenuSeperator.Instance);
                        dataTypeNode.Menu.Add(ActionRefresh.Instance);
                    }
                }
                else
                    dataTypeNode.Menu = new System.Collections.Generic.List<IAction>();

                // Each node is added after its menu is fully built.
                tree.Add(dataTypeNode);
            }
        }


        /// <summary>
        /// CurrentId is the DataTypeId of the expanded data type. Only its non-deleted enum values
        /// are listed, in SortOrder.
        /// </summary>
        private void RenderDataTypes(XmlTree tree)
        {
            // Render the enums 
            var dataTypes = from dataTypeEnum in DataTypeEnum.All()
                            where dataTypeEnum.DataType.DataTypeId == this.CurrentId && dataTypeEnum.Deleted == false
                            orderby dataTypeEnum.SortOrder
                            select dataTypeEnum;

            // Each enum value becomes a leaf labelled with its Value.
            foreach (var dataType in dataTypes)
            {
                XmlTreeNode dataTypeEnumNode = XmlTreeNode.Create(this);
                dataTypeEnumNode.NodeID = GetNodeIdentifier(SettingsNodeType.DataTypeEnum, dataType.DataTypeEnumId);
                dataTypeEnumNode.Text = dataType.Value;
                // Clicking opens the enum value editor through openDataTypeEnum(id).
                dataTypeEnumNode.Action = string.Format("javascript:openDataTypeEnum({0})", dataType.DataTypeEnumId);
                dataTypeEnumNode.Icon = this.GetIconUrl("ui-button.png");
                dataTypeEnumNode.OpenIcon = this.GetIconUrl("ui-button.png");
                dataTypeEnumNode.NodeType = "settings_definitions_datatype_enum";
                // Enum values offer only Delete; New on the parent data type adds them.
                dataTypeEnumNode.Menu = new System.Collections.Generic.List<IAction>
                                           {
                                               ActionDelete.Instance
                                           };
                tree.Add(dataTypeEnumNode);
            }
        }

        /// <summary>
        /// Children of the catalog root: the price groups folder and the product relation types
        /// folder, both with New and Refresh.
        /// </summary>
        private void RenderProductCatalogRoot(XmlTree tree)
        {
            // The catalog folder has two children: price groups first, then product relation
            // types.
            XmlTreeNode priceGroupsRoot = XmlTreeNode.Create(this);
            priceGroupsRoot.NodeID = GetNodeIdentifier(SettingsNodeType.PriceGroupRoot, -1);
            priceGroupsRoot.Text = GetLocalizedText("menu_settings_catalog_pricegroups");
            priceGroupsRoot.Icon = this.GetIconUrl("money-coin.png");
            priceGroupsRoot.OpenIcon = this.GetIconUrl("money-coin.png");
            priceGroupsRoot.Action = "javascript:openDefaultPage()";
            priceGroupsRoot.Menu = new System.Collections.Generic.List<IAction>
                             {
                                 ActionNew.Instance,
                                 ContextMenuSeperator.Instance,
                                 ActionRefresh.Instance
                             };
            priceGroupsRoot.NodeType = "settings_catalog_pricegroups_root";
            // Expanding sends "PriceGroupRoot_-1", which Render routes to RenderPriceGroups.
            priceGroupsRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.PriceGroupRoot, -1));
            priceGroupsRoot.HasChildren = true;
            tree.Add(priceGroupsRoot);

            var productRelationTypesRoot = XmlTreeNode.Create(this);
            productRelationTypesRoot.NodeID = GetNodeIdentifier(SettingsNodeType.ProductRelationTypesRoot, -1);
            productRelationTypesRoot.Text = GetLocalizedText("menu_settings_catalog_productrelationtypes");
            productRelationTypesRoot.Icon = this.GetIconUrl("product_relation_root.png");
            productRelationTypesRoot.OpenIcon = this.GetIconUrl("product_relation_root.png");
            productRelationTypesRoot.Action = "javascript:openDefaultPage()";
            productRelationTypesRoot.Menu = new System.Collections.Generic.List<IAction>
                                                {
                                                    ActionNew.Instance,
                                                    ContextMenuSeperator.Instance,
                                                    ActionRefresh.Instance
                                                };
            productRelationTypesRoot.NodeType = "settings_catalog_productrelationtypes_root";
            productRelationTypesRoot.Source =
                GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ProductRelationTypesRoot, -1));
            productRelationTypesRoot.HasChildren = true;
            tree.Add(productRelationTypesRoot);
        }

        /// <summary>
        /// Non-deleted price groups sorted by name, each a leaf with only Delete.
        /// </summary>
        private void RenderPriceGroups(XmlTree tree)
        {
            // Deleted price groups are excluded and the rest sorted by Name.
            var priceGroups = from p in PriceGroup.All() where p.Deleted == false orderby p.Name select p;

            foreach (var priceGroup in priceGroups)
            {
                XmlTreeNode priceGroupNode = XmlTreeNode.Create(this);
                priceGroupNode.NodeID = GetNodeIdentifier(SettingsNodeType.PriceGroup, priceGroup.PriceGroupId);
                priceGroupNode.Text = priceGroup.Name;
                // Clicking opens the price group editor through openPriceGroup(id).
                priceGroupNode.Action = string.Format("javascript:openPriceGroup({0})", priceGroup.PriceGroupId);
                priceGroupNode.Icon = this.GetIconUrl("money.png");
                priceGroupNode.OpenIcon = this.GetIconUrl("money.png");
                priceGroupNode.NodeType = "settings_catalog_pricegroups_pricegroup";
                priceGroupNode.Menu = new System.Collections.Generic.List<IAction>
                              {
                                  ActionDelete.Instance
                              };
                tree.Add(priceGroupNode);
            }
        }

        /// <summary>
        /// Relation types are sorted by name, and no Deleted filter is applied here.
        /// </summary>
        private void RenderProductRelationTypes(XmlTree tree)
        {
            // Every relation type returned by All() is listed.
            var types = from t in ProductRelationType.All() orderby t.Name select t;

            foreach (var type in types)
            {
                XmlTreeNode productRelationTypeNode = XmlTreeNode.Create(this);
                productRelationTypeNode.NodeID = GetNodeIdentifier(SettingsNodeType.ProductRelationType, type.ProductRelationTypeId);
                productRelationTypeNode.Text = type.Name;
                // Clicking opens the relation type editor through openProductRelationType(id).
                productRelationTypeNode.Action = string.Format("javascript:openProductRelationType({0})", type.ProductRelationTypeId);
                productRelationTypeNode.Icon = this.GetIconUrl("product_relation.png");
                productRelationTypeNode.OpenIcon = this.GetIconUrl("product_relation.png");
                productRelationTypeNode.NodeType = "settings_catalog_productrelationtype";
                productRelationTypeNode.Menu = new System.Collections.Generic.List<IAction>
                              {
                                  ActionDelete.Instance
                              };
                tree.Add(productRelationTypeNode);
            }
        }

        /// <summary>
        /// The five order-settings folders. Each folder's Source routes its expansion to the
        /// matching Render... Root method.
        /// </summary>
        private void RenderOrdersRoot(XmlTree tree)
        {
            // Order of the folders: shipping methods, payment methods, countries, currencies,
            // order number series.
            XmlTreeNode shippingMethodsRoot = XmlTreeNode.Create(this);
            shippingMethodsRoot.NodeID = GetNodeIdentifier(SettingsNodeType.ShippingMethodsRoot, -1);
            shippingMethodsRoot.Text = GetLocalizedText("menu_settings_orders_shippingmethods");
            shippingMethodsRoot.Icon = this.GetIconUrl("lorry.png");
            shippingMethodsRoot.OpenIcon = this.GetIconUrl("lorry.png");
            shippingMethodsRoot.Action = "javascript:openDefaultPage()";
            shippingMethodsRoot.Menu = new System.Collections.Generic.List<IAction>
                                           {
                                               ActionNew.Instance,
                                               ContextMenuSeperator.Instance,
                                               ActionRefresh.Instance
                                           };
            shippingMethodsRoot.NodeType = "settings__orders_shippingmethods_root";
            shippingMethodsRoot.Source =
                GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.ShippingMethodsRoot, -1));
            shippingMethodsRoot.HasChildren = true;
            tree.Add(shippingMethodsRoot);

            XmlTreeNode paymentMethodsRoot = XmlTreeNode.Create(this);
            paymentMethodsRoot.NodeID = GetNodeIdentifier(SettingsNodeType.PaymentMethodsRoot, -1);
            paymentMethodsRoot.Text = GetLocalizedText("menu_settings_orders_paymentmethods");
            paymentMethodsRoot.Icon = this.GetIconUrl("credit-cards.png");
            paymentMethodsRoot.OpenIcon = this.GetIconUrl("credit-cards.png");
            paymentMethodsRoot.Action = "javascript:openDefaultPage()";
            paymentMethodsRoot.Menu = new System.Collections.Generic.List<IAction>
                                          {
                                              ActionNew.Instance,
                                              ContextMenuSeperator.Instance,
                                              ActionRefresh.Instance
                                          };
            paymentMethodsRoot.NodeType = "settings_order_paymentmethods_root";
            paymentMethodsRoot.Source =
                GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.PaymentMethodsRoot, -1));
            paymentMethodsRoot.HasChildren = true;
            tree.Add(paymentMethodsRoot);

            XmlTreeNode countriesRoot = XmlTreeNode.Create(this);
            countriesRoot.NodeID = GetNodeIdentifier(SettingsNodeType.CountriesRoot, -1);
            countriesRoot.Text = GetLocalizedText("menu_settings_orders_countries");
            countriesRoot.Icon = this.GetIconUrl("globe-green.png");
            countriesRoot.OpenIcon = this.GetIconUrl("globe-green.png");
            countriesRoot.Action = "javascript:openDefaultPage()";
            countriesRoot.Menu = new System.Collections.Generic.List<IAction>
                                     {
                                         ActionNew.Instance,
                                         ContextMenuSeperator.Instance,
                                         ActionRefresh.Instance
                                     };
            countriesRoot.NodeType = "settings_orders_countries_root";
            // Expanding sends "CountriesRoot_-1", which Render routes to RenderCountriesRoot.
            countriesRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.CountriesRoot, -1));
            countriesRoot.HasChildren = true;
            tree.Add(countriesRoot);

            XmlTreeNode currenciesRoot = XmlTreeNode.Create(this);
            currenciesRoot.NodeID = GetNodeIdentifier(SettingsNodeType.CurrenciesRoot, -1);
            currenciesRoot.Text = this.GetLocalizedText("menu_settings_orders_currencies");
            currenciesRoot.Icon = this.GetIconUrl("currency-euro.png");
            currenciesRoot.OpenIcon = this.GetIconUrl("currency-euro.png");
            currenciesRoot.Action = "javascript:openDefaultPage()";
            currenciesRoot.Menu = new System.Collections.Generic.List<IAction>
                                      {
                                          ActionNew.Instance,
                                          ContextMenuSeperator.Instance,
                                          ActionRefresh.Instance
                                      };
            currenciesRoot.NodeType = "settings_orders_currencies";
            // Expanding sends "CurrenciesRoot_-1", which Render routes to RenderCurrenciesRoot.
            currenciesRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.CurrenciesRoot, -1));
            currenciesRoot.HasChildren = true;
            tree.Add(currenciesRoot);

            XmlTreeNode orderNumberSeries = XmlTreeNode.Create(this);
            orderNumberSeries.NodeID = GetNodeIdentifier(SettingsNodeType.OrderNumberSeriesRoot, -1);
            orderNumberSeries.Text = GetLocalizedText("menu_settings_orders_ordernumbers");
            orderNumberSeries.Icon = this.GetIconUrl("counter.png");
            orderNumberSeries.OpenIcon = this.GetIconUrl("counter.png");
            orderNumberSeries.Action = "javascript:openDefaultPage()";
            orderNumberSeries.Menu = new System.Collections.Generic.List<IAction>
                                         {
                                             ActionNew.Instance,
                                             ContextMenuSeperator.Instance,
                                             ActionRefresh.Instance
                                         };
            orderNumberSeries.NodeType = "settings_orders_ordernumbersseries_root";
            orderNumberSeries.Source =
                GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.OrderNumberSeriesRoot, -1));
            orderNumberSeries.HasChildren = true;
            tree.Add(orderNumberSeries);
        }

        /// <summary>
        /// Non-deleted shipping methods sorted by name, each a leaf opening its editor by id.
        /// </summary>
        private void RenderShippingMethodsRoot(XmlTree tree)
        {
            // Find filters out deleted methods before they are sorted by Name.
            var shippingMethods =ShippingMethod.Find(shippingMethod => shippingMethod.Deleted == false).OrderBy(s => s.Name);
            foreach (var shippingMethod in shippingMethods)
            {
                XmlTreeNode shippingMethodNode = XmlTreeNode.Create(this);
                // No Source is set, so shipping methods are leaves, matching the empty
                // ShippingMethod case in Render.
                shippingMethodNode.NodeID = GetNodeIdentifier(SettingsNodeType.ShippingMethod, shippingMethod.ShippingMethodId);
                shippingMethodNode.Text = shippingMethod.Name;
                shippingMethodNode.Action = string.Format("javascript:openShippingMethod({0})", shippingMethod.ShippingMethodId);
                shippingMethodNode.Icon = this.GetIconUrl("lorry_go.png");
                shippingMethodNode.OpenIcon = this.GetIconUrl("lorry_go.png");
                shippingMethodNode.NodeType = "settings_orders__shippingmethods_shippingmethod";
                shippingMethodNode.Menu = new System.Collections.Generic.List<IAction>
                                              {
                                                  ActionDelete.Instance
                                              };
                tree.Add(shippingMethodNode);
            }
        }

        /// <summary>
        /// Non-deleted payment methods sorted by name.
        /// </summary>
        private void RenderPaymentMethodsRoot(XmlTree tree)
        {
            // Find filters out deleted methods before they are sorted by Name.
            var paymentMethods = PaymentMethod.Find(paymentMethod => paymentMethod.Deleted == false).OrderBy(p => p.Name);
            foreach (var paymentMethod in paymentMethods)
            {
                var paymentMethodNode = XmlTreeNode.Create(this);
                paymentMethodNode.NodeID = GetNodeIdentifier(SettingsNodeType.PaymentMethod, paymentMethod.PaymentMethodId);
                paymentMethodNode.Text = paymentMethod.Name;
                // Clicking opens the payment method editor through openPaymentMethod(id).
                paymentMethodNode.Action = string.Format("javascript:openPaymentMethod({0})", paymentMethod.PaymentMethodId);
                paymentMethodNode.Icon = this.GetIconUrl("credit-card-green.png");
                paymentMethodNode.OpenIcon = this.GetIconUrl("credit-card-green.png");
                paymentMethodNode.NodeType = "settings_orders_paymentmethods_paymentmethod";
                paymentMethodNode.Menu = new System.Collections.Generic.List<IAction>
                                             {
                                                 ActionDelete.Instance
                                             };

                // Disabled payment methods stay visible, shown dimmed.
                if (paymentMethod.Enabled == false)
                {
                    paymentMethodNode.Style.DimNode();
                }

                tree.Add(paymentMethodNode);
            }
        }

        /// <summary>
        /// Non-deleted countries sorted by name.
        /// </summary>
        private void RenderCountriesRoot(XmlTree tree)
        {
            // Deleted countries are excluded and the rest sorted by Name.
            var countries = from c in Country.All() where c.Deleted == false orderby c.Name select c;

            foreach (var country in countries)
            {
                XmlTreeNode countryNode = XmlTreeNode.Create(this);
                countryNode.NodeID = GetNodeIdentifier(SettingsNodeType.Country, country.CountryId);
                countryNode.Text = country.Name;
                // Clicking opens the country editor through openCountry(id).
                countryNode.Action = string.Format("javascript:openCountry({0})", country.CountryId);
                countryNode.Icon = this.GetIconUrl("globe-medium-green.png");
                countryNode.OpenIcon = this.GetIconUrl("globe-medium-green.png");
                countryNode.NodeType = "settings_orders_countries_country";
                countryNode.Menu = new System.Collections.Generic.List<IAction>
                                       {
                                           ActionDelete.Instance
                                       };
                tree.Add(countryNode);
            }
        }

        /// <summary>
        /// Currencies are labelled and sorted by ISO code, not by a display name.
        /// </summary>
        private void RenderCurrenciesRoot(XmlTree tree)
        {
            // The declared IOrderedQueryable type means Currency.All() is queryable, so the filter
            // and sort are composed before enumeration.
            System.Linq.IOrderedQueryable<Currency> currencies = from c in Currency.All()
                                                       where c.Deleted == false
                                                       orderby c.ISOCode
                                                       select c;

            foreach (var currency in currencies)
            {
                XmlTreeNode currencyNode = XmlTreeNode.Create(this);
                currencyNode.NodeID = GetNodeIdentifier(SettingsNodeType.Currency, currency.CurrencyId);
                currencyNode.Text = currency.ISOCode;
                // Clicking opens the currency editor through openCurrency(id).
                currencyNode.Action = string.Format("javascript:openCurrency({0})", currency.CurrencyId);
                currencyNode.Icon = this.GetIconUrl("money--arrow.png");
                currencyNode.OpenIcon = this.GetIconUrl("money--arrow.png");
                currencyNode.NodeType = "settings_orders_currencies_currency";
                currencyNode.Menu = new System.Collections.Generic.List<IAction>
                                        {
                                            ActionDelete.Instance
                                        };
                tree.Add(currencyNode);
            }
        }

        /// <summary>
        /// Non-deleted order number series sorted by name.
        /// </summary>
        private void RenderOrderNumbersRoot(XmlTree tree)
        {
            // The "@" prefix lets the contextual keyword "on" serve as the range variable name.
            var orderNumbers = from @on in OrderNumberSerie.All() where @on.Deleted == false orderby @on.OrderNumberName select @on;

            foreach (var orderNumber in orderNumbers)
            {
                XmlTreeNode orderNumberSerieNode = XmlTreeNode.Create(this);
                orderNumberSerieNode.NodeID = GetNodeIdentifier(SettingsNodeType.OrderNumberSeries, orderNumber.OrderNumberId);
                orderNumberSerieNode.Text = orderNumber.OrderNumberName;
                // The OrderNumberId is passed to openOrderNumber(id) from RenderJS.
                orderNumberSerieNode.Action = string.Format("javascript:openOrderNumber({0})", orderNumber.OrderNumberId);
                orderNumberSerieNode.Icon = this.GetIconUrl("counter-count-up.png");
                orderNumberSerieNode.OpenIcon = this.GetIconUrl("counter-count-up.png");
                orderNumberSerieNode.NodeType = "settings_orders_ordernumbersseries_ordernumberserie";
                orderNumberSerieNode.Menu = new System.Collections.Generic.List<IAction>
                                                {
                                                    ActionDelete.Instance
                                                };
                tree.Add(orderNumberSerieNode);
            }
        }

        /// <summary>
        /// The email profiles and email types folders.
        /// </summary>
        private void RenderEmailRoot(XmlTree tree)
        {
            // The email folder has two children: profiles first, then types.
            XmlTreeNode profilesRoot = XmlTreeNode.Create(this);
            profilesRoot.NodeID = GetNodeIdentifier(SettingsNodeType.EmailProfileRoot, -1);
            profilesRoot.Text = this.GetLocalizedText("menu_settings_email_profiles");
            profilesRoot.Icon = this.GetIconUrl("mail-open-table.png");
            profilesRoot.OpenIcon = this.GetIconUrl("mail-open-table.png");
            profilesRoot.Action = "javascript:openDefaultPage()";
            profilesRoot.Menu = new System.Collections.Generic.List<IAction>
                                    {
                                        ActionNew.Instance,
                                        ContextMenuSeperator.Instance,
                                        ActionRefresh.Instance
                                    };
            profilesRoot.NodeType = "settings_orders_emails_profiles_root";
            // Expanding sends "EmailProfileRoot_-1", which Render routes to RenderEmailProfiles.
            profilesRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.EmailProfileRoot, -1));
            profilesRoot.HasChildren = true;
            tree.Add(profilesRoot);

            XmlTreeNode typesRoot = XmlTreeNode.Create(this);
            typesRoot.NodeID = GetNodeIdentifier(SettingsNodeType.EmailTypeRoot, -1);
            typesRoot.Text = GetLocalizedText("menu_settings_email_types");
            typesRoot.Icon = this.GetIconUrl("mails.png");
            typesRoot.OpenIcon = this.GetIconUrl("mails.png");
            typesRoot.Action = "javascript:openDefaultPage()";
            typesRoot.Menu = new System.Collections.Generic.List<IAction>
                                 {
                                     ActionNew.Instance,
                                     ContextMenuSeperator.Instance,
                                     ActionRefresh.Instance
                                 };
            typesRoot.NodeType = "settings_orders_emails_types_root";
            // Expanding sends "EmailTypeRoot_-1", which Render routes to RenderEmailTypes.
            typesRoot.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.EmailTypeRoot, -1));
            typesRoot.HasChildren = true;
            tree.Add(typesRoot);
        }

        /// <summary>
        /// Every profile is marked expandable without checking for data, because its children are
        /// the global email types.
        /// </summary>
        private void RenderEmailProfiles(XmlTree tree)
        {
            // Deleted profiles are filtered by the Find predicate, and the rest are sorted by
            // Name.
            var profiles = EmailProfile.Find(profile => profile.Deleted == false).OrderBy(t => t.Name);
            foreach (var profile in profiles)
            {
                XmlTreeNode emailProfileNode = XmlTreeNode.Create(this);
                emailProfileNode.NodeID = GetNodeIdentifier(SettingsNodeType.EmailProfile, profile.EmailProfileId);
                emailProfileNode.Text = profile.Name;
                // Clicking opens the profile editor through openEmailProfile(id).
                emailProfileNode.Action = string.Format("javascript:openEmailProfile({0})", profile.EmailProfileId);
                emailProfileNode.Icon = this.GetIconUrl("mails.png");
                emailProfileNode.OpenIcon = this.GetIconUrl("mails.png");
                emailProfileNode.NodeType = "settings_orders_emails_profile";
                // This key uses the EmailProfileType type with the profile's id. Render then calls
                // RenderEmailProfileTypes, where CurrentId is this profile id.
                emailProfileNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(SettingsNodeType.EmailProfileType, profile.EmailProfileId));
                emailProfileNode.HasChildren = true; 
                // Profiles offer Delete and Refresh but no New.
                emailProfileNode.Menu = new System.Collections.Generic.List<IAction>
                                            {
                                                ActionDelete.Instance,
                                                ContextMenuSeperator.Instance,
                                                ActionRefresh.Instance
                                            };
                tree.Add(emailProfileNode);
            }
        }

        /// <summary>
        /// Children of the email types folder: non-deleted types sorted by Name, each a leaf with
        /// Delete. The same query feeds RenderEmailProfileTypes.
        /// </summary>
        private void RenderEmailTypes(XmlTree tree)
        {
            // Find filters out deleted types before they are sorted by Name.
            var types = EmailType.Find(type => type.Deleted == false).OrderBy(t => t.Name);
            foreach (var type in types)
            {
                XmlTreeNode typeNode = XmlTreeNode.Create(this);
                typeNode.NodeID = GetNodeIdentifier(SettingsNodeType.EmailType, type.EmailTypeId);
                typeNode.Text = type.Name;
                // Clicking opens the email type editor through openEmailType(id).
                typeNode.Action = string.Format("javascript:openEmailType({0})", type.EmailTypeId);
                typeNode.Icon = this.GetIconUrl("mail.png");
                typeNode.OpenIcon = this.GetIconUrl("mail.png");
                typeNode.NodeType = "settings_orders_emails_type";
                typeNode.Menu = new System.Collections.Generic.List<IAction>
                                    {
                                        ActionDelete.Instance
                                    };
                tree.Add(typeNode);
            }
        }

        /// <summary>
        /// Lists every live email type under one profile. The set is the same for every profile;
        /// only the profile id in the action differs.
        /// </summary>
        private void RenderEmailProfileTypes(XmlTree tree)
        {
            // Same query as RenderEmailTypes, so every profile shows the same list of types.
            var types = EmailType.Find(type => type.Deleted == false).OrderBy(e => e.Name);
            foreach (var type in types)
            {
                XmlTreeNode typeNode = XmlTreeNode.Create(this);
                // NodeID uses the email type id, so the same NodeID appears under each profile;
                // the profile id appears only in the action.
                typeNode.NodeID = GetNodeIdentifier(SettingsNodeType.EmailProfileType, type.EmailTypeId);
                typeNode.Text = type.Name;
                // Passes the email type id first and the profile id from CurrentId second,
                // matching openEmailProfileType(id, parentId).
                typeNode.Action = string.Format("javascript:openEmailProfileType({0}, {1})", type.EmailTypeId, this.CurrentId);
                typeNode.Icon = this.GetIconUrl("mail-open-document-text.png");
                typeNode.OpenIcon = this.GetIconUrl("mail-open-document-text.png");
                typeNode.NodeType = "settings_orders_emails_profile_type";
                // The empty menu means these profile/type pairs cannot be deleted from the tree.
                typeNode.Menu = new System.Collections.Generic.List<IAction>();
                tree.Add(typeNode);
            }
        }
        
       

        /// <summary>
        /// Lists every user returned by the security service, in the order the service gives them.
        /// </summary>
        private void RenderUsers(XmlTree tree)
        {
            // The user list comes from the security service, not from the entity store used by the
            // other lists.
            var securityService = ObjectFactory.Instance.Resolve<ZenvaLix.Security.ISecurityService>();
            // Enumerated once in the loop below; an empty result leaves the folder empty.
            var users = securityService.GetUsers();
            foreach (var user in users)
            {
                XmlTreeNode userNode = XmlTreeNode.Create(this);
                // The key reuses the UserSecurityRoot type with the user id, and no Source is set,
                // so user nodes are never expanded.
                userNode.NodeID = GetNodeIdentifier(SettingsNodeType.UserSecurityRoot, user.UserId);
                // The label is the user name; a null name gives a node with a null label, while
                // the action below falls back to an empty string.
                userNode.Text = user.UserName;
                // The user name is quoted as a JavaScript string argument, escaped as a script
                // string, with percent signs escaped so they are not decoded in the script URL.
                userNode.Action = string.Format("javascript:openUserSecurity('{0}')", HttpUtility.JavaScriptStringEncode(user.UserName ?? string.Empty).Replace("%", "\\u0025"));
                userNode.Icon = this.GetIconUrl("user.png");
                userNode.OpenIcon = this.GetIconUrl("user.png");
                userNode.Menu = new System.Collections.Generic.List<IAction>();
                // Shares the folder's NodeType string, so user nodes and the folder carry the same
                // type label.
                userNode.NodeType = "menu_settings_userSecurity_root";
                tree.Add(userNode);
            }
        }
    }
}
