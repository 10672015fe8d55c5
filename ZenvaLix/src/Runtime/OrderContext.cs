/*
 * Finds, creates and clears the shopping basket for the current request, taking the catalog group,
 * price group and currency from the catalog context. GetBasket(bool) runs the get-basket pipeline
 * and wraps the purchase order it returns in a Basket. GetBasket(Guid) instead loads the order by
 * basket id through the repository and caches it in _currentBasket. The basket id comes from a
 * basketid cookie, and one stored in HttpContext.Items is preferred over the one the browser sent.
 * ClearBasketInformation detaches the order from its basket id and expires that cookie.
 */
namespace ZenvaLix.Runtime
{
    using System;
    using System.Linq;
    using System.Web;
    using EntitiesV2;
    using EntitiesV2.Queries.Orders;
    using Pipelines;
    using Pipelines.CreateBasket;
    using Pipelines.GetBasket;
    using Xslt.Resources;

    public class OrderContext : IOrderContext
    {
        private readonly ICatalogContext _catalogContext;
        private readonly IRepository<PurchaseOrder> _orderRepository;
        private readonly IPipeline<IPipelineArgs<GetBasketRequest, GetBasketResponse>> _getBasketPipeline;
        private readonly IPipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>> _createBasketPipeline;
        /// <summary>
        /// Holds the last order loaded by GetBasket(Guid). It is replaced when a different id is
        /// requested and reset by ClearBasketInformation.
        /// </summary>
        private PurchaseOrder _currentBasket = null;

        public OrderContext(ICatalogContext catalogContext, IRepository<PurchaseOrder> orderRepository, IPipeline<IPipelineArgs<GetBasketRequest, GetBasketResponse>> getBasketPipeline, IPipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>> createBasketPipeline)
        {
            // Only the catalog context is checked for null; the repository and pipelines are
            // stored as given.
            if (catalogContext == null)
            {
                throw new ArgumentNullException("catalogContext");
            }

            _catalogContext = catalogContext;
            _orderRepository = orderRepository;
            _getBasketPipeline = getBasketPipeline;
            _createBasketPipeline = createBasketPipeline;
        }     

        protected ICatalogContext CatalogContext
        {
            get { return _catalogContext; }
        }

        /// <summary>
        /// Indicates whether a basket exists for the current user.
        /// </summary>
        public virtual bool HasBasket
        {
            get
            {
                var basketId = Guid.Empty;
                // True only when a non-empty basket id is found in the cookies and the repository
                // returns an order that is still a basket. No basket is created here.
                return TryGetBasketId(out basketId) && GetBasket(basketId) != null;
            }
        }

        public virtual Basket GetBasket()
        {
            // The parameterless overload always asks the pipeline to create a basket when none
            // exists.
            return GetBasket(create: true);
        }

        /// <summary>
        /// Retrieves the basket for the current user. if none exists a new is created.
        /// </summary>
        /// <returns></returns>
        public virtual Basket GetBasket(bool create)
        {
            var args = new GetBasketPipelineArgs(
                 getBasketRequest: new GetBasketRequest()
                 {
                     ProductCatalogGroup = _catalogContext.CurrentCatalogGroup,
                     PriceGroup = _catalogContext.CurrentPriceGroup,
                     Create = create
                 },
                 getBasketResponse: new GetBasketResponse()
                );

            PipelineExecutionResult result = _getBasketPipeline.Execute(args);

            // A missing order throws only when the pipeline also did not succeed; a successful run
            // that yields no order returns null.
            if (args.Response.PurchaseOrder == null && result != PipelineExecutionResult.Success)
            {
                throw new ArgumentException(ErrorMessages.UserHasNoBasket);
            }

            if (args.Response.PurchaseOrder == null)
            {
                return null;
            }

            return new Basket(args.Response.PurchaseOrder);
        }

        public virtual Basket NewBasket(Currency currency)
        {
            return CreateBasket(currency);
        }

        public virtual Basket GetBasket(Guid basketId)
        {
            // A cached order with a different basket id is dropped, so the repository is queried
            // for the id asked for; a cached order with the same id is reused without a query. A
            // Basket is returned only while the order's IsBasket is true.
            if (_currentBasket != null && _currentBasket.BasketId != basketId)
                _currentBasket = null;

            if(_currentBasket == null)
            {
                _currentBasket = _orderRepository.Select(new SingleBasketQuery(basketId)).FirstOrDefault();
            }

            if (_currentBasket != null && _currentBasket.IsBasket)
            {
                return new Basket(_currentBasket);
            }

            return null;
        }

        /// <summary>
        /// Clears basket information.
        /// </summary>
        public virtual void ClearBasketInformation()
        {
            // Forgets the cached order, then asks the pipeline for the current basket without
            // creating one. If one is found, its BasketId is set to Guid.Empty and saved, so the
            // order is no longer tied to that id.
            _currentBasket = null;

            var basket = GetBasket(create: false);
            if (basket != null)
            {
                basket.PurchaseOrder.BasketId = Guid.Empty;
                basket.PurchaseOrder.Save();
            }

            // A cookie of the same name with an expiry in the past tells the browser to drop it.
            // Removing it from Request.Cookies stops TryGetBasketIdFromHttpContext from reading it
            // there later in this request.
            var cookie = new HttpCookie("basketid");
            cookie.Expires = DateTime.Now.AddDays(-1);

            HttpContext.Current.Request.Cookies.Remove("basketid");
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        protected virtual Basket CreateBasket(Currency currency)
        {
            // Requires a catalog group, then runs the create pipeline with the given currency and
            // wraps the purchase order the pipeline puts on the response.
            var group = this.CatalogContext.CurrentCatalogGroup;

            if (group == null)
            {
                throw new InvalidOperationException("Cannot create basket without product catalog group. Make sure that SiteContext.Current.CatalogContext.CurrentCatalogGroup contains the current product catalog group.");
            }

            var args = new CreateBasketArgs(
                request: new CreateBasketRequest
                {
                    Currency = currency,
                    ProductCatalogGroup = group
                },
                response: new CreateBasketResponse()
                );

            _createBasketPipeline.Execute(args);

            return new Basket(args.Response.PurchaseOrder);
        }

        protected virtual Basket CreateBasket()
        {
            var currency = (Currency)null;

            // If exactly one non-deleted currency exists, it is used. Otherwise, when the current
            // catalog has a price group, the currency of CurrentPriceGroup is used, which can be a
            // cookie-selected group rather than the catalog's own. For example, with EUR and USD
            // both configured, the price group decides. If neither rule gives a currency, a
            // configuration error is thrown.
            if (Currency.All().Count(x => !x.Deleted) == 1)
            {
                currency = Currency.FirstOrDefault(x => !x.Deleted);
            }

            var catalog = this.CatalogContext.CurrentCatalog;

            if (currency == null && catalog != null && catalog.PriceGroup != null)
            {
                currency = this.CatalogContext.CurrentPriceGroup.Currency;
            }

            if (currency == null)
            {
                throw new System.Configuration.ConfigurationErrorsException(string.Format("Could not determine currency for new basket. Please make sure that SiteContext.Current.CatalogContext.CurrentCatalog contains a catalog and that the catalog has a price group configured. For simple single currency scenarios make sure that only a single currency is configured in Settings / Orders / Currency."));
            }

            return CreateBasket(currency);
        }

        private bool TryGetBasketId(out Guid basketId)
        {
            if (TryGetBasketIdFromHttpContext(out basketId))
            {
                return true;
            }
            basketId = Guid.Empty;
            return false;
        }

        private bool TryGetBasketIdFromHttpContext(out Guid basketId)
        {
            // Outside a web request there is no cookie to read, so the id is Guid.Empty and the
            // method returns false.
            if (HttpContext.Current == null)
            {
                basketId = Guid.Empty;
                return false;
            }

            // A basketid cookie stored in HttpContext.Items earlier in this request takes
            // priority; the request cookie is read only when that yields Guid.Empty.
            HttpCookie newBasketIdCookie = HttpContext.Current.Items["basketid"] as HttpCookie;
            basketId = GetBasketIdFromCookie(newBasketIdCookie);

            if (basketId.Equals(Guid.Empty))
            {
                HttpCookie cookie = HttpContext.Current.Request.Cookies["basketid"];
                basketId = GetBasketIdFromCookie(cookie);
            }

            return !basketId.Equals(Guid.Empty);
        }

        private Guid GetBasketIdFromCookie(HttpCookie cookie)
        {
            Guid basketId;
            if (cookie != null)
            {
                // Any value the Guid constructor rejects, such as null, empty or malformed text,
                // becomes Guid.Empty, so a bad cookie is treated like no cookie.
                try
                {
                    basketId = new Guid(cookie.Value);
                }
                catch
                {
                    basketId = Guid.Empty;
                }
            }
            else
            {
                basketId = Guid.Empty;
            }
            return basketId;
        }
    }
}
