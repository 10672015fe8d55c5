/*
 * Builds the orders section of the back-office tree. The root lists the order statuses marked for
 * the menu, plus a search node. Expanding a status lists its purchase orders, newest completed
 * first. Node IDs are "Type_id" strings, and Render decodes NodeKey through CurrentNodeType and
 * CurrentId on every access to choose what to draw. Errors during rendering are logged through the
 * injected logging service rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Security;
using umbraco.BusinessLogic;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using Action = umbraco.BusinessLogic.Action;
using ZenvaLix.Umbraco.Menu.Extensions;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.Umbraco.Web;
using umbraco.BusinessLogic.Actions;

namespace ZenvaLix.Umbraco.Menu {
    public class LoadOrders : UmbracoTree  {

        public ILoggingService LoggingService { get; set; }

        /// <summary>
        /// The single-argument constructor resolves the logging service from ObjectFactory. This
        /// overload accepts one directly.
        /// </summary>
        public LoadOrders(string application, ILoggingService loggingService) : base(application) {
            LoggingService = loggingService;
        }

        public LoadOrders(string application)
            : this(application, ObjectFactory.Instance.Resolve<ILoggingService>()) {
        }

        protected enum OrderNodeType {
            Root,
            OrderGroup,
            Order,
            Search
        }

        /// <summary>
        /// Recomputed from NodeKey on each read. Throws if the key has no numeric part after the
        /// type prefix.
        /// </summary>
        protected int CurrentId {
            get {
                return GetIdFromString(NodeKey);
            }
        }
        protected OrderNodeType CurrentNodeType {
            get {
                return GetOrderNodeTypeFromNodeKey(NodeKey);
            }
        }
        WebPath Path = new WebPath();

        private string GetNodeIdentifier(OrderNodeType type, int entityId) {
            return String.Format("{0}_{1}", type, entityId);
        }

        /// <summary>
        /// OrderGroup is checked before Order because "OrderGroup_4" also starts with "Order". Any
        /// other non-empty key, such as "Search_-1", is typed as OrderGroup.
        /// </summary>
        private OrderNodeType GetOrderNodeTypeFromNodeKey(string nodeKey) {
            if (String.IsNullOrEmpty(nodeKey)) {

                return OrderNodeType.Root;
            }
            
            if ((nodeKey).StartsWith(OrderNodeType.OrderGroup.ToString())) {
                return OrderNodeType.OrderGroup;
            }

            if ((nodeKey).StartsWith(OrderNodeType.Order.ToString())) {
                return OrderNodeType.Order;
            }
            return OrderNodeType.OrderGroup;

        }

        /// <summary>
        /// The type name plus one character for the underscore is stripped, so "OrderGroup_4" loses
        /// 11 characters and yields 4.
        /// </summary>
        private int GetIdFromString(string nodeKey) {
            OrderNodeType orderNodeTypeFromNodeKey = GetOrderNodeTypeFromNodeKey(nodeKey);
            string idAsString = nodeKey.Substring(orderNodeTypeFromNodeKey.ToString().Length + 1);

            return Int32.Parse(idAsString);
        }

        /// <summary>
        /// Defines the client functions named in the node actions: openGroup, openOrder and
        /// openSearch, each taking an id, and openOrdersStartPage for the root.
        /// </summary>
        public override void RenderJS(ref StringBuilder Javascript) {
            var openOrderGroup = new JavaScriptMethod("openGroup", "id");
            openOrderGroup.AppendToBody(this.GetFrameUrlWithId("/orders/viewordergroup.aspx"));
            Javascript.Append(openOrderGroup.GetScript());

            var openDataType = new JavaScriptMethod("openOrder", "id");
            openDataType.AppendToBody(this.GetFrameUrlWithId("/orders/editorder.aspx"));
            Javascript.Append(openDataType.GetScript());

            var openSearch = new JavaScriptMethod("openSearch", "id");
            openSearch.AppendToBody(this.GetFrameUrlWithId("/orders/search.aspx"));
            Javascript.Append(openSearch.GetScript());

            var openOrderGroupDefault = new JavaScriptMethod("openOrdersStartPage");
            openOrderGroupDefault.AppendToBody(this.GetFrameUrl("/orders/OrdersStartPage.aspx"));
            Javascript.Append(openOrderGroupDefault.GetScript());
        }

        /// <summary>
        /// Any exception, including a key that fails to parse, is logged and swallowed, so the
        /// branch renders with whatever nodes were added before the failure.
        /// </summary>
        public override void Render(ref XmlTree tree) {
            try {
                switch (CurrentNodeType) {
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
            } catch (System.Exception e) {
                LoggingService.Log<LoadOrders>(e);
            }
        }

        protected override void CreateRootNode(ref XmlTreeNode rootNode) {
            rootNode.Text = GetLocalizedText("menu_orders_root");
            rootNode.Icon = this.GetIconUrl("documents-stack.png");
            rootNode.OpenIcon = this.GetIconUrl("documents-stack.png");
            rootNode.NodeType = "Orders_Root";
            rootNode.NodeID = "Orders";

            rootNode.Menu.Clear();
            rootNode.Action = String.Format("javascript:openOrdersStartPage();");
            rootNode.Menu.Add(ActionRefresh.Instance);
        }

        /// <summary>
        /// Statuses are walked in ascending Sort order, and only those with RenderInMenu become
        /// nodes.
        /// </summary>
        private void RenderOrderGroups(ref XmlTree tree) {

            var orderStatuses = OrderStatus.All().OrderBy(status => status.Sort);
            XmlTreeNode orderGroupNode;
            foreach (var status in orderStatuses) {
                if (status.RenderInMenu) {
                    orderGroupNode = XmlTreeNode.Create(this);
                    orderGroupNode.NodeID = GetNodeIdentifier(OrderNodeType.OrderGroup, status.OrderStatusId);
                    orderGroupNode.Text = status.Name;
                    orderGroupNode.Action = String.Format("javascript:openGroup({0});", status.OrderStatusId);
                    orderGroupNode.Icon = "folder.gif";
                    orderGroupNode.OpenIcon = "folder_o.gif";
                    orderGroupNode.NodeType = "order_group";
                    orderGroupNode.Menu = new List<IAction>(new[] { ActionRefresh.Instance });
                    // A status node is expandable only if it allows children and has at least one
                    // purchase order. Otherwise it has no Source and only opens its group page.
                    if (status.RenderChildren && status.PurchaseOrders.Count() > 0) {
                        orderGroupNode.HasChildren = true;
                        orderGroupNode.Source =
                            GetVersionSafeTreeServiceUrl(GetNodeIdentifier(OrderNodeType.OrderGroup, status.OrderStatusId));
                    }
                    tree.Add(orderGroupNode);
                }
            }

            // search
            var searchNode = XmlTreeNode.Create(this);
            // The search node uses the id -1, giving "Search_-1". It is added after all status
            // nodes, so it is always last.
            searchNode.NodeID = GetNodeIdentifier(OrderNodeType.Search, -1);
            searchNode.Text = GetLocalizedText("menu_order_search");
            searchNode.Action = String.Format("javascript:openSearch({0});", -1);
            searchNode.Icon = "settingsScript.gif";
            searchNode.OpenIcon = "settingsScript.gif";
            searchNode.NodeType = "order_search";
            searchNode.Menu = new List<IAction>();
            tree.Add(searchNode);
        }

        /// <summary>
        /// Returns without adding nodes when the status id from the key matches no status or that
        /// status does not render children.
        /// </summary>
        private void RenderOrders(ref XmlTree tree) {
            var orderGroup =
                OrderStatus.Find(status => status.OrderStatusId == CurrentId)
                    .SingleOrDefault();
            if (orderGroup == null || !orderGroup.RenderChildren) {
                return;
            }
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            // The status's orders are passed through the security service's Filter for
            // PurchaseOrderRole before listing.
            var ordersInGourp = securityService.Filter<PurchaseOrderRole, PurchaseOrder>(orderGroup.PurchaseOrders.ToList());

            foreach (var order in ordersInGourp.OrderByDescending(x => x.CompletedDate)) {
                var orderNode = XmlTreeNode.Create(this);
                orderNode.NodeID = GetNodeIdentifier(OrderNodeType.Order, order.OrderId);
                orderNode.Text = order.OrderNumber;
                orderNode.Action = String.Format("javascript:openOrder({0});", order.OrderId);
                orderNode.Icon = "settingTemplate.gif";
                orderNode.OpenIcon = "settingTemplate.gif";
                orderNode.NodeType = "order";
                orderNode.Menu.Clear();
                // Leaf nodes: HasChildren is false and the menu is cleared, so an order offers no
                // context actions.
                orderNode.Source = GetVersionSafeTreeServiceUrl(GetNodeIdentifier(OrderNodeType.Order, order.OrderStatus.OrderStatusId));
                orderNode.HasChildren = false;
                tree.Add(orderNode);
            }
        }

    }
}
