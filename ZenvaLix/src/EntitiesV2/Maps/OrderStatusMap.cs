/*
 * Maps order statuses into the read-write second-level cache, in the transaction region shared
 * with the shipping maps here. Each status may point to a next status, which forms a chain.
 */
using FluentNHibernate.Mapping;
using System;

namespace ZenvaLix.EntitiesV2.Maps{
    public class OrderStatusMap : BaseClassMap<OrderStatus>{
        public OrderStatusMap(){
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);

            this.Id(x => x.OrderStatusId);
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.Sort);
            this.Map(x => x.RenderChildren);
            this.Map(x => x.RenderInMenu);
            this.Map(x => x.ExternalId);
            this.Map(x => x.IncludeInAuditTrail);
            this.Map(x => x.AllowUpdate);
            this.Map(x => x.AlwaysAvailable);
            this.Map(x => x.Pipeline);
            this.Map(x => x.AllowOrderEdit);
            this.Map(x => x.Guid);
            // SaveUpdate means saving a status also saves its next status, and so on along the
            // chain.
            this.References(x => x.NextOrderStatus).Column("NextOrderStatusId").Cascade.SaveUpdate();
            // This collection is not marked Inverse, so NHibernate updates the orders' key column
            // from this side.
            this.HasMany(x => x.PurchaseOrders);
        }
    }
}
