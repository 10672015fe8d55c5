/*
 * Searches purchase orders for an order list screen. Execute builds one T-SQL statement whose
 * WHERE clause always limits orders to the allowed store ids. Each Set…WhereClause helper then
 * adds either nothing or an AND clause that uses a named parameter. Execute binds each parameter
 * under the same condition its helper tests: -1 for the store and status ids, or a null or
 * whitespace-only string, switches that filter off. Text filters are partial matches, and the
 * result is capped at 2000 rows.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Orders
{
	public class OrdersSearchSummaryQuery : ICannedQuery<OrderSearchSummary>
	{
		private readonly string _cultureCode;
		private readonly string _orderNumber;
		private readonly string _firstName;
		private readonly string _lastName;
		private readonly string _email;
		private readonly string _phoneNumber;
		private readonly int _orderStatusId;
		private readonly int _productCatalogGroupId;
		private readonly string _paymentReference;
		/// <summary>
		/// Not readonly, because Execute replaces a null or empty list with { -1 }.
		/// </summary>
		private IList<int> _allowedStoreIds;

		public OrdersSearchSummaryQuery(string cultureCode, string orderNumber, string firstName, string lastName, string email, string phoneNumber, int orderStatusId, int productCatalogGroupId, string paymentReference, IList<int> allowedStoreIds)
		{
			_cultureCode = cultureCode;
			_orderNumber = orderNumber;
			_firstName = firstName;
			_lastName = lastName;
			_email = email;
			_phoneNumber = phoneNumber;
			_orderStatusId = orderStatusId;
			_productCatalogGroupId = productCatalogGroupId;
			_paymentReference = paymentReference;
			_allowedStoreIds = allowedStoreIds;
		}

		public IEnumerable<OrderSearchSummary> Execute(ISession session)
		{
			if (_allowedStoreIds == null || _allowedStoreIds.Count == 0)
			{
				// This keeps the IN list non-empty; the query then matches only orders whose
				// ProductCatalogGroupId is -1.
				_allowedStoreIds = new List<int> { -1 };
			}
			// The {0} to {7} slots receive only the fixed clause text from the helpers. Every
			// searched value travels as a bound parameter.
			var query = session.CreateSQLQuery(
				string.Format(
				@"SELECT DISTINCT
					po.OrderId							AS OrderId,
					po.OrderNumber						AS OrderNumber,
					po.CompletedDate					AS Submitted,
					po.OrderTotal						AS OrderTotal,
					currency.ISOCode					AS Currency,
					store.Name							AS StoreName,
					customer.FirstName + ' ' + customer.LastName		AS CustomerName,
					orderStatus.Name	AS OrderStatus
				FROM
					zenvaLix_PurchaseOrder po
                    OUTER APPLY
						(
							SELECT TOP 1 * 
							FROM zenvaLix_Currency currency
							WHERE po.CurrencyId = currency.CurrencyId
						) AS currency
					OUTER APPLY
						(
							SELECT TOP 1 * 
							FROM zenvaLix_ProductCatalogGroup store
							WHERE po.ProductCatalogGroupId = store.ProductCatalogGroupId
						) AS store
					OUTER APPLY
						(
							SELECT TOP 1 orderStatus.*
							FROM zenvaLix_OrderStatus orderStatus
                            WHERE po.OrderStatusId = orderStatus.OrderStatusId
						) AS orderStatus
					OUTER APPLY
						(
							SELECT TOP 1 * 
							FROM zenvaLix_Customer customer
							WHERE po.CustomerId = customer.CustomerId
						) AS customer
					OUTER APPLY
						(
							SELECT TOP 1 *
							FROM zenvaLix_OrderAddress oa
							WHERE po.BillingAddressId = oa.OrderAddressId
						) AS orderAddress
                    LEFT JOIN zenvaLix_Payment payment ON po.OrderId = payment.OrderId
				WHERE
					po.ProductCatalogGroupId in (:AllowedStoreIds)
					{0} {1} {2} {3} {4} {5} {6} {7} 
			", SetStoreWhereClause(),
				SetOrderStatusWhereClause(),
				SetFirstNameWhereClause(),
				SetLastNameWhereClause(),
				SetOrderNumberWhereClause(),
				SetEmailAddressWhereClause(),
				SetPhoneNumberWhereClause(),
				SetPaymentReferenceWhereClause()))
				.SetParameterList("AllowedStoreIds", _allowedStoreIds);

			// Each binding below must use the same test as its clause helper. A mismatch leaves a
			// named parameter in the SQL unbound, or binds a name the SQL does not contain.
			if (_productCatalogGroupId != -1)
			{
				// This works together with the allowed-store IN list, so a store id outside that
				// list returns no rows. For example, allowed { 1, 2 } with store 3 gives nothing.
				query.SetParameter("StoreId", _productCatalogGroupId);
			}

			if (_orderStatusId != -1)
			{
				query.SetParameter("OrderStatusId", _orderStatusId);
			}

			// Whitespace-only input counts as no filter. Other input is wrapped as it is, without
			// trimming, so " Ann" becomes "% Ann%".
			if (!string.IsNullOrWhiteSpace(_firstName))
			{
				query.SetParameter("FirstName", FormatParameter(_firstName));
			}

			if (!string.IsNullOrWhiteSpace(_lastName))
			{
				query.SetParameter("LastName", FormatParameter(_lastName));
			}

			if (!string.IsNullOrWhiteSpace(_orderNumber))
			{
				query.SetParameter("OrderNumber", FormatParameter(_orderNumber));
			}

			if (!string.IsNullOrWhiteSpace(_email))
			{
				query.SetParameter("EmailAddress", FormatParameter(_email));
			}

			if (!string.IsNullOrWhiteSpace(_phoneNumber))
			{
				query.SetParameter("PhoneNumber", FormatParameter(_phoneNumber));
			}

			if (!string.IsNullOrWhiteSpace(_paymentReference))
			{
				query.SetParameter("PaymentReference", FormatParameter(_paymentReference));
			}
			
			// There is no ORDER BY, so which rows are kept when more than 2000 match is left to
			// the database.
			return query.SetMaxResults(2000)
				.SetResultTransformer(new AliasToBeanResultTransformer(typeof(OrderSearchSummary)))
				.List<OrderSearchSummary>();
		}

		private string SetOrderNumberWhereClause()
		{
			if (string.IsNullOrWhiteSpace(_orderNumber))
			{
				return string.Empty;
			}

			return @"AND po.OrderNumber like :OrderNumber";
		}

		private string SetLastNameWhereClause()
		{
			if (string.IsNullOrWhiteSpace(_lastName))
			{
				return string.Empty;
			}

			// A name filter matches either the customer record or the billing address copied onto
			// the order, so an order is found by either name.
			return @"AND (customer.LastName like :LastName OR orderAddress.LastName like :LastName )";
		}

		private string SetFirstNameWhereClause()
		{
			if (string.IsNullOrWhiteSpace(_firstName))
			{
				return string.Empty;
			}

			return @"AND (customer.FirstName like :FirstName OR orderAddress.FirstName like :FirstName )";
		}

		private string SetEmailAddressWhereClause()
		{
			if (string.IsNullOrWhiteSpace(_email))
			{
				return string.Empty;
			}

			return @"AND (customer.EmailAddress like :EmailAddress OR orderAddress.EmailAddress like :EmailAddress )";
		}

		private string SetPhoneNumberWhereClause()
		{
			if (string.IsNullOrWhiteSpace(_phoneNumber))
			{
				return string.Empty;
			}

			// Four columns are tested: landline and mobile numbers on both the customer and the
			// billing address.
			return @"AND (customer.PhoneNumber like :PhoneNumber OR orderAddress.PhoneNumber like :PhoneNumber OR customer.MobilePhoneNumber like :PhoneNumber OR orderAddress.MobilePhoneNumber like :PhoneNumber)";
		}

		private string SetOrderStatusWhereClause()
		{
			if (_orderStatusId == -1)
			{
				return string.Empty;
			}

			return @"AND po.OrderStatusId = :OrderStatusId";
		}

		private string SetPaymentReferenceWhereClause()
		{
			if (string.IsNullOrWhiteSpace(_paymentReference))
			{
				return string.Empty;
			}

			// Payment reference matches come through the LEFT JOIN. An order with several payments
			// qualifies if any one of them matches.
			return @"AND payment.ReferenceId like :PaymentReference";
		}

		private string SetStoreWhereClause()
		{
			if (_productCatalogGroupId == -1)
			{
				return string.Empty;
			}

			// The store id is compared by equality, not LIKE. A value of -1 skips the filter.
			return @"AND po.ProductCatalogGroupId = :StoreId";
		}

		/// <summary>
		/// Wraps the input in % wildcards for a contains match, so "Ann" becomes "%Ann%". A % or _
		/// inside the input keeps its LIKE meaning.
		/// </summary>
		private string FormatParameter(string input)
		{
			if (input == null)
			{
				return null;
			}

			return string.Format("%{0}%", input);
		}
	}
}
