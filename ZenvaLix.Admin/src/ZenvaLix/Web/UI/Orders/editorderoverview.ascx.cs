/*
 * Renders the editable summary of a purchase order inside the order editor: order-level
 * properties, order lines with their discounts, order discounts, and the billing address child
 * control, plus toolbar commands for changing status and adding products. OnInit subscribes to the
 * shared view's Saving, Save and Saved events only when the order is editable. Saving copies the
 * billing address from the EditOrderAddress child into the entity. Save then writes edited unit
 * prices and quantities from the line repeater back to each order line and records audit entries.
 * Delete clicks in the line repeater are raised through the view as a Deleting, Delete and Deleted
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Transactions;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Orders
{
    public partial class EditOrderOverview : ViewEnabledControl<IEditOrderView>, ISection
    {
        /// <summary>
        /// Caches the edit check for the control's lifetime; it stays null until IsEditable is
        /// first read.
        /// </summary>
        private bool? _IsEditable;
        private IUrlResolver _urlResolver;
        private ISecurityService _securityService;

        public EditOrderOverview()
        {
            // Resolved once per control instance and used by GetProductUrl for the product access
            // check and for building the link.
            _urlResolver = ObjectFactory.Instance.Resolve<IUrlResolver>();
            _securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
        }

        /// <summary>
        /// Binding helper for a boxed decimal price. Null renders as zero, and other values use the
        /// N format, so 1234.5 becomes 1,234.50 under an en-US culture. A boxed value that is not a
        /// decimal throws on the unboxing cast.
        /// </summary>
        protected string GetPrice(object o)
        {
            if (o == null){ 
                return Decimal.Zero.ToString("N");  
            }
            return ((decimal)o).ToString("N");
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Handlers are attached only for editable orders, so a read-only order never has its
            // address or lines written on save. IsEditable reads View.Order here, so the view must
            // already hold the order by OnInit.
            if (IsEditable)
            {
                View.Saving += View_Saving;
                View.Save += View_Save;
                // The Saved event is handled by the address child control itself.
                View.Saved += EditOrderAddress.View_Saved;
            }   
        }

       private void View_Saving(object sender, EntityCommandEventArgs<PurchaseOrder> e)
       {
           // Runs before Save, so the entity being saved already carries the edited billing
           // address.
           e.Entity.BillingAddress = EditOrderAddress.GetModifiedOrderAddress();
       }

       protected IList<OrderLine> OrderLines

        {
            get
            {
                // Each read returns a new list snapshot of the order's lines.
                return View.Order.OrderLines.ToList();
            }
        }

        /// <summary>
        /// Returns the suffix shown after a product name: VariantSku "XL" yields " - XL", while a
        /// non-OrderLine item or an empty SKU yields an empty string.
        /// </summary>
        protected string GetVariantSku(object o)
        {
            OrderLine orderline = o as OrderLine;
            if (orderline == null)
            {
                return "";
            }

            if (string.IsNullOrEmpty(orderline.VariantSku))
            {
                return "";
            }
            return  " - " + orderline.VariantSku;
        }

        protected bool IsEditable
        {
            get
            {
                if (_IsEditable.HasValue)
                {
                    return _IsEditable.Value;    
                }
                // On the first read, the result is true only when the user may edit this order and
                // the order's current status also allows edits.
                ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
                _IsEditable = securityService.CanEditPurchaseOrder(View.Order);
                if (_IsEditable.Value)
                {
                    _IsEditable = View.Order.OrderStatus.AllowOrderEdit;
                }
               
                return _IsEditable.Value;

            }
        }

        protected IList<OrderProperty> OrderProperties
        {
            get
            {
                // Keeps only order-level properties that are not tied to a line and hides keys
                // starting with an underscore, so "_internal" is skipped while "Note" is shown.
                return View.Order.OrderProperties.Where(x => x.OrderLine == null && !x.Key.StartsWith("_")).ToList();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The child address control is configured on every request, postbacks included.
            EditOrderAddress.IsEditable = IsEditable;
            EditOrderAddress.OrderAddress = View.BillingAddress;
            // Binding only on the first load keeps posted textbox values in the repeater rows, so
            // View_Save can read them on postback.
            if (!IsPostBack)
            {
                DataBind();
            }
        }

        protected Country GetCountry(OrderAddress address)
        {
            return address.Country;
        }

        protected string Format(decimal? value)
        {
            return value.ToCurrencyAmount();
        }

        /// <summary>
        /// Handles the delete button in the order line repeater, whose command argument carries the
        /// order line id.
        /// </summary>
        protected void OrderLineRepeateren_ItemCommand(object sender, RepeaterCommandEventArgs e)
        {
            if (!IsEditable)
            {
                return;
            }
            // An empty or non-numeric argument is ignored, so no delete events are raised.
            if (string.IsNullOrEmpty(e.CommandArgument.ToString())){
                return;
            }
            int orderLineId;
            if (!int.TryParse(e.CommandArgument.ToString(), out orderLineId))
                return;
            
            // SingleOrDefault yields null when no line has that id and throws when several do. A
            // null item is still passed on to the events.
            var item = View.Order.OrderLines.SingleOrDefault(x => x.OrderLineId == orderLineId);
            var eventArgs = new EntityCommandEventArgs<OrderLine>(item);
            // The same event args object is passed to all three events, in this order.
            View.RaiseDeletingOrderLine(eventArgs);
            View.RaiseDeleteOrderLine(eventArgs);
            View.RaiseDeletedOrderLine(eventArgs);
        }

        protected void OrderLineRepeateren_DataBound(object sender, RepeaterItemEventArgs e)
        {
            var imgButton = e.Item.FindControl("imbDelete") as ImageButton;
            if (imgButton == null) return;
			// Returning the confirm result from onclick lets a cancelled dialog stop the postback.
			imgButton.Attributes.Add("onclick", string.Format("return confirm('{0}')", GetLocalResourceObject("ConfirmDeleteOrderLine")));
        }

        public IList<ICommand> GetCommands()
        {
            var commands = new List<ICommand>();
            ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

            // Changing the status depends only on this permission and not on whether the current
            // status allows edits.
            if (securityService.CanChangeOrderStatus(View.Order))
            {
                // Opens the status dialog in a modal, passing the order id as name and the current
                // path and query as parentUrl.
                commands.Add(new ClientImageCommand
                {
                    Icon = Presentation.Resources.Images.Menu.Properties,
                    ClientCommand = JavaScriptFactory.OpenModalFunction(string.Format("/orders/changeorderstatus.aspx?name={0}&parentUrl={1}", View.Order.OrderId, Page.Request.Url.PathAndQuery), (string)GetLocalResourceObject("ChangeStatusText"), 1100, 800),
                    Text = (string)GetLocalResourceObject("ChangeStatus")
                });
            }

            // Adding products needs both edit permission and an editable status. The dialog gets
            // the id from the query string and the order's billing currency id.
            if (securityService.CanEditPurchaseOrder(View.Order) && IsEditable)
            {
                commands.Add(new ClientImageCommand
                {
                    Icon = Presentation.Resources.Images.Menu.Create,
                    ClientCommand = JavaScriptFactory.OpenModalFunction(string.Format("/orders/addproduct.aspx?id={0}&CurrencyId={1}", QueryString.Common.Id, View.Order.BillingCurrency.CurrencyId), (string)GetLocalResourceObject("AddProduct"), 1100, 800),
                    Text = (string)GetLocalResourceObject("AddProductText")
                });
            }
            return commands;
        }

        public bool Show
        {
            get { return true; }
        }

        protected IList<OrderProperty> getOrderLinesProperties(OrderLine orderLine)
        {
            // Applies the same underscore-key filter as OrderProperties, but to one line's
            // properties.
            return orderLine.OrderProperties.Where(x => !x.Key.StartsWith("_")).ToList();
        }
        
        /// <summary>
        /// Handles the view's Save event. It walks the rendered line rows, matches each row to the
        /// entity's order line through the hidden OrderLineId field, and applies the edited unit
        /// price and quantity.
        /// </summary>
        private void View_Save(object sender, EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (!IsEditable){
                return;
            }
            
            var orderService = ObjectFactory.Instance.Resolve<IOrderService>();
            // A missing control or an unparseable value ends the whole method, so rows after it
            // are not processed in this save.
            foreach (RepeaterItem item in OrderLineRepeateren.Items)
            {
                var priceTextBox = item.FindControl("UnitPriceTextBox") as TextBox;
                if (priceTextBox == null)
                {
                    return;
                }
                var orderLineIdHidden = item.FindControl("OrderLineId") as HiddenField;
                if (orderLineIdHidden == null)
                {
                    return;
                }
                var quantityTextBox = item.FindControl("Quantity") as TextBox;
                if (quantityTextBox == null)
                {
                    return;
                }
                decimal newPrice;
                // decimal.TryParse uses the current culture, so the price text must use that
                // culture's decimal separator.
                if (!decimal.TryParse(priceTextBox.Text, out newPrice))
                {
                    return;
                }
                int newOrderLineId;

                if(!int.TryParse(orderLineIdHidden.Value, out newOrderLineId))
                {
                    return;
                }

                var orderLine = e.Entity.OrderLines.SingleOrDefault(a => a.OrderLineId == newOrderLineId);

                int newQuantity;
                // An unparseable quantity resets the textbox to the stored quantity before
                // stopping.
                if (!int.TryParse(quantityTextBox.Text, out newQuantity))
                {
                    quantityTextBox.Text = orderLine.Quantity.ToString();
                    return;
                }

                bool changed = false;
                string priceText = "";
                string quantityText = "";
                // For example, a price of 10.00 edited to 12.50 records "Changed price", the SKU
                // and the product name, followed by both amounts in currency format.
                if (orderLine.Price != newPrice)
                {
                    changed = true;
                    priceText = string.Format("Changed price {0} {1}:  {2} => {3}",
                                              orderLine.GetSku(),
                                              orderLine.ProductName,
                                                Format(orderLine.Price),
                                                Format(newPrice));
                    orderLine.Price = newPrice;
                }

                if (orderLine.Quantity != newQuantity)
                {
                    changed = true;
                    quantityText = string.Format("Changed quantity {0} {1}: {2} => {3}.",
                                                  orderLine.GetSku(),
                                                  orderLine.ProductName,
                                                  orderLine.Quantity,
                                                  newQuantity);
                    orderLine.Quantity = newQuantity;
                }

                // The line is saved once even when both fields change. One audit entry is then
                // added for each changed field, against the view's order.
                if (changed)
                {
                    orderLine.Save();
                    if (!string.IsNullOrEmpty(priceText))
                    {
                        orderService.AddAuditTrail(View.Order, priceText);
                    }
                    if (!string.IsNullOrEmpty(quantityText))
                    {
                        orderService.AddAuditTrail(View.Order, quantityText);
                    }
                }
            }
        } 

        public IEnumerable<Discount> GetOrderDiscount(IEnumerable<Discount> discounts)
        {
            // Keeps only discounts that are attached to no order line.
            return discounts.Where(x => x.OrderLines.Count == 0);
        }

        //On order view. We just want to itemize unitPrice and the unitdiscount amount
        public string GetUnitPriceTdValue(object unitPriceObj, object unitDiscountObj)
        {
            decimal unitPrice;
            if (unitPriceObj == null || !decimal.TryParse(unitPriceObj.ToString(), out unitPrice))
                return "";
            
            decimal unitDiscount;
            // A nonzero discount shows the original price struck through, followed by the net
            // price. For example, a price of 20 with a discount of 5 shows 20 crossed out and then
            // 15, each in currency format.
            if (unitDiscountObj != null && decimal.TryParse(unitDiscountObj.ToString(), out unitDiscount) && unitDiscount != decimal.Zero)
                return ("<span style='text-decoration:line-through'>" + Format(unitPrice) + "</span> " + Format(unitPrice - unitDiscount));

            return Format(unitPrice);
        }



        /// <summary>
        /// Joins the non-empty campaign name, campaign item name and description with " - ", giving
        /// for example "Summer - Shoes". When all three are empty, the result is an empty string.
        /// </summary>
        protected string GetDiscountName(Discount discount)
        {
            IList<string> list = new List<string>();
            if (!String.IsNullOrEmpty(discount.CampaignName))
            {
                list.Add(discount.CampaignName);
            }
            if (!String.IsNullOrEmpty(discount.CampaignItemName))
            {
                list.Add(discount.CampaignItemName);
            }
            if (!String.IsNullOrEmpty(discount.Description))
            {
                list.Add(discount.Description);
            }

            return string.Join(" - ", list.ToArray());
        }

        protected bool OrderLineDetailsAvailable(OrderLine orderLine)
        {
            // True when the line has any discounts or any properties to list.
            return orderLine.Discounts.Any() || orderLine.OrderProperties.Any();
        }

        protected string GetCalculateDiscountJsEvent(int orderLineId, decimal discountValue)
        {
            return string.Format(@"calculateDiscount(this.value, {0}, '#UnitPrice_{1}');", discountValue,orderLineId);
        }

        protected string GetUnitPriceSpanId(int orderLineId)
        {
            return string.Format(@"UnitPrice_{0}",orderLineId);
        }

        /// <summary>
        /// Returns a link to the product editor, or null in four cases. These are: the SKU matches
        /// no product without a parent, the order has no catalog group, the user cannot access the
        /// product, or the product has no category in a catalog of that group.
        /// </summary>
        protected string GetProductUrl(OrderLine orderLine)
        {
            var product = Product.SingleOrDefault(x => x.Sku == orderLine.Sku && x.ParentProduct == null);
            if (product == null)
            {
                return null;
            }

            var productCatalogGroup = orderLine.PurchaseOrder.ProductCatalogGroup;
            if (productCatalogGroup == null)
            {
                return null;
            }

            if (!_securityService.CanAccessProduct(product))
            {
                return null;
            }


            // The first category relation found in the order's catalog group supplies
            // parentcategoryid.
            var relation = product.CategoryProductRelations.FirstOrDefault(x => x.Category.ProductCatalog.ProductCatalogGroup == productCatalogGroup);
            if (relation == null)
            {
                return null;
            }
		    return _urlResolver.ResolveUrl(string.Format("/catalog/editproduct.aspx?id={0}&parentcategoryid={1}",
						                                      product.ProductId, relation.Category.CategoryId));
        }

        protected string FormatDiscount(decimal? value)
        {
            // Negates the amount for display, so 5 becomes -5 in currency format; null stays null
            // before formatting.
            return (value*-1).ToCurrencyAmount();
        }
        
        /// <summary>
        /// Overridable wrapper over TextSanitizer.SanitizeOutput for use from the markup.
        /// </summary>
        protected virtual string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
