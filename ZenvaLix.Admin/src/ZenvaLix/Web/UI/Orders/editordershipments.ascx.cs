/*
 * Shows the order's shipments and lets editors add a new one. OnInit binds the shipment repeater
 * and subscribes to the view's Saved and DeletedShipment events, each of which rebinds from the
 * current order. GetCommands offers an add command only when the order is editable. The command
 * copies the last shipment, or the billing address when none exists, adds the copy to the order
 * and raises the create events. It then writes an audit entry and registers a script that reloads
 * the editor on the shipments tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Transactions;

namespace ZenvaLix.Web.UI.Orders
{
    public partial class EditOrderShipments : ViewEnabledControl<Presentation.Views.Orders.IEditOrderView>, ISection
    {
        /// <summary>
        /// Filled lazily by Addresses and kept for the control's lifetime, so shipments added
        /// afterwards are not reflected.
        /// </summary>
        private List<OrderAddress> _addresses;
        private bool? _isEditable;

        protected IList<Shipment> Shipments
        {
            get
            {
                return View.Order.Shipments.ToList();
            }
        }

        protected IList<OrderAddress> Addresses
        {

            get
            {
                if(_addresses==null)
                {
                    _addresses = new List<OrderAddress>();
                    // With no order the list stays empty, and because it is cached it remains
                    // empty on later reads.
                    if (View.Order != null)
                    {
                        Shipments.ToList().ForEach(x => _addresses.Add(x.ShipmentAddress));

                    }
                }
                
                return _addresses;
            }
        }

        /// <summary>
        /// Uses the same rule as the overview control: the user needs edit permission and the
        /// status must allow edits. The result is evaluated once and cached in _isEditable.
        /// </summary>
        protected bool IsEditable
        {
            get
            {
                if (_isEditable.HasValue)
                {
                    return _isEditable.Value;
                }
                ISecurityService securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
                _isEditable = securityService.CanEditPurchaseOrder(View.Order);
                if (_isEditable.Value)
                {
                    _isEditable = View.Order.OrderStatus.AllowOrderEdit;
                }
               
                return _isEditable.Value;

            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Binding in OnInit on every request means the rows exist before postback events run.
            ShipmentRepeater.DataSource = Shipments;
            ShipmentRepeater.DataBind();
            View.Saved += View_Saved;
            View.DeletedShipment += View_DeletedShipment;
        }

        void View_DeletedShipment(object sender, EntityCommandEventArgs<Shipment> e)
        {
            ShipmentRepeater.DataSource = Shipments;
            ShipmentRepeater.DataBind();
        }
                                                                                                                                                                              
        void View_Saved(object sender, EntityCommandEventArgs<PurchaseOrder> e)
        {
            ShipmentRepeater.DataSource = Shipments;
            ShipmentRepeater.DataBind();
        }



        protected void Page_Load(object sender, EventArgs e)
        {
           
        }




        public IList<ICommand> GetCommands()
        {
            var commands = new List<ICommand>();
            if(IsEditable)
            {
                // The action ignores its argument and only creates the shipment.
                commands.Add(new ImageCommand(x =>
                {
                    this.CreateNewShipmentAction();
                   
                }) {Icon = Presentation.Resources.Images.Menu.Create,Text = GetLocalResourceObject("AddShipment.Text").ToString()});
            }
            return commands;
        }

        private void CreateNewShipmentAction()
        {
            // The last shipment in the order's sequence serves as the template.
            var last = this.Shipments.LastOrDefault();
            Shipment newShipment;
            if (last != null)
            {
                // Text fields are copied through SanitizeInput, while the shipping method and
                // country are assigned as the existing objects. Only the listed address fields are
                // carried over.
                newShipment = new Shipment
                                   {
                                       ShipmentName = this.TextSanitizer.SanitizeInput(last.ShipmentName),
                                       ShippingMethod = last.ShippingMethod,
                                       ShipmentAddress = new OrderAddress
                                                                {
                                                                    FirstName = this.TextSanitizer.SanitizeInput(last.ShipmentAddress.FirstName),
                                                                    LastName = this.TextSanitizer.SanitizeInput(last.ShipmentAddress.LastName),
                                                                    EmailAddress = this.TextSanitizer.SanitizeInput(last.ShipmentAddress.EmailAddress),
                                                                    Line1 = this.TextSanitizer.SanitizeInput(last.ShipmentAddress.Line1),
                                                                    PostalCode = this.TextSanitizer.SanitizeInput(last.ShipmentAddress.PostalCode),
                                                                    City = this.TextSanitizer.SanitizeInput(last.ShipmentAddress.City),
                                                                    AddressName = this.TextSanitizer.SanitizeInput(last.ShipmentAddress.AddressName),
                                                                    Country = last.ShipmentAddress.Country
                                                                }
                                   };
            }
            else
            {
                // With no shipments yet, the new one is named Default and uses the first shipping
                // method found, which is null if none exists. Its address comes from the order's
                // billing address.
                newShipment = new Shipment()
                                  {
                                      ShipmentName = "Default",
                                      ShippingMethod = ShippingMethod.FirstOrDefault(x => true),
                                      ShipmentAddress = new OrderAddress
                                      {
                                          FirstName = this.TextSanitizer.SanitizeInput(View.Order.BillingAddress.FirstName),
                                          LastName = this.TextSanitizer.SanitizeInput(View.Order.BillingAddress.LastName),
                                          EmailAddress = this.TextSanitizer.SanitizeInput(View.Order.BillingAddress.EmailAddress),
                                          Line1 = this.TextSanitizer.SanitizeInput(View.Order.BillingAddress.Line1),
                                          PostalCode = this.TextSanitizer.SanitizeInput(View.Order.BillingAddress.PostalCode),
                                          City = this.TextSanitizer.SanitizeInput(View.Order.BillingAddress.City),
                                          AddressName = this.TextSanitizer.SanitizeInput(View.Order.BillingAddress.AddressName),
                                          Country = View.Order.BillingAddress.Country
                                      }

                                  };
            }
                                            
            // The shipment is attached to the order before the create events are raised, so
            // handlers see it on the order.
            View.Order.AddShipment(newShipment);
            View.RaiseCreateShipment(new EntityCommandEventArgs<Shipment>(newShipment));
            View.RaiseCreatedShipment(new EntityCommandEventArgs<Shipment>(newShipment));
            ObjectFactory.Instance.Resolve<IOrderService>().AddAuditTrail(View.Order, "New shipment added.");

            
            // Reloads editorder.aspx in the content frame with the shipments tab selected and
            // closes the modal window. The "refresh" key with this type registers the block once
            // per request.
            Page.ClientScript.RegisterClientScriptBlock(
                this.GetType(),
                "refresh",
                JavaScriptFactory.CreateJavascript(
                    JavaScriptFactory.ContentFrameFunction(string.Format("/orders/editorder.aspx?id={0}&currenttab={1}",
                          QueryString.Common.Id, "EditOrderShipments.ascx")), JavaScriptFactory.CloseModalWindowFunction()));
            
        }

        public bool Show
        {
            get { return true; }
        }

        protected Shipment AsShipment(object o)
        {
            return o as Shipment;
        }

        protected OrderAddress AsAddress(object o)
        {
            return o as OrderAddress;
        }

        protected string GetCountryName(int countryId)
        {
            // Looks up a country by id for display. An unknown id gives an empty string, and
            // duplicate ids make SingleOrDefault throw.
            Country country = Country.SingleOrDefault(x => x.CountryId == countryId);
            if(country != null)
            {
                return country.Name;
            }
            return String.Empty;

        }
    }
}
