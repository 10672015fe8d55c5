/*
 * Pipeline task that adds an audit trail entry for a purchase order's current status through a new
 * OrderService, then reports success.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Common
{
    public class AddAuditTrailForCurrentOrderStatusTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
           // Single throws unless exactly one entry of OrderStatus.All() equals the order's
           // status.
           new OrderService().AddAuditTrail(subject, OrderStatus.All().Single(x => x == subject.OrderStatus));

           return PipelineExecutionResult.Success;
        }
    }
}
