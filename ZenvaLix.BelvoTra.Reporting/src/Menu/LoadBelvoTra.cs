namespace ZenvaLix.BelvoTra.Reporting.Menu
{
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Logging;
    using ZenvaLix.Umbraco.UI;
    using ZenvaLix.Umbraco.Web;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using umbraco.cms.presentation.Trees;
    using umbraco.interfaces;

    /// <summary>
    /// Tree that renders the reporting nodes.
    /// </summary>
    public class LoadBelvoTra :BaseTree
    {
        private ILoggingService _loggingService;


        /// <summary>
        /// Gets or sets the logging service.
        /// </summary>
        /// <value>
        /// The logging service.
        /// </value>
        public ILoggingService LoggingService
        {
            get { return _loggingService; }
            set
            {
                _loggingService = value;
            }
        }

       
        /// <summary>
        /// Gets the type of the current node.
        /// </summary>
        /// <value>
        /// The type of the current node.
        /// </value>
        protected BelvoTraNodeType CurrentNodeType
        {
            // An empty node key means the tree is being asked for the root's children. Any other
            // key must be the name of a BelvoTraNodeType member.
            get { return GetSettingsTypeForNode(NodeKey); }
        }

        /// <summary>
        /// Gets the type of the node.
        /// </summary>
        /// <param name="nodeKey">The node key.</param>
        /// <returns></returns>
        protected BelvoTraNodeType GetSettingsTypeForNode(string nodeKey)
        {
            // Umbraco passes no key for the root, so null and empty both map to Root.
            if (string.IsNullOrEmpty(nodeKey))
            {
                return BelvoTraNodeType.Root;
            }
            else
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not
                // a member, so a key must come from GetNodeIdentifier.
                return (BelvoTraNodeType)System.Enum.Parse(typeof(BelvoTraNodeType), nodeKey);
            }
        }

        /// <summary>
        /// Gets the node identifier.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private string GetNodeIdentifier(BelvoTraNodeType type)
        {
            // The identifier is the bare enum name, so BelvoTraNodeType.Orders gives "Orders",
            // which GetSettingsTypeForNode parses back to the same member.
            return string.Concat(type.ToString());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadBelvoTra" /> class.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="loggingService">The logging service.</param>
        public LoadBelvoTra(string application, ILoggingService loggingService)
            : base(application)
        {
            this.LoggingService = loggingService;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadBelvoTra" /> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public LoadBelvoTra(string application)
            : this(application, ObjectFactory.Instance.Resolve<ILoggingService>())
        {
        }

        /// <summary>
        /// Renders the javascript methods.
        /// </summary>
        /// <param name="Javascript">The javascript.</param>
        public override void RenderJS(ref StringBuilder Javascript)
        {
            // These function names must match the javascript: actions set in CreateNode and
            // CreateRootNode, or clicking a node calls an undefined function.
            AddJavascriptMethod(Javascript, "openBelvoTra", "/belvotra/belvotra.aspx");

            AddJavascriptMethod(Javascript, "openBelvoTraCustomers", "/belvotra/customers.aspx");

            AddJavascriptMethod(Javascript, "openBelvoTraProducts", "/belvotra/products.aspx");

            AddJavascriptMethod(Javascript, "openBelvoTraOrders", "/belvotra/purchaseorders.aspx");

            AddJavascriptMethod(Javascript, "openBelvoTraCart", "/belvotra/shoppingcart.aspx");
        }


        /// <summary>
        /// Each generated function takes no arguments and only points the right-hand frame at the
        /// resolved URL.
        /// </summary>
        private static void AddJavascriptMethod(StringBuilder script, string name, string url)
        {
            var method = new JavaScriptMethod(name, new string[0]);
            method.AppendToBody(GetFrameUrl(url));
            script.Append(method.GetScript());
        }

        /// <summary>
        /// Renders the specified tree.
        /// </summary>
        /// <param name="tree">The tree.</param>
        public override void Render(ref XmlTree tree)
        {
            try
            {
                // Only the root has children to render. Every other node is created with
                // HasChildren false, so nothing should be requested beneath it.
                switch (CurrentNodeType)
                {
                    case BelvoTraNodeType.Root:
                        RenderBelvoTraRoot(tree);
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged before rethrowing, and the bare throw keeps the original
                // stack trace.
                LoggingService.Log<LoadBelvoTra>(ex);
                throw;
            }
        }


        /// <summary>
        /// Renders the root.
        /// </summary>
        /// <param name="tree">The tree.</param>
        protected virtual void RenderBelvoTraRoot(XmlTree tree)
        {
            // The call order here is the order the nodes appear under the root.
            CreateCustomerNode(tree);
            CreateOrderNode(tree);
            CreateShoppingCartNode(tree);
        }
        private void CreateCustomerNode(XmlTree tree)
        {
            XmlTreeNode node = CreateNode("Customer Statistics", "user.png", BelvoTraNodeType.Customers);
            tree.Add(node);
        }

        private void CreateProductNode(XmlTree tree)
        {
            XmlTreeNode node = CreateNode("Product Statistics", "box.png", BelvoTraNodeType.Products);
            tree.Add(node);
        }

        private void CreateOrderNode(XmlTree tree)
        {
            XmlTreeNode node = CreateNode("Order Statistics", "documents-stack.png", BelvoTraNodeType.Orders);
            tree.Add(node);
        }

        private void CreateShoppingCartNode(XmlTree tree)
        {
            XmlTreeNode node = CreateNode("Shopping Cart Statistics", "cart.png", BelvoTraNodeType.ShoppingCarts);
            tree.Add(node);
        }

        private XmlTreeNode CreateNode(string nodeName, string image, BelvoTraNodeType nodeType)
        {
            XmlTreeNode node = XmlTreeNode.Create(this);
            node.NodeID = GetNodeIdentifier(nodeType);
            node.Text = nodeName;
            // Icon paths are relative to the tree page, two levels below the site root.
            node.Icon = "../../zenvalix/images/ui/" + image;
            node.OpenIcon = "../../zenvalix/images/ui/" + image;
            node.Menu = new List<IAction>();

            // A node type with no case here, such as Root, keeps no Action or Source.
            switch (nodeType)
            {
                case BelvoTraNodeType.Customers:                                       
                    node.Action = "javascript:openBelvoTraCustomers();";
                    node.Source = "BelvoTraCustomers";
                    break;
                case BelvoTraNodeType.Orders:
                    node.Action = "javascript:openBelvoTraOrders();";
                    node.Source = "BelvoTraOrders";
                    break;
                case BelvoTraNodeType.Products:
                    node.Action = "javascript:openBelvoTraProducts();";
                    node.Source = "BelvoTraProducts";
                    break;
                case BelvoTraNodeType.ShoppingCarts:
                    node.Action = "javascript:openBelvoTraCart();";
                    node.Source = "BelvoTraShoppingCarts";
                    break;               
            }

            // Report nodes are leaves, so the tree shows no expand control for them.
            node.HasChildren = false;
            return node;
        }

        /// <summary>
        /// Creates the root node.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        protected override void CreateRootNode(ref XmlTreeNode rootNode)
        {
            rootNode.Text = "BelvoTra Reporting";
            rootNode.Icon = "../../zenvalix/images/ui/BelvoTra.png";
            rootNode.OpenIcon = "../../zenvalix/images/ui/BelvoTra.png";
            rootNode.NodeType = "BelvoTra_Root";
            rootNode.NodeID = "BelvoTra";
            rootNode.Action = "javascript:openBelvoTra();";
            rootNode.Menu = new List<IAction>();
        }

        /// <summary>
        /// Gets the content of the frame.
        /// </summary>
        /// <param name="localUrl">A URL.</param>
        /// <returns></returns>
        public static string GetFrameUrl(string localUrl)
        {
            // Values that already start with "http" in any case, including "https", are kept as
            // given. Other values, such as "/belvotra/customers.aspx", are resolved through
            // WebPath.
            var fullUrl = localUrl;

            // If what we receive isn't an absolute URL, we'll make it in to one.
            if (!fullUrl.ToLower().StartsWith("http"))
            {
                fullUrl = new WebPath().ResolveUrl(localUrl);
            }

            // The script targets the frame named "right" in the parent window, so it only works
            // inside the admin console frameset.
            return string.Format("parent.right.document.location.href = '{0}';", fullUrl);
        }

        /// <summary>
        /// A mapping of nodes.
        /// </summary>
        protected enum BelvoTraNodeType
        {
            Root,
            Customers,
            Products,
            ShoppingCarts,
            Orders,            
        }
    }
}
