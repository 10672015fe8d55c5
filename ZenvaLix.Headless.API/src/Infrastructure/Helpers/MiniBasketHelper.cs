/*
 * Builds the mini-basket view model from a purchase order with AutoMapper, mapping order lines
 * through an intermediate output type so their properties are attached before the final mapping.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.API.Models.V1.ViewModels;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.API.Infrastructure.Helpers
{
    public class MiniBasketHelper : IMiniBasketHelper
    {
        private readonly IMapper _mapper;
        /// <summary>
        /// The mapper is resolved once when the helper is built and reused for every call.
        /// </summary>
        public MiniBasketHelper()
        {
            this._mapper = ObjectFactory.Instance.Resolve<IMapper>();
        }

        public virtual MiniBasketViewModel MapBasket(PurchaseOrder basket)
        {
            // Each line's properties are mapped in AfterMap, after the line itself, and the list
            // is materialized so the later check and mapping see the same items.
            var orderLines = basket.OrderLines.Select(x => this._mapper.Map<OrderLineOutput>(x, opt =>
                {
                    opt.AfterMap((_, dest) =>
                        {
                            dest.OrderLineProperties = this._mapper.Map<IReadOnlyCollection<OrderPropertyOutput>>(x.OrderProperties);
                        });
                })).ToList().AsReadOnly();

            return this._mapper.Map<MiniBasketViewModel>(basket, map => map.AfterMap((_, mini) =>
            {
                mini.CustomProperties = this._mapper.Map<IReadOnlyCollection<CustomPropertyViewModel>>(basket.OrderProperties);
                // With no order lines, OrderLines keeps whatever the basket mapping assigned.
                if (orderLines.Any())
                {
                    mini.OrderLines = this._mapper.Map<IReadOnlyCollection<OrderLineViewModel>>(orderLines);
                }
            }));
        }
    }
}
