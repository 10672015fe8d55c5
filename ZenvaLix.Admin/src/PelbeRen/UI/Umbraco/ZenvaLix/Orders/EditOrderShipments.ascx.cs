/*
 * Exposes the edited order's payments, shipments and shipment addresses to the control's markup,
 * with cast helpers for data-bound items and a country-name lookup. Payments and Shipments build a
 * new list from View.Order on every read. Addresses is built once per control instance from
 * Shipments and then cached in _addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views.Orders;
using umbraco.uicontrols;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Orders
{
	public partial class EditOrderShipments : ViewEnabledControl<IEditOrderView>
	{
		#region Private properties

		/// <summary>
		/// Stays null until Addresses is first read, then holds one address per shipment.
		/// </summary>
		private List<OrderAddress> _addresses;

		#endregion

		#region Protected properties

		protected IList<Payment> Payments
		{
			get
			{
				return View.Order.Payments.ToList();
			}
		}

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
				if (_addresses == null)
				{
					_addresses = new List<OrderAddress>();
					// With no order the empty list is still cached, so later reads on this
					// instance also return it empty.
					if (View.Order != null)
						Shipments.ToList().ForEach(x => _addresses.Add(x.ShipmentAddress));
				}
				return _addresses;
			}
		}

		#endregion

		#region Protected methods

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		protected PaymentStatus AsPaymentStatus(object o)
		{
			return AsPayment(o).PaymentStatus;
		}

		protected Payment AsPayment(object o)
		{
			return o as Payment;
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
			var country = Country.SingleOrDefault(x => x.CountryId == countryId);
			// An unknown country id gives an empty string rather than null.
			return country != null ? country.Name : string.Empty;
		}

		#endregion
	}
}
