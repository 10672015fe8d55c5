/*
 * Builds the back-office analytics tree. The root node opens an analytics start page, and
 * expanding it (an empty NodeKey) adds two leaf nodes, one for product analytics and one for order
 * analytics. Each node's Action calls a client-side function that RenderJS emits, and that
 * function opens its page in the content frame. Node keys are enum member names: GetNodeIdentifier
 * writes them and CurrentNodeType parses NodeKey back into the enum. Render only produces children
 * for the root, which matches the leaves being created with HasChildren set to false.
 */
using System;
using System.Text;
using umbraco.BusinessLogic;
using umbraco.cms.presentation.Trees;
using umbraco.BusinessLogic.Actions;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ZenvaLix.Security;
using ZenvaLix.EntitiesV2;
using umbraco.interfaces;
using ZenvaLix.Umbraco.Menu.Extensions;
using ZenvaLix.Umbraco.Menu.Actions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Umbraco.UI;

namespace ZenvaLix.Umbraco.Menu
{
    public class LoadAnalytics : UmbracoTree
    {
        /// <summary>
        /// The member names are the node keys themselves, so renaming a member changes the
        /// identifiers written into node IDs and Source URLs, and the keys Enum.Parse will accept.
        /// </summary>
        protected enum AnalyticsNodeType
        {
            Root = 0,
            Products,
            Orders
        }

        public ILoggingService LoggingService { get; set; }

        /// <summary>
        /// Re-parsed on each read from the NodeKey of the current request; it is not cached.
        /// </summary>
        protected AnalyticsNodeType CurrentNodeType
        {
            get
            {
                return GetSettingsTypeForNode(NodeKey);
            }
        }

        /// <summary>
        /// A null or empty key means the tree itself is being expanded, so it maps to Root. Any
        /// other key goes through Enum.Parse, which is case-sensitive here and throws
        /// ArgumentException for an unknown name. Enum.Parse also accepts numeric text, so "1"
        /// yields Products.
        /// </summary>
        protected AnalyticsNodeType GetSettingsTypeForNode(string nodeKey)
        {
            if (String.IsNullOrEmpty(nodeKey)) {
                return AnalyticsNodeType.Root;
            }

            return (AnalyticsNodeType)Enum.Parse(typeof(AnalyticsNodeType) ,nodeKey);
        }

        /// <summary>
        /// Produces the bare member name, e.g. Orders becomes "Orders", with no id suffix.
        /// </summary>
        string GetNodeIdentifier(AnalyticsNodeType type)
        {
            return string.Format("{0}", type.ToString());
        }

        public LoadAnalytics(string application, ILoggingService loggingService)
            : base(application)
        {
            LoggingService = loggingService;
        }

        /// <summary>
        /// Resolves the logging service from the ObjectFactory container when no service is passed
        /// in.
        /// </summary>
        public LoadAnalytics(string application)
            : this(application, ObjectFactory.Instance.Resolve<ILoggingService>())
        {
        }

        /// <summary>
        /// Emits three parameterless functions whose names must match the Action strings set in
        /// RenderAnalyticsRoot and CreateRootNode, or clicking those nodes calls an undefined
        /// function.
        /// </summary>
        public override void RenderJS(ref StringBuilder Javascript)
        {
            JavaScriptMethod openOrderAnalytics = new JavaScriptMethod("openOrderAnalytics");
            openOrderAnalytics.AppendToBody(this.GetFrameUrl("/analytics/OrderAnalytics.aspx"));
            Javascript.Append(openOrderAnalytics.GetScript());

            JavaScriptMethod openProductAnalytics = new JavaScriptMethod("openProductAnalytics");
            openProductAnalytics.AppendToBody(this.GetFrameUrl("/analytics/ProductAnalytics.aspx"));
            Javascript.Append(openProductAnalytics.GetScript());

            JavaScriptMethod openAnalyticsStartPage = new JavaScriptMethod("openAnalyticsStartPage");
            string url = this.GetFrameUrl("/Analytics/AnalyticsStartPage.aspx");
            openAnalyticsStartPage.AppendToBody(url);
            Javascript.Append(openAnalyticsStartPage.GetScript());
        }

        public override void Render(ref XmlTree tree)
        {
            try
            {
                // Only Root adds nodes. A Products or Orders key renders nothing, which is
                // consistent with both leaves being created without children.
                switch (CurrentNodeType)
                {
                    case AnalyticsNodeType.Root:
                        RenderAnalyticsRoot(tree);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception and then rethrows it, so a failed render still fails the tree
                // request.
                LoggingService.Log<LoadAnalytics>(ex);
                throw;
            }
        }

        /// <summary>
        /// Adds the product node and then the order node, in that order. Each node's Source carries
        /// its own key, which would come back as NodeKey and parse to a non-root type.
        /// </summary>
        protected virtual void RenderAnalyticsRoot(XmlTree tree)
        {
            var productAnalyticsNode = XmlTreeNode.Create(this);
            productAnalyticsNode.NodeID = GetNodeIdentifier(AnalyticsNodeType.Products);
            productAnalyticsNode.Text = GetLocalizedText("menu_analytics_products_root");
            productAnalyticsNode.Icon = this.GetIconUrl("box.png");
            productAnalyticsNode.OpenIcon = this.GetIconUrl("box.png");
            productAnalyticsNode.Action = "javascript:openProductAnalytics();";
            productAnalyticsNode.Menu = new List<IAction>();
            productAnalyticsNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(AnalyticsNodeType.Products));
            productAnalyticsNode.HasChildren = false;
            tree.Add(productAnalyticsNode);

            var orderAnalyticsNode = XmlTreeNode.Create(this);
            orderAnalyticsNode.NodeID = GetNodeIdentifier(AnalyticsNodeType.Orders);
            orderAnalyticsNode.Text = GetLocalizedText("menu_analytics_orders_root");
            orderAnalyticsNode.Icon = this.GetIconUrl("documents-stack.png");
            orderAnalyticsNode.OpenIcon = this.GetIconUrl("documents-stack.png");
            orderAnalyticsNode.Action = "javascript:openOrderAnalytics()";
            orderAnalyticsNode.Menu = new List<IAction>();
            orderAnalyticsNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(AnalyticsNodeType.Orders));
            orderAnalyticsNode.HasChildren = false;
            tree.Add(orderAnalyticsNode);
        }

        /// <summary>
        /// Assigning a fresh empty list leaves the root without context menu actions.
        /// </summary>
        protected override void CreateRootNode(ref XmlTreeNode rootNode)
        {
            rootNode.Text = GetLocalizedText("menu_analytics_root");
            rootNode.Icon = this.GetIconUrl("chart-up-color.png");
            rootNode.OpenIcon = this.GetIconUrl("chart-up-color.png");
            rootNode.NodeType = "Analytics_Root";
            rootNode.NodeID = "Analytics";
            rootNode.Action = "javascript:openAnalyticsStartPage()";
            rootNode.Menu = new List<IAction>();
        }
    }
}
