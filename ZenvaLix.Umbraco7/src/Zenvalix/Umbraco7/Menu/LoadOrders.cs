/*
 * Builds the orders part of an Umbraco backoffice tree from keys such as "OrderGroup_4" and
 * "Order_17". At the root it lists the order statuses marked to show in the menu, in Sort order,
 * followed by a search node; expanding a status lists the purchase orders the user may see under
 * the purchase order role, newest completed first. CurrentNodeType and CurrentId are recomputed
 * from NodeKey on every read. Exceptions while rendering are logged through LoggingService instead
 * of being passed on. RenderJS emits openGroup, openOrder and openSearch, which node actions call
 * with a single id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using umbraco;
using umbraco.BusinessLogic.Actions;
using umbraco.cms.presentation;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Security;
using ZenvaLix.Umbraco7.Menu.Actions;
using ZenvaLix.Umbraco7.Menu.Extensions;
using ZenvaLix.Umbraco7.UI;

namespace ZenvaLix.Umbraco7.Menu
{
    public class LoadOrders : UmbracoTree
    {
        public ILoggingService LoggingService { get; set; }
        public LoadOrders(string application, ILoggingService loggingService)
            : base(application)
        {
            LoggingService = loggingService;
        }
        /// <summary>
        /// Without an explicit logger, the ILoggingService is resolved from ObjectFactory.
        /// </summary>
        public LoadOrders(string application) : this(application, ObjectFactory.Instance.Resolve<ILoggingService>()) { }

        protected int CurrentId { get { return GetIdFromString(NodeKey); } }
        protected OrderNodeType CurrentNodeType { get { return GetOrderNodeTypeFromNodeKey(NodeKey); } }

        protected enum OrderNodeType
        {
            Root,
            OrderGroup,
            Order,
            Search
        }

        #region Private Implementation

        private string GetNodeIdentifier(OrderNodeType type, int entityId)
        {
            return string.Format("{0}_{1}", type, entityId);
        }

        /// <summary>
        /// "OrderGroup" is tested before "Order" because "OrderGroup_4" also starts with "Order".
        /// An empty key is the root, and any other unmatched key, such as "Search_-1", is treated
        /// as an order group.
        /// </summary>
        private OrderNodeType GetOrderNodeTypeFromNodeKey(string nodeKey)
        {
            if (string.IsNullOrEmpty(nodeKey))
                return OrderNodeType.Root;

            if (nodeKey.StartsWith(OrderNodeType.OrderGroup.ToString()))
            {
                return OrderNodeType.OrderGroup;
            }
            if (nodeKey.StartsWith(OrderNodeType.Order.ToString()))
            {
                return OrderNodeType.Order;
            }

            return OrderNodeType.OrderGroup;
        }

        private int GetIdFromString(string nodeKey)
        {
            var nodeType = GetOrderNodeTypeFromNodeKey(nodeKey);
            // Skips the type name and its underscore, e.g. "OrderGroup_4" skips 11 characters and
            // parses 4.
            string realKey = nodeKey.Substring(nodeType.ToString().Length + 1);
            return int.Parse(realKey);
        }

        #endregion

        public override void RenderJS(ref StringBuilder Javascript)
        {
            var openGroup = new JavaScriptMethod("openGroup", "id");
            openGroup.AppendToBody(this.GetFrameUrlWithId("/orders/viewordergroup.aspx"));
            Javascript.Append(openGroup.GetScript());

            var openOrder = new JavaScriptMethod("openOrder", "id");
            openOrder.AppendToBody(this.GetFrameUrlWithId("/orders/editorder.aspx"));
            Javascript.Append(openOrder.GetScript());

            var openSearch = new JavaScriptMethod("openSearch", "id");
            openSearch.AppendToBody(this.GetFrameUrlWithId("/orders/search.aspx"));
            Javascript.Append(openSearch.GetScript());



        }

        public override void Render(ref XmlTree tree)
        {
            try
            {
                // Only the root and order group levels add children; an order key renders nothing.
                switch (CurrentNodeType)
                {
                    case OrderNodeType.Root:
                        RenderOrderGroups(ref tree);
                        break;
                    case OrderNodeType.OrderGroup:
                        RenderOrders(ref tree);
                        break;
                    case OrderNodeType.Order:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception e)
            {
                // Any exception, including ArgumentOutOfRangeException from the switch or a parse
                // failure inside CurrentId, is logged and swallowed, so the tree keeps whatever
                // nodes were added before it.
                LoggingService.Log<LoadOrders>(e);
            }
        }

        protected override void CreateRootNode(ref XmlTreeNode rootNode)
        {
            rootNode.Text = GetLocalizedText("menu_orders_root");
            rootNode.Icon = this.GetIconUrl("documents-stack.png");
            rootNode.OpenIcon = this.GetIconUrl("documents-stack.png");
            rootNode.NodeType = "Orders_Root";
            rootNode.NodeID = "Orders";
            rootNode.Menu.Clear();
            rootNode.Menu.Add(ActionRefresh.Instance);
        }

        private void RenderOrderGroups(ref XmlTree tree)
        {
            var orderGroups = OrderStatus.All().OrderBy(status => status.Sort);

            foreach (OrderStatus orderGroup in orderGroups)
            {
                // Statuses with RenderInMenu off get no node at all.
                if (!orderGroup.RenderInMenu)
                {
                    continue;
                }

                XmlTreeNode node = XmlTreeNode.Create(this);
                node.NodeID = GetNodeIdentifier(OrderNodeType.OrderGroup, orderGroup.OrderStatusId);
                node.Text = orderGroup.Name;
                node.Action = string.Format("javascript:openGroup({0});", orderGroup.OrderStatusId);                
                node.Icon = "folder.gif";
                node.OpenIcon = "folder_o.gif";
                node.NodeType = "order_group";
                node.Menu = new List<IAction>();

                // Only statuses that render children and have at least one order get a refresh
                // action and a Source; HasChildren is set true even if the role filter in
                // RenderOrders later hides every order.
                if (orderGroup.RenderChildren && orderGroup.PurchaseOrders.Any())
                {
                    node.Menu.Add(ActionRefresh.Instance);

                    // Ok, we can't actually check this without adding the order
                    node.HasChildren = true;
                    node.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(OrderNodeType.OrderGroup, orderGroup.OrderStatusId));
                }

                tree.Add(node);
            }

            // The search node always comes after the groups and passes -1 to openSearch.
            XmlTreeNode searchNode = XmlTreeNode.Create(this);
            searchNode.NodeID = GetNodeIdentifier(OrderNodeType.Search, -1);
            searchNode.Text = GetLocalizedText("menu_order_search");
            searchNode.Action = string.Format("javascript:openSearch({0});", -1);
            searchNode.Icon = "settingsScript.gif";
            searchNode.OpenIcon = "settingsScript.gif";
            searchNode.NodeType = "order_search";
            searchNode.Menu = new List<IAction>();

            tree.Add(searchNode);
        }

        private void RenderOrders(ref XmlTree tree)
        {
            // An unknown status id, or a status with RenderChildren off, yields no child nodes.
            OrderStatus orderGroup = OrderStatus.Find(status => status.OrderStatusId == CurrentId).SingleOrDefault();
            if (orderGroup == null || orderGroup.RenderChildren == false)
                return;
            
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            // The security service narrows the status's orders to those allowed under
            // PurchaseOrderRole before any are listed.
            IList<PurchaseOrder> orders = securityService.Filter<PurchaseOrderRole, PurchaseOrder>(orderGroup.PurchaseOrders.ToList());
            // Newest CompletedDate first.
            foreach (PurchaseOrder order in orders.OrderByDescending(x => x.CompletedDate))
            {
                XmlTreeNode node = XmlTreeNode.Create(this);
                node.NodeID = GetNodeIdentifier(OrderNodeType.Order, order.OrderId);
                node.Text = order.OrderNumber;
                node.Action = string.Format("javascript:openOrder({0});", order.OrderId);
                node.Icon = "settingTemplate.gif";
                node.OpenIcon = "settingTemplate.gif";
                node.NodeType = "order";

                // Here we clear actions as they are defined in xml files
                node.Menu.Clear();
                node.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(OrderNodeType.Order, order.OrderStatus.OrderStatusId));
                node.HasChildren = false;
                tree.Add(node);
            }
        }
    }
}
