using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Audit;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills an audit entry's values under the keys AuditMetaMapper describes, with who wrote it
    /// and when.
    /// </summary>
    public class OrderAuditsDataMapper
    {
        public IDictionary<string, object> AddBuiltInProperties(IDictionary<string, object> data, OrderStatusAudit item)
        {
            data["guid"] = item.Guid;
            data["createdBy"] = item.CreatedBy;
            data["createdOn"] = item.CreatedOn;
            data["message"] = BuiltInFields.Value(Ids.Message, item.Message);
            data["orderStatus"] = BuiltInFields.Value(Ids.OrderStatus, item.NewOrderStatus?.Name);

            return data;
        }
    }
}
