/*
 * Shows a view's purchase orders in a grid, lets each row open its order through a client-side
 * click, and sorts the list when a column header is clicked. Rows are mapped lazily from
 * View.OrderStatus.PurchaseOrders into _purchaseOrderLines, which the PurchaseOrders property
 * exposes. The sorting handler remaps that field, reorders it and rebinds the grid. The sort
 * column is kept in ViewState across postbacks, so clicking the same column twice switches between
 * ascending and descending.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Globalization;
using ZenvaLix.Presentation.ViewObjects;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Orders;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Orders
{
	public class ViewOrderGroupOrders : ViewEnabledControl<IViewOrderGroupView>
	{
		protected GridView PurchaseOrdersGridView;

		/// <summary>
		/// For each row whose data item is a PurchaseOrderLine, adds an onclick that calls
		/// openOrderView with its OrderId. Header and footer rows have no such item, so the cast
		/// gives null and they are skipped.
		/// </summary>
		protected void PurchaseOrdersGridView_RowDataBound(object sender, GridViewRowEventArgs args)
		{
			PurchaseOrderLine purchaseOrderLine = args.Row.DataItem as PurchaseOrderLine;

			if (purchaseOrderLine != null)
				args.Row.Attributes.Add("onclick", string.Format("openOrderView({0});", purchaseOrderLine.OrderId));
		}

        /// <summary>
        /// Cached mapped rows. This is null until the first read or a sort, and stays null after a
        /// read when the status is not RenderInMenu.
        /// </summary>
        IList<PurchaseOrderLine> _purchaseOrderLines;
        protected IList<PurchaseOrderLine> PurchaseOrders
        {
            get
            {
                // Maps at most once per instance, and only when the order status has RenderInMenu
                // set; otherwise the getter returns null.
                if (_purchaseOrderLines == null)
                {
                    if (View.OrderStatus.RenderInMenu)
                    {
                        MapPurchaseOrderLines();
                    }
                }

                return _purchaseOrderLines;
            }
        }

		protected void Page_Load(object sender, EventArgs e)
		{
            // Wired on every load, postbacks included, because the sort event is raised during a
            // postback.
            PurchaseOrdersGridView.Sorting += PurchaseOrdersGridView_Sorting;

			// Binds only on the first request; after that the grid restores from view state, and a
			// sort rebinds it explicitly.
			if(!Page.IsPostBack)
				DataBind();

			// Renders the header row as a thead section with th cells. HeaderRow can be null, so
			// it is checked first.
			PurchaseOrdersGridView.UseAccessibleHeader = true;
			if (PurchaseOrdersGridView.HeaderRow != null) PurchaseOrdersGridView.HeaderRow.TableSection = TableRowSection.TableHeader;
		}

        /// <summary>
        /// The first click on a column stores it and returns Ascending. A second click on the same
        /// column returns Descending and clears the stored value, so a third click is ascending
        /// again. Clicking another column in between starts that column at ascending.
        /// </summary>
        protected SortDirection GetSortDirection(string column)
        {
            SortDirection sortDirection = SortDirection.Ascending;

            if (ViewState["sort"] != null && ViewState["sort"].ToString() == column)
            {
                sortDirection = SortDirection.Descending;
                ViewState["sort"] = null;
            }
            else
            {
                ViewState["sort"] = column;
            }

            return sortDirection;
        } 

        protected void PurchaseOrdersGridView_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Remaps from View.OrderStatus without checking RenderInMenu, so sorting always starts
            // from the current purchase orders.
            MapPurchaseOrderLines();

            SortDirection direction = GetSortDirection(e.SortExpression);

            bool ascending = direction == SortDirection.Ascending ? true : false;

            IEnumerable<PurchaseOrderLine> sortedPurchaseOrders;

            switch (e.SortExpression)
            {
                case "OrderNumber":
                    sortedPurchaseOrders = Sort<string>(_purchaseOrderLines, p => p.OrderNumber, ascending);
                    break;
                case "CustomerName":
                    sortedPurchaseOrders = Sort<string>(_purchaseOrderLines, p => p.CustomerName, ascending);
                    break;
                case "CatalogSetName":
                    sortedPurchaseOrders = Sort<string>(_purchaseOrderLines, p => p.CatalogSetName, ascending);
                    break;
                case "CompletedDate":
                    sortedPurchaseOrders = Sort<DateTime?>(_purchaseOrderLines, p => p.CompletedDate, ascending);
                    break;
                case "OrderTotal":
                    sortedPurchaseOrders = Sort<decimal?>(_purchaseOrderLines, p => p.OrderTotal, ascending);
                    break;
                case "Currency":
                    sortedPurchaseOrders = Sort<string>(_purchaseOrderLines, p => p.Currency, ascending);
                    break;
                case "Status":
                    sortedPurchaseOrders = Sort<string>(_purchaseOrderLines, p => p.Status, ascending);
                    break;
                // An unknown sort expression produces an empty sequence, so the grid is bound with
                // no rows.
                default:
                    sortedPurchaseOrders = Enumerable.Empty<PurchaseOrderLine>().OrderBy(p => p.OrderNumber);
                    break;
            }

            // Materializes the sorted sequence into a new list before DataBind reads the rows.
            _purchaseOrderLines = new List<PurchaseOrderLine>(sortedPurchaseOrders);

            PurchaseOrdersGridView.DataBind();
        }

        /// <summary>
        /// Picks OrderBy or OrderByDescending on the given key. Both are stable sorts, so rows with
        /// equal keys keep their mapped order.
        /// </summary>
        static IOrderedEnumerable<PurchaseOrderLine> Sort<TKey>(IEnumerable<PurchaseOrderLine> purchaseOrders, Func<PurchaseOrderLine, TKey> sort, bool ascending)
        {
            return ascending ? purchaseOrders.OrderBy(sort) : purchaseOrders.OrderByDescending(sort);
        }

        private void MapPurchaseOrderLines()
        {
            _purchaseOrderLines = PurchaseOrderLine.Map(View.OrderStatus.PurchaseOrders);
        }
    }
}
