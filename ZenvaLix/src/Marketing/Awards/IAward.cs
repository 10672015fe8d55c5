/*
 * An award entity applied against a PurchaseOrder together with a list of OrderLine values.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Awards
{
    public interface IAward : IEntity
    {
        void Apply(PurchaseOrder order, IList<OrderLine> orderLines);
    }
}
