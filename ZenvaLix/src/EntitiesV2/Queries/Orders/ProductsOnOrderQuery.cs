/*
 * Loads the Product entities that match the lines of one purchase order. Duplicate lines with the
 * same Sku and VariantSku are collapsed, one criteria predicate is built per remaining pair, and
 * the predicates are ORed so that a single query returns all the matches.
 */
namespace ZenvaLix.EntitiesV2.Queries.Orders
{
	using System.Collections.Generic;
	using System.Linq;
	using NHibernate;
	using NHibernate.Criterion;

	public class ProductsOnOrderQuery : ICannedQuery<Product>
	{
		private readonly PurchaseOrder _purchaseOrder;

		public ProductsOnOrderQuery( PurchaseOrder purchaseOrder )
		{
			_purchaseOrder = purchaseOrder;
		}

		public IEnumerable<Product> Execute( ISession session )
		{
			// Only the first line of each Sku and VariantSku pair is kept. For example, lines (A,
			// null), (A, null) and (A, "red") give two predicates.
			IList<OrderLine> orderLines = _purchaseOrder.OrderLines
				.GroupBy(x => new { Sku = x.Sku, VariantSku = x.VariantSku })
				.Select(x => x.First())
				.ToList();

			// An order without lines returns an empty list and runs no query.
			if (!orderLines.Any())
			{
				return new List<Product>();
			}

			ICriteria criteria = session.CreateCriteria( typeof (Product) );

			IList<Junction> predicates = new List<Junction>();
			foreach (OrderLine x in orderLines)
			{
				Conjunction conjunction = Restrictions.Conjunction();
				conjunction.Add(Restrictions.Eq("Sku", x.Sku));

				// SQL equality never matches NULL, so a line without a variant must match products
				// whose VariantSku IS NULL.
				if (x.VariantSku == null)
				{
					conjunction.Add(Restrictions.IsNull("VariantSku"));
				}
				else
				{
					conjunction.Add(Restrictions.Eq("VariantSku", x.VariantSku));
				}

				predicates.Add(conjunction);
			}

			// The per-line conjunctions are ORed, so a product matching any one line's Sku and
			// VariantSku is returned.
			Disjunction disjunction = Restrictions.Disjunction();
			foreach (Junction predicate in predicates)
			{
				disjunction.Add(predicate);
			}

			criteria.Add(disjunction);

			IEnumerable<Product> products = criteria.Future<Product>();

			return products.ToList();
		}
	}
}
