/*
 * Maps one audit record of an order moving to a new status. The status and the order are both
 * required and have no cascade, so each must be saved on its own.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps{
    public class OrderStatusAuditMap : BaseClassMap<OrderStatusAudit>{
        public OrderStatusAuditMap(){
            this.Id(x => x.OrderStatusAuditId);

            this.Map(x => x.CreatedOn);

            this.Map(x => x.CreatedBy);

            this.Map(x => x.Message);

            this.Map(x => x.Guid);

            this.References(x => x.NewOrderStatus).Column("NewOrderStatusId").Not.Nullable();
            this.References(x => x.PurchaseOrder).Column("OrderId").Not.Nullable();
        }
    }
}
