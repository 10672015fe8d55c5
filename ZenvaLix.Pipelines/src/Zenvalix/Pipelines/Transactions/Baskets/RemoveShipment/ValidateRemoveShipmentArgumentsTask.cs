/*
 * Checks the remove-shipment arguments before any work is done. It throws an ArgumentException
 * naming the path of the first missing piece.
 */
using System;
using ZenvaLix.Pipelines.RemoveShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.RemoveShipment
{
    public class ValidateRemoveShipmentArgumentsTask : IPipelineTask<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult> subject)
        {
            // Request is tested before its members because the PurchaseOrder and Shipment checks
            // dereference it. A null subject throws NullReferenceException here.
            if (subject.Request == null)
            {
                throw new ArgumentException("RemoveShipmentPipelineArgs.Request");
            }

            if (subject.Response == null)
            {
                throw new ArgumentException("RemoveShipmentPipelineArgs.Response");
            }

            if (subject.Request.PurchaseOrder == null)
            {
                throw new ArgumentException("RemoveShipmentPipelineArgs.Request.PurchaseOrder");
            }

            if (subject.Request.Shipment == null)
            {
                throw new ArgumentException("RemoveShipmentPipelineArgs.Request.Shipment");
            }

            return PipelineExecutionResult.Continue;
        }
    }
}
