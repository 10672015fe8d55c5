/*
 * Supplies the orders branch of a navigation tree. Under the root it adds one orders node, but
 * only when the user may see orders for some product catalog group. Under that node it adds one
 * folder per order status flagged for the menu, followed by a search entry. Under each folder it
 * lists the purchase orders the user may see. Callers check Supports before GetChildren, which
 * dispatches on the node type and parses the id of an order-group node as an integer status id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Transactions;
#pragma warning disable 612,618


namespace ZenvaLix.Tree.Impl.Providers
{
    internal class OrdersSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
    {
        private readonly IUserService _userService;
        private readonly ISecurityService _securityService;

        /// <summary>
        /// Held per instance: the constructor sets it to the culture of the user the instance was
        /// built for, and the getter only fills it when it is still null.
        /// </summary>
        private CultureInfo _userCulture;

        /// <summary>
        /// Returns the culture captured by the constructor, and asks the user service again only if
        /// that call gave null.
        /// </summary>
        private CultureInfo UserCulture
        {
            get
            {
                if (_userCulture == null)
                {
                    _userCulture = _userService.GetCurrentUserCulture();
                }
                return _userCulture;
            }
        }

        public OrdersSectionProvider(IUserService userService, ISecurityService securityService)
        {
            _userService = userService;
            _securityService = securityService;
            _userCulture = _userService.GetCurrentUserCulture();
        }

        public bool Supports(string nodeType)
        {
            return nodeType == "root" || nodeType == "orders" || nodeType == "orderGroup";
        }

        public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
        {
            switch (nodeType)
            {
                case "root":
                    return BuildOrdersRootItem();
                case "orders":
                    return BuildOrdersNodeItems();
                case "orderGroup":
                    // An orderGroup id is an order status id; int.Parse throws FormatException on
                    // non-numeric text and ArgumentNullException on null.
                    return BuildOrderGroupNodeItems(int.Parse(id));
                default:
                    // Any type outside the three accepted by Supports throws, so callers must
                    // filter with Supports first.
                    throw new NotSupportedException(nodeType);
            }
        }

        private IList<ITreeNodeContent> BuildOrdersRootItem()
        {
            // Without access the root contributes an empty list, not an orders node with nothing
            // beneath it.
            return _securityService.UserCanAccessOrdersForAnyProductCatalogGroup()
                ? new List<ITreeNodeContent> { BuildOrdersNode() }
                : new List<ITreeNodeContent>();
        }

        private TreeNodeContent BuildOrdersNode()
        {
            // The node name uses a culture fetched here, while the refresh label uses the cached
            // UserCulture; both come from the same user service.
            var cultureInfo = _userService.GetCurrentUserCulture();

            var ordersItem = new TreeNodeContent("orders", -2)
                                 {
                                     Name = GetLocalizedResourceText("menu_orders_root", cultureInfo),
                                     Icon = "documents-stack.png",
                                     Options = { new TreeNodeOptionRefresh(){ DisplayName = GetLocalizedResourceText("refresh_orders", UserCulture) } }
                                 };

            return ordersItem;
        }

        private IList<ITreeNodeContent> BuildOrdersNodeItems()
        {
            // Only statuses with RenderInMenu set become folders, ordered by Sort. HasChildren
            // needs both orders and RenderChildren, so a status with 3 orders and RenderChildren
            // false shows no expander, which matches the empty list BuildOrderGroupNodeItems
            // returns for it.
            var treeNodes = OrderStatus.All().Where(x => x.RenderInMenu == true).OrderBy(x => x.Sort).Select(x => new TreeNodeContent("orderGroup", x.OrderStatusId)
            {
                Name = x.Name,
                Icon = "folder.png",
                HasChildren = x.PurchaseOrders.Count > 0 && x.RenderChildren
            }).ToList<ITreeNodeContent>();

            // The search entry is appended after the status folders, so it always comes last.
            treeNodes.Add(BuildOrdersSearchNode());
            return treeNodes;
        }

        private TreeNodeContent BuildOrdersSearchNode()
        {
            return new TreeNodeContent("ordersSearch", -1)
            {
                Name = GetLocalizedResourceText("search_orders", UserCulture),
                Icon = "settingsScript.gif",
                HasChildren = false,
            };
        }

        private IList<ITreeNodeContent> BuildOrderGroupNodeItems(int orderGroupId)
        {
            var orderGroup = OrderStatus.SingleOrDefault(x => x.OrderStatusId == orderGroupId);
            // An unknown status id, or a status that hides its children, yields an empty list
            // instead of throwing.
            if (orderGroup == null || orderGroup.RenderChildren == false)
                return new List<ITreeNodeContent>();

            var orderSecurityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            // The filter uses a security service resolved from the object factory rather than the
            // injected one, and keeps only orders allowed under PurchaseOrderRole.
            var purchaseOrders = orderSecurityService.Filter<PurchaseOrderRole, PurchaseOrder>(orderGroup.PurchaseOrders.ToList());

            // Orders are listed with the most recently completed first, named by order number, and
            // built as leaf nodes.
            return
                purchaseOrders.OrderByDescending(x => x.CompletedDate)
                    .Select(x => new TreeNodeContent("order", x.OrderId) { Name = x.OrderNumber, Icon = "settingTemplate.gif", HasChildren = false })
                    .ToList<ITreeNodeContent>();
        }
    }
}
