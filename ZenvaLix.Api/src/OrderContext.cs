/*
 * Finds, loads and creates the current shopper's basket. The basket id is read first from the
 * request context and then from a cookie through CookieBasketPersistence. The matching purchase
 * order is loaded and wrapped only while it is still a basket. A missing basket is built by the
 * create-basket pipeline for the current catalog group, using the current catalog's currency.
 * Dependencies are property-injected and marked mandatory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using ZenvaLix.Api.Order;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.CreateBasket;

namespace ZenvaLix.Api
{
	public class OrderContext : IOrderContext
	{
		const string BASKET_ID_COOKIE = "CommerceBasketId";
		const string BASKET_ID_SESSION = "CommerceBasketId";

		#region Dependencies

		[Mandatory]
		public CookieBasketPersistence CookieBasketPersistence { get; set; }
		[Mandatory]
		public ICatalogContext CatalogContext { get; set; }
		[Mandatory]
		public IRepository<OrderStatus> OrderStatusRespository { get; set; }

		[Mandatory]
		public IRepository<ProductCatalogGroup> ProductCatalogGroupRespository { get; set; }

		[Mandatory]
		public IRepository<ProductCatalog> ProductCatalogRepository { get; set; }
		[Mandatory]
		public IRepository<PurchaseOrder> PurchaseOrderRepository { get; set; }
		[Mandatory]
		public IPipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>> CreateBasketPipeline { get; set; }

		#endregion

		public virtual bool HasBasket
		{
			get
			{
				Guid basketId;
				// False when no id is found or when the stored order is no longer a basket.
				return TryGetBasketId(out basketId) && GetBasket(basketId) != null;
			}
		}

		public virtual Basket GetBasket()
		{
			return GetBasket(true);
		}

		/// <summary>
		/// With create false the result can be null; with true, a new basket is made when no id is
		/// found or the order found is no longer a basket.
		/// </summary>
		public virtual Basket GetBasket(bool create)
		{
			Guid basketGuid;
			Basket purchaseOrder = null;

			if (TryGetBasketId(out basketGuid))
				purchaseOrder = GetBasket(basketGuid);

			if (create && purchaseOrder == null)
				purchaseOrder = CreateBasket();

			return purchaseOrder;
		}

		public virtual Basket GetBasket(Guid basketId)
		{
			PurchaseOrder po = PurchaseOrderRepository.SingleOrDefault(o => o.BasketId == basketId);
			// Orders that are no longer baskets yield null, so callers see them as having no
			// basket.
			if (po != null && po.IsBasket)
			{
				return new Basket(po);
			}
			return null;
		}

		public virtual void ClearBasketInformation()
		{
			if (HttpContext.Current != null)
			{
				HttpContext.Current.Request.Cookies.Remove(BASKET_ID_COOKIE);
				if (HttpContext.Current.Session != null)
				{
					HttpContext.Current.Session[BASKET_ID_SESSION] = null;
				}
			}
		}

		public virtual Basket CreateBasket(Currency currency = null)
		{
			// The group is matched by name against the current catalog group; no match throws
			// rather than creating a basket without a group.
			ProductCatalogGroup productCatalogGroup = ProductCatalogGroupRespository.SingleOrDefault(g => g.Name.Equals(CatalogContext.CurrentCatalogGroup.Name))
				?? throw new InvalidOperationException("Cannot create basket when not in product catalog group.");

			var pipelineArgs = new CreateBasketArgs
			(
				new CreateBasketRequest
				{
					Currency = currency ?? DefaultCurrency,
					ProductCatalogGroup = productCatalogGroup,
				},
				new CreateBasketResponse()
			);
			CreateBasketPipeline.Execute(pipelineArgs);

			// The returned basket wraps the purchase order the pipeline placed in the response.
			return new Basket(pipelineArgs.Response.PurchaseOrder);
		}

		#region helpers
		
		protected virtual Currency DefaultCurrency
		{
			get
			{
                // Uses the currency of the current catalog's price group, with the catalog found
                // by name; no match throws.
                ProductCatalog productCatalog = ProductCatalogRepository.SingleOrDefault(c => c.Name.Equals(CatalogContext.CurrentCatalog.Name))
               		?? throw new InvalidOperationException("Cannot create basket when not in product catalog.");
				return productCatalog.PriceGroup.Currency;
			}
		}

		/// <summary>
		/// An id from the request context wins over the cookie; when neither has one, basketId is
		/// Guid.Empty.
		/// </summary>
		protected virtual bool TryGetBasketId(out Guid basketId)
		{
			// Try the context first
			if (CookieBasketPersistence.TryGetBasketIdFromContext(out basketId))
			{
				return true;
			}

			// Then cookie
			if (CookieBasketPersistence.TryGetBasketIdFromCookie(out basketId))
			{
				return true;
			}

			basketId = Guid.Empty;
			return false;
		}

		#endregion
	}
}
