/*
 * Builds the zenvaLix section tree for the Umbraco back office. CreateRootNode and Render ask the
 * ITreeContentService registered under the name TreeServiceShell for the root item and for the
 * children of the node being expanded. They pass each item through the injected ITreeNodeConverter
 * to get an XmlTreeNode. The service learns which node to expand from a type string derived from
 * NodeKey and from the numeric CurrentId inherited from UmbracoTree. RenderJS emits the global
 * JavaScript functions that load each edit page into the right frame, plus the title and
 * node-selection scripts.
 */
using System;
using System.Linq;
using System.Text;
using ZenvaLix.Infrastructure;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Logging;
using ZenvaLix.Umbraco.Menu.Extensions;
using ZenvaLix.Umbraco.Menu.TreeNodeConverter;
using ZenvaLix.Umbraco.UI;
using umbraco.interfaces;
using XmlTree = umbraco.cms.presentation.Trees.XmlTree;
using XmlTreeNode = umbraco.cms.presentation.Trees.XmlTreeNode;

namespace ZenvaLix.Umbraco.Menu
{
    public class LoadzenvaLixTree : UmbracoTree
    {
        /// <summary>
        /// Converts service items into XmlTreeNodes; used for both the root and the children, so
        /// every node is built the same way.
        /// </summary>
        private readonly ITreeNodeConverter _treeNodeConverter;

		public LoadzenvaLixTree(string application, ITreeNodeConverter treeNodeConverter)
            : base(application)
        {
            _treeNodeConverter = treeNodeConverter;
        }

		/// <summary>
		/// Falls back to the converter registered in ObjectFactory; the other constructor lets a
		/// caller pass one in directly.
		/// </summary>
		public LoadzenvaLixTree(string application)
            : this(application, ObjectFactory.Instance.Resolve<ITreeNodeConverter>())
        {
        }

        /// <summary>
        /// The type key sent to the tree service for the node being rendered; it is "root" when
        /// NodeKey is null or empty.
        /// </summary>
        protected string CurrentNodeType
        {
            get { return GetSettingsTypeForNode(this.NodeKey); }
        }

        /// <summary>
        /// Takes the text before the first underscore and lowercases only its first character. So
        /// "ProductCatalog_7" gives "productCatalog", and a key with no underscore is used whole
        /// with the same lowercasing.
        /// </summary>
        private string GetSettingsTypeForNode(string nodeKey)
        {
            if (string.IsNullOrEmpty(nodeKey))
            {
                return "root";
            }
            string nodeType = nodeKey.Split('_').First();
            return char.ToLowerInvariant(nodeType[0]) + nodeType.Substring(1);
        }

        /// <summary>
        /// Appends one global function per edit page. Functions declared with an id or parentId
        /// parameter must keep those exact names, because the frame-url helpers emit code that
        /// reads the variables id and parentId. For example, openCategory(12) sets the right frame
        /// to the resolved editcategory.aspx with ?id=12 appended.
        /// </summary>
        public override void RenderJS(ref StringBuilder Javascript)
        {
            var openProductCatalogGroupScript = new JavaScriptMethod("openProductCatalogGroup", "id");
            openProductCatalogGroupScript.AppendToBody(this.GetFrameUrlWithId("/catalog/editproductcataloggroup.aspx"));
            Javascript.Append(openProductCatalogGroupScript.GetScript());

            var openProductCatalogScript = new JavaScriptMethod("openProductCatalog", "id");
            openProductCatalogScript.AppendToBody(this.GetFrameUrlWithId("/catalog/editproductcatalog.aspx"));
            Javascript.Append(openProductCatalogScript.GetScript());

            var openCategoryScript = new JavaScriptMethod("openCategory", "id");
            openCategoryScript.AppendToBody(this.GetFrameUrlWithId("/catalog/editcategory.aspx"));
            Javascript.Append(openCategoryScript.GetScript());

			var openProductCatalogSearchScript = new JavaScriptMethod("openProductCatalogSearch", "id");
			openProductCatalogSearchScript.AppendToBody(this.GetFrameUrlWithId("/catalog/searchproduct.aspx"));
			Javascript.Append(openProductCatalogSearchScript.GetScript());

            // setAppTitle replaces 'undefined' in the document title with zenvaLix after a 500 ms
            // delay, and sets the #treeWindowLabel text at once.
            var setTitleScript = new JavaScriptMethod("setAppTitle");
            setTitleScript.AppendToBody("window.setTimeout(function() { window.document.title = window.document.title.replace('undefined', 'zenvaLix'); }, 500);");
            setTitleScript.AppendToBody("$('#treeWindowLabel').html('zenvaLix');");

            Javascript.Append(setTitleScript.GetScript());

            //fire on load
            Javascript.Append("setAppTitle();");

            //fire on click
            Javascript.Append("jQuery('.zenvaLix').click(function() { setAppTitle(); });");

            // Adds the script that records Angular tree selection state for zenvaLix nodes; see
            // AddSelectNodeEventHandler.
            AddSelectNodeEventHandler(Javascript);

			// Start-page functions take no parameters, so they use GetFrameUrl, whose generated
			// code reads no browser variables.
			var openStoresStartPage = new JavaScriptMethod("openStoresStartPage");
			openStoresStartPage.AppendToBody(this.GetFrameUrl("/Catalog/StoresStartPage.aspx"));
			Javascript.Append(openStoresStartPage.GetScript());

			var openStartPage = new JavaScriptMethod("openStartPage");
			openStartPage.AppendToBody(this.GetFrameUrl("/LandingPages/StartPage.aspx"));
			Javascript.Append(openStartPage.GetScript());

			var openGroupScript = new JavaScriptMethod("openGroup", "id");
			openGroupScript.AppendToBody(this.GetFrameUrlWithId("/orders/viewordergroup.aspx"));
			Javascript.Append(openGroupScript.GetScript());

			var openOrderScript = new JavaScriptMethod("openOrder", "id");
			openOrderScript.AppendToBody(this.GetFrameUrlWithId("/orders/editorder.aspx"));
			Javascript.Append(openOrderScript.GetScript());

			var openSearchScript = new JavaScriptMethod("openSearch", "id");
			openSearchScript.AppendToBody(this.GetFrameUrlWithId("/orders/search.aspx"));
			Javascript.Append(openSearchScript.GetScript());

			var openOrdersStartPage = new JavaScriptMethod("openOrdersStartPage");
			openOrdersStartPage.AppendToBody(this.GetFrameUrl("/orders/OrdersStartPage.aspx"));
			Javascript.Append(openOrdersStartPage.GetScript());

			// Functions built with GetFrameUrlWithIdAndParent declare both id and parentId, and
			// the page receives them as the id and parent query parameters. For example,
			// openCampaign(5, 2) loads editcampaign.aspx?id=5&parent=2.
			var openCampaign = new JavaScriptMethod("openCampaign", "id", "parentId");
			openCampaign.AppendToBody(this.GetFrameUrlWithIdAndParent("/marketing/editcampaign.aspx"));
			Javascript.Append(openCampaign.GetScript());

			var openCampaignItem = new JavaScriptMethod("openCampaignItem", "id", "parentId");
			openCampaignItem.AppendToBody(this.GetFrameUrlWithIdAndParent("/marketing/editcampaignitem.aspx"));
			Javascript.Append(openCampaignItem.GetScript());

			var openMarketingStartPage = new JavaScriptMethod("openMarketingStartPage");
			openMarketingStartPage.AppendToBody(this.GetFrameUrl("/Marketing/MarketingStartPage.aspx"));
			Javascript.Append(openMarketingStartPage.GetScript());

			var openOrderAnalyticsScript = new JavaScriptMethod("openOrderAnalytics");
			openOrderAnalyticsScript.AppendToBody(this.GetFrameUrl("/analytics/OrderAnalytics.aspx"));
			Javascript.Append(openOrderAnalyticsScript.GetScript());

			var openProductAnalyticsScript = new JavaScriptMethod("openProductAnalytics");
			openProductAnalyticsScript.AppendToBody(this.GetFrameUrl("/analytics/ProductAnalytics.aspx"));
			Javascript.Append(openProductAnalyticsScript.GetScript());

			var openAnalyticsStartPage = new JavaScriptMethod("openAnalyticsStartPage");
			openAnalyticsStartPage.AppendToBody(this.GetFrameUrl("/Analytics/AnalyticsStartPage.aspx"));
			Javascript.Append(openAnalyticsStartPage.GetScript());

			var openDefinition = new JavaScriptMethod("openDefinition", "id");
			openDefinition.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdefinition.aspx"));
			Javascript.Append(openDefinition.GetScript());

			var openDefinitionField = new JavaScriptMethod("openDefinitionField", "id", "parentId");
			openDefinitionField.AppendToBody(this.GetFrameUrlWithIdAndParent("/settings/definitions/editdefinitionfield.aspx"));
			Javascript.Append(openDefinitionField.GetScript());

			var openProductDefinition = new JavaScriptMethod("openProductDefinition", "id");
			openProductDefinition.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editproductdefinition.aspx"));
			Javascript.Append(openProductDefinition.GetScript());

			var openProductDefinitionField = new JavaScriptMethod("openProductDefinitionField", "id");
			openProductDefinitionField.AppendToBody(
				this.GetFrameUrlWithId("/settings/definitions/editproductdefinitionfield.aspx"));
			Javascript.Append(openProductDefinitionField.GetScript());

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

			var openPriceGroupScript = new JavaScriptMethod("openPriceGroup", "id");
			openPriceGroupScript.AppendToBody(this.GetFrameUrlWithId("/settings/catalog/editpricegroup.aspx"));
			Javascript.Append(openPriceGroupScript.GetScript());

			// The client-side name carries a uc_ prefix, so callers must invoke uc_openDataType,
			// not openDataType.
			var openDataTypeScript = new JavaScriptMethod("uc_openDataType", "id");
			openDataTypeScript.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editdatatype.aspx"));
			Javascript.Append(openDataTypeScript.GetScript());

			var openDataTypeEnumScript = new JavaScriptMethod("openDataTypeEnum", "id");
			openDataTypeEnumScript.AppendToBody(this.GetFrameUrlWithId("/settings/definitions/editDataTypeEnum.aspx"));
			Javascript.Append(openDataTypeEnumScript.GetScript());

			var openProductRelationTypeScript = new JavaScriptMethod("openProductRelationType", "id");
			openProductRelationTypeScript.AppendToBody(this.GetFrameUrlWithId("/settings/catalog/editproductrelationtype.aspx"));
			Javascript.Append(openProductRelationTypeScript.GetScript());

			var openUserSecurityScript = new JavaScriptMethod("openUserSecurity", "id");
			openUserSecurityScript.AppendToBody(this.GetFrameUrlWithId("/settings/security/EditUserAccess.aspx"));
			Javascript.Append(openUserSecurityScript.GetScript());

			var openUserGroupSecurityScript = new JavaScriptMethod("openUserGroupSecurity", "id");
			openUserGroupSecurityScript.AppendToBody(this.GetFrameUrlWithId("/settings/security/EditUserGroupAccess.aspx"));
			Javascript.Append(openUserGroupSecurityScript.GetScript());

            var openSearchSettingsScript = new JavaScriptMethod("openSearchSettings");
            openSearchSettingsScript.AppendToBody(this.GetFrameUrl("/settings/search/SearchSettings.aspx"));
            Javascript.Append(openSearchSettingsScript.GetScript());

			// Opens the zenvaLix dashboard through Umbraco's client application actions instead of
			// setting the right frame's location.
			var openDefaultPageScript = new JavaScriptMethod("openDefaultPage");
            openDefaultPageScript.AppendToBody("UmbClientMgr.appActions().openDashboard('zenvaLix')");
            Javascript.Append(openDefaultPageScript.GetScript());

            var openProductDefinitionsGraph = new JavaScriptMethod("openProductDefinitionsGraph");
            openProductDefinitionsGraph.AppendToBody(this.GetFrameUrl("/settings/definitions/editdefinitionsOverview.aspx"));
            Javascript.Append(openProductDefinitionsGraph.GetScript());

            var openSettingsStartPage = new JavaScriptMethod("openSettingsStartPage");
            openSettingsStartPage.AppendToBody(this.GetFrameUrl("/Settings/SettingsStartPage.aspx"));
            Javascript.Append(openSettingsStartPage.GetScript());

            // openContentPage(url) sets the right frame to url exactly as given; CreateFrameUrl
            // emits only that assignment, so no path resolution happens for this function.
            var contentUrlScript = new JavaScriptMethod("openContentPage", "url");
            contentUrlScript.AppendToBody(this.CreateFrameUrl());
            Javascript.Append(contentUrlScript.GetScript());
        }

        /// <summary>
        /// Emits a script that waits 500 ms, then binds a treeNodeSelect handler on the Angular
        /// scope of the #tree element, so that scope is looked up only when the timeout fires. For
        /// a selected node in the zenvaLix section, the handler stores the node in appState as both
        /// the selected tree node and the current menu node. It also sets currentNode on the scope
        /// of every child of the first root list.
        /// </summary>
        private void AddSelectNodeEventHandler(StringBuilder javascript)
        {
            javascript.AppendLine();
			javascript.AppendLine("window.setTimeout(function() {");
            javascript.AppendLine("  angular.element(\"#tree\").scope().treeEventHandler.bind(\"treeNodeSelect\", function(ev, args) {");
            javascript.AppendLine("    var n = args.node;");

				// Only nodes whose section is zenvaLix change appState or the child scopes; other
				// selections leave them untouched.
				javascript.AppendLine("    if (n.section == \"zenvaLix\")");
				javascript.AppendLine("    {");
						javascript.AppendLine("      var appState = angular.element(document.getElementById(\"umbracoMainPageBody\")).injector().get(\"appState\");");
						javascript.AppendLine("      appState.setTreeState(\"selectedNode\", args.node);");
						javascript.AppendLine("      appState.setMenuState(\"currentNode\", args.node);");
						javascript.AppendLine(
							"      angular.element(\"#tree .root ul\").first().children().each(function() { $(this).scope().currentNode = args.node })");

                    
				javascript.AppendLine("    }");

            javascript.AppendLine("  });");

			javascript.AppendLine("}, 500);");
        }

        /// <summary>
        /// Adds the children of the node being expanded. CurrentNodeType and CurrentId both come
        /// from NodeKey: "Category_12" sends type "category" and id "12", while a key whose id part
        /// is missing or not numeric sends "-1".
        /// </summary>
        public override void Render(ref XmlTree tree)
        {
            try
            {
                // Resolved by name on every render, rather than held in a field like the
                // converter.
                var service = ObjectFactory.Instance.Resolve<ITreeContentService>("TreeServiceShell");

                var children = service.GetChildren(CurrentNodeType, CurrentId.ToString());

                foreach (var child in children)
                {
                    // Each child starts from a fresh node created for this tree; the converter
                    // fills it in from the service item and returns the node that is added.
                    var node = _treeNodeConverter.Convert(this, XmlTreeNode.Create(this), child);
                    tree.Add(node);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one partway through the loop, is logged and swallowed.
                // Nodes already added stay, so the tree shows a partial or empty list instead of
                // an error.
                new LoggingService().Log<LoadzenvaLixTree>(ex);
            }
        }

        /// <summary>
        /// Replaces rootNode with the converted root item from the same service. Nothing is caught
        /// here, so a failure while resolving the service, fetching the root or converting it
        /// reaches the caller.
        /// </summary>
        protected override void CreateRootNode(ref XmlTreeNode rootNode)
        {
			var service = ObjectFactory.Instance.Resolve<ITreeContentService>("TreeServiceShell");

			var item = service.GetRoot();
			if (item != null)
			{
				rootNode = _treeNodeConverter.Convert(this, rootNode, item);
			}
			else
			{
				// A null root item is passed back as a null rootNode through the ref parameter.
				rootNode = null;
			}
        }
    }
}
