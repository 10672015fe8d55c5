/*
 * Throws ArgumentException naming the first missing part of the remove-shipment args. Request and
 * Response are checked before the request's PurchaseOrder and Shipment, so the removal task can
 * use all four without null checks.
 */
using System;
using ZenvaLix.Pipelines.RemoveShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.RemoveShipment
{
    public class ValidateRemoveShipmentArgumentsTask : IPipelineTask<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult> subject)
        {
            if (subject.Request == null) throw new ArgumentException("RemoveShipmentPipelineArgs.Request");
            if (subject.Response == null) throw new ArgumentException("RemoveShipmentPipelineArgs.Response");
            if (subject.Request.PurchaseOrder == null) throw new ArgumentException("RemoveShipmentPipelineArgs.Request.PurchaseOrder");
            if (subject.Request.Shipment == null) throw new ArgumentException("RemoveShipmentPipelineArgs.Request.Shipment");

            return new PipelineExecutionResult();
        }
    }
}
