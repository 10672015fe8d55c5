/*
 * Builds the Zenvalix section tree in the Umbraco back office and the client script that goes with
 * it. CreateRootNode asks the ITreeContentService registered as "TreeServiceShell" for the root,
 * and Render asks it for the children of the node being expanded. Both pass every content item
 * through the same ITreeNodeConverter to get XmlTreeNodes. Node keys hold a type and an id joined
 * by '_': CurrentNodeType reads the part before it and the inherited CurrentId reads the part
 * after it, and Render hands both to the service. RenderJS writes the JavaScript functions that
 * open edit pages, plus one tree-selection handler.
 */
using System;
using System.Linq;
using System.Text;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.Menu;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Logging;
using ZenvaLix.Umbraco7.Menu.Extensions;
using ZenvaLix.Umbraco7.Menu.TreeNodeConverter;
using ZenvaLix.Umbraco7.UI;

namespace ZenvaLix.Umbraco7.Menu
{
    public class LoadZenvalixTree : UmbracoTree
    {
        /// <summary>
        /// Shared by CreateRootNode and Render, so the root and every child node are shaped by the
        /// same conversion.
        /// </summary>
        readonly ITreeNodeConverter _treeNodeConverter;

        public LoadZenvalixTree(string application, ITreeNodeConverter treeNodeConverter) : base(application)
        {
            _treeNodeConverter = treeNodeConverter;
        }

        /// <summary>
        /// Used when no converter is supplied: it takes the ITreeNodeConverter registered in
        /// ObjectFactory when the tree is constructed.
        /// </summary>
        public LoadZenvalixTree(string application) : this(application, ObjectFactory.Instance.Resolve<ITreeNodeConverter>())
        {
            
        }

        /// <summary>
        /// Read on each access from NodeKey. Render passes it to GetChildren as the type of node
        /// whose children are wanted.
        /// </summary>
        protected string CurrentNodeType
        {
            get { return GetSettingsTypeForNode(NodeKey); }
        }

        /// <summary>
        /// An empty or null key means the tree is loading its top level, so the type is "root".
        /// </summary>
        string GetSettingsTypeForNode(string nodeKey)
        {
            if (string.IsNullOrEmpty(nodeKey))
            {
                return "root";
            }

            // Keeps only the segment before the first '_' and lowercases its first letter. For
            // example, "Category_12" gives "Category", which is returned as "category".
            var currentNode = nodeKey.Split(new[] { '_' }).First();
            return char.ToLowerInvariant(currentNode[0]) + currentNode.Substring(1);
        }

        /// <summary>
        /// Each block creates a named JavaScriptMethod, fills its body from a URL helper and
        /// appends the result of GetScript to the shared builder, so the page script holds the
        /// functions in this order. The function names and parameter names are emitted as they
        /// stand. Renaming one changes what client code has to call.
        /// </summary>
        public override void RenderJS(ref StringBuilder Javascript)
        {
            //expose open methods for the products nodes
            var openProductCatalogGroupMethod = new JavaScriptMethod("openProductCatalogGroup", "id");
            // Functions declared with an "id" parameter get a body from GetFrameUrlWithId. Those
            // with "id" and "parentId" use GetFrameUrlWithIdAndParent, and parameterless ones use
            // GetFrameUrl. When the parameters change, the helper has to change with them.
            openProductCatalogGroupMethod.AppendToBody(this.GetFrameUrlWithId("/catalog/editproductcataloggroup.aspx"));
            Javascript.Append(openProductCatalogGroupMethod.GetScript());

            var openProductCatalogMethod = new JavaScriptMethod("openProductCatalog", "id");
            openProductCatalogMethod.AppendToBody(this.GetFrameUrlWithId("/catalog/editproductcatalog.aspx"));
            Javascript.Append(openProductCatalogMethod.GetScript());

            var openCategoryMethod = new JavaScriptMethod("openCategory", "id");
            openCategoryMethod.AppendToBody(this.GetFrameUrlWithId("/catalog/editcategory.aspx"));
            Javascript.Append(openCategoryMethod.GetScript());

            var openSearchMethod = new JavaScriptMethod("openProductCatalogSearch", "id");
            openSearchMethod.AppendToBody(this.GetFrameUrlWithId("/catalog/searchproduct.aspx"));
            Javascript.Append(openSearchMethod.GetScript());

            // The selection handler is written once, in the middle of the function list. Because
            // it runs inside a timeout, its position among these definitions does not decide when
            // it binds.
            AddSelectNodeEventHandler(Javascript);

            //expose open methods for the stores nodes
            var openStoresStartPageMethod = new JavaScriptMethod("openStoresStartPage");
            openStoresStartPageMethod.AppendToBody(this.GetFrameUrl("/Catalog/StoresStartPage.aspx"));
            Javascript.Append(openStoresStartPageMethod.GetScript());

            var openStartPageMethod = new JavaScriptMethod("openStartPage");
            openStartPageMethod.AppendToBody(this.GetFrameUrl("/Vue/index.html#dashboard"));
            Javascript.Append(openStartPageMethod.GetScript());

            //expose open methods for the orders nodes
            JavaScriptMethod openGroupMethod = new JavaScriptMethod("openGroup", "id");
            openGroupMethod.AppendToBody(this.GetFrameUrlWithId("/orders/viewordergroup.aspx"));
            Javascript.Append(openGroupMethod.GetScript());

            var openOrderMethod = new JavaScriptMethod("openOrder", "id");
            openOrderMethod.AppendToBody(this.GetFrameUrlWithId("/orders/editorder.aspx"));
            Javascript.Append(openOrderMethod.GetScript());

            var openSearchOrderMethod = new JavaScriptMethod("openSearch", "id");
            openSearchOrderMethod.AppendToBody(this.GetFrameUrlWithId("/orders/search.aspx"));
            Javascript.Append(openSearchOrderMethod.GetScript());

            var openOrdersStartPageMethod = new JavaScriptMethod("openOrdersStartPage");
            openOrdersStartPageMethod.AppendToBody(this.GetFrameUrl("/orders/OrdersStartPage.aspx"));
            Javascript.Append(openOrdersStartPageMethod.GetScript());

            //expose open methods for the marketing nodes
            var openCampaignMethod = new JavaScriptMethod("openCampaign", "id", "parentId");
            // Campaigns need both the campaign id and a parentId, so this function is declared
            // with two parameters.
            openCampaignMethod.AppendToBody(this.GetFrameUrlWithIdAndParent("/marketing/editcampaign.aspx"));
            Javascript.Append(openCampaignMethod.GetScript());

            var openCampaignItemMethod = new JavaScriptMethod("openCampaignItem", "id", "parentId");
            openCampaignItemMethod.AppendToBody(this.GetFrameUrlWithIdAndParent("/marketing/editcampaignitem.aspx"));
            Javascript.Append(openCampaignItemMethod.GetScript());

            var openMarketingStartPageMethod = new JavaScriptMethod("openMarketingStartPage");
            openMarketingStartPageMethod.AppendToBody(this.GetFrameUrl("/Marketing/MarketingStartPage.aspx"));
            Javascript.Append(openMarketingStartPageMethod.GetScript());

            //expose open methods for the analytics nodes
            var openOrderAnalyticsMethod = new JavaScriptMethod("openOrderAnalytics");
            openOrderAnalyticsMethod.AppendToBody(this.GetFrameUrl("/analytics/OrderAnalytics.aspx"));
            Javascript.Append(openOrderAnalyticsMethod.GetScript());

            var openProductAnalyticsMethod = new JavaScriptMethod("openProductAnalytics");
            openProductAnalyticsMethod.AppendToBody(this.GetFrameUrl("/analytics/ProductAnalytics.aspx"));
            Javascript.Append(openProductAnalyticsMethod.GetScript());

            var openAnalyticsStartPageMethod = new JavaScriptMethod("openAnalyticsStartPage");
            openAnalyticsStartPageMethod.AppendToBody(this.GetFrameUrl("/Analytics/AnalyticsStartPage.aspx"));
            Javascript.Append(openAnalyticsStartPageMethod.GetScript());

            //expose open methods for the definitions nodes
            var openDefinitionMethod = new JavaScriptMethod("openDefinition", "id");
            openDefinitionMethod.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdefinition.aspx"));
            Javascript.Append(openDefinitionMethod.GetScript());

            var openDefinitionFieldMethod = new JavaScriptMethod("openDefinitionField", "id", "parentId");
            openDefinitionFieldMethod.AppendToBody(this.GetFrameUrlWithIdAndParent("/settings/definitions/editdefinitionfield.aspx"));
            Javascript.Append(openDefinitionFieldMethod.GetScript());

            var openProductDefinitionMethod = new JavaScriptMethod("openProductDefinition", "id");
            openProductDefinitionMethod.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editproductdefinition.aspx"));
            Javascript.Append(openProductDefinitionMethod.GetScript());

            // This function takes only "id", unlike openDefinitionField, so it uses the single-id
            // URL helper.
            var openProductDefinitionFieldMethod = new JavaScriptMethod("openProductDefinitionField", "id");
            openProductDefinitionFieldMethod.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editproductdefinitionfield.aspx"));
            Javascript.Append(openProductDefinitionFieldMethod.GetScript());

            //expose open methods for the settings nodes
            var openShippingMethod = new JavaScriptMethod("openShippingMethod", "id");
            openShippingMethod.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editshippingmethod.aspx"));
            Javascript.Append(openShippingMethod.GetScript());

            var openPaymentMethod = new JavaScriptMethod("openPaymentMethod", "id");
            openPaymentMethod.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editpaymentmethod.aspx"));
            Javascript.Append(openPaymentMethod.GetScript());

            var openCountry = new JavaScriptMethod("openCountry", "id");
            openCountry.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editCountry.aspx"));
            Javascript.Append(openCountry.GetScript());

            var openCurrency = new JavaScriptMethod("openCurrency", "id");
            openCurrency.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editCurrency.aspx"));
            Javascript.Append(openCurrency.GetScript());

            var openOrderNumber = new JavaScriptMethod("openOrderNumber", "id");
            openOrderNumber.AppendToBody(this.GetFrameUrlWithId("/settings/orders/editOrderNumberSerie.aspx"));
            Javascript.Append(openOrderNumber.GetScript());

            var openEmailProfile = new JavaScriptMethod("openEmailProfile", "id");
            openEmailProfile.AppendToBody(this.GetFrameUrlWithId("/settings/email/editemailProfile.aspx"));
            Javascript.Append(openEmailProfile.GetScript());

            var openEmailType = new JavaScriptMethod("openEmailType", "id");
            openEmailType.AppendToBody(this.GetFrameUrlWithId("/settings/email/editemailtype.aspx"));
            Javascript.Append(openEmailType.GetScript());

            var openEmailProfileType = new JavaScriptMethod("openEmailProfileType", "id", "parentId");
            openEmailProfileType.AppendToBody(this.GetFrameUrlWithIdAndParent("/settings/email/editEmailProfileType.aspx"));
            Javascript.Append(openEmailProfileType.GetScript());

            var openPriceGroup = new JavaScriptMethod("openPriceGroup", "id");
            openPriceGroup.AppendToBody(this.GetFrameUrlWithId("/settings/catalog/editpricegroup.aspx"));
            Javascript.Append(openPriceGroup.GetScript());

            // This function is emitted under the name "uc_openDataType", and client code must call
            // it by exactly that name.
            var openDataType = new JavaScriptMethod("uc_openDataType", "id");
            openDataType.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdatatype.aspx"));
            Javascript.Append(openDataType.GetScript());

            var openDataTypeEnum = new JavaScriptMethod("openDataTypeEnum", "id");
            openDataTypeEnum.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editDataTypeEnum.aspx"));
            Javascript.Append(openDataTypeEnum.GetScript());
            
            JavaScriptMethod openProductRelationType = new JavaScriptMethod("openProductRelationType", "id");
            openProductRelationType.AppendToBody(this.GetFrameUrlWithId("/settings/catalog/editproductrelationtype.aspx"));
            Javascript.Append(openProductRelationType.GetScript());


            var openUserSecurity = new JavaScriptMethod("openUserSecurity", "id");
            openUserSecurity.AppendToBody(this.GetFrameUrlWithId("/settings/security/EditUserAccess.aspx"));
            Javascript.Append(openUserSecurity.GetScript());



            var openUserGroupSecurity = new JavaScriptMethod("openUserGroupSecurity", "id");
            openUserGroupSecurity.AppendToBody(this.GetFrameUrlWithId("/settings/security/EditUserGroupAccess.aspx"));
            Javascript.Append(openUserGroupSecurity.GetScript());
            
            var openSearchSettings = new JavaScriptMethod("openSearchSettings");
            openSearchSettings.AppendToBody(this.GetFrameUrl("/settings/search/SearchSettings.aspx"));
            Javascript.Append(openSearchSettings.GetScript());


            var openDefaultPage = new JavaScriptMethod("openDefaultPage");
            // This body is not a frame URL. It is a literal call that asks UmbClientMgr to open
            // the 'Zenvalix' dashboard.
            openDefaultPage.AppendToBody("UmbClientMgr.appActions().openDashboard('Zenvalix')");
            Javascript.Append(openDefaultPage.GetScript());

            // The same overview page is emitted twice: here with an id, and below as
            // openProductDefinitionsGraph with no id.
            var openDefinitionsGraphMethod = new JavaScriptMethod("openDefinitionsGraphWithId", "id");
            openDefinitionsGraphMethod.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdefinitionsOverview.aspx"));
            Javascript.Append(openDefinitionsGraphMethod.GetScript());

            var openProductDefinitionsGraphMethod = new JavaScriptMethod("openProductDefinitionsGraph");
            openProductDefinitionsGraphMethod.AppendToBody(this.GetFrameUrl("/settings/definitions/editdefinitionsOverview.aspx"));
            Javascript.Append(openProductDefinitionsGraphMethod.GetScript());

            var openSettingsStartPageMethod = new JavaScriptMethod("openSettingsStartPage");
            openSettingsStartPageMethod.AppendToBody(this.GetFrameUrl("/Settings/SettingsStartPage.aspx"));
            Javascript.Append(openSettingsStartPageMethod.GetScript());

            //expose global open function
            var openContentPageMethod = new JavaScriptMethod("openContentPage", "url");
            // This is the only function that takes a "url" argument rather than an id. Its body
            // comes from CreateFrameUrl, so callers choose the page.
            openContentPageMethod.AppendToBody(this.CreateFrameUrl());
            Javascript.Append(openContentPageMethod.GetScript());
        }

        /// <summary>
        /// Appends a script that, after a delay, listens for node selection in the Angular tree.
        /// For nodes in the "Zenvalix" section, it pushes the selected node into the app state and
        /// into the current-node scope.
        /// </summary>
        void AddSelectNodeEventHandler(StringBuilder javascript)
        {
            javascript.AppendLine();
            // The frame Injector is undefined when called too early but we directly needs to use it so therefore timeout needs to be used here.
            // Try in the function below no react on init and only react when Zenvalix tree is clicked.
            javascript.AppendLine("window.setTimeout(function() {");
            // The handler is attached to the treeEventHandler found on the Angular scope of the
            // element with id "tree", so that element and its scope must exist when the timeout
            // fires.
            javascript.AppendLine("  angular.element(\"#tree\").scope().treeEventHandler.bind(\"treeNodeSelect\", function(ev, args) {");
            javascript.AppendLine("    var n = args.node;");
            // Selections in other sections are ignored, which leaves their state handling
            // untouched.
            javascript.AppendLine("    if (n.section == \"Zenvalix\")");
            javascript.AppendLine("    {");
            // The appState service is taken from the injector of the "umbracoMainPageBody"
            // element. Both tree state and menu state then get the same node.
            javascript.AppendLine("      var appState = angular.element(document.getElementById(\"umbracoMainPageBody\")).injector().get(\"appState\");");
            javascript.AppendLine("      appState.setTreeState(\"selectedNode\", args.node);");
            javascript.AppendLine("      appState.setMenuState(\"currentNode\", args.node);");
            // Microsoft Edge fails also on setting node to undefined therefore we must check for a node in jQuery context and sets it instead of push undefined in jQuery
            javascript.AppendLine("      angular.element(\"#tree .root ul\").first().children().each(function() { $(this).scope().currentNode = args.node })");
            javascript.AppendLine("    }");
            javascript.AppendLine("  });");
            // The binding runs 500 ms after the script executes. If the tree is still not ready by
            // then, the angular.element lookups above fail.
            javascript.AppendLine("}, 500);");
        }

        /// <summary>
        /// Fills the tree with the children of the node being expanded. The node type and id come
        /// from NodeKey, and each child is converted and added in the order the service returns
        /// them.
        /// </summary>
        public override void Render(ref XmlTree tree)
        {
            try
            {
                var treeService = ObjectFactory.Instance.Resolve<ITreeContentService>("TreeServiceShell");
                string currentNodeType = CurrentNodeType;
                // This is -1 when NodeKey has no numeric second segment, for example at the root.
                int currentNodeId = CurrentId;
                // The id is passed as a string. At the root this means "-1" together with the type
                // "root".
                var children = treeService.GetChildren(currentNodeType, currentNodeId.ToString());
               

                foreach (var childContent in children)
                {
                    // Each child starts from a fresh XmlTreeNode created for this tree, which the
                    // converter then fills from the content item.
                    var  child = _treeNodeConverter.Convert(this, XmlTreeNode.Create(this), childContent);
                    tree.Add(child);
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged and not rethrown, so the tree keeps the children that were
                // added before the exception and shows no error.
                new LoggingService().Error<LoadZenvalixTree>(ex);
            }
        }

        /// <summary>
        /// Replaces the base-provided root node with the converted one, built from the service's
        /// root content.
        /// </summary>
        protected override void CreateRootNode(ref XmlTreeNode rootNode)
        {
            var root = ObjectFactory.Instance.Resolve<ITreeContentService>("TreeServiceShell").GetRoot();
            if (root != null)
            {
                rootNode =  _treeNodeConverter.Convert(this, rootNode, root);                                            
            }
            else
            {
                // When the service has no root, rootNode is set to null rather than left as the
                // default node.
                rootNode = null;
            }
        }
    }
}
