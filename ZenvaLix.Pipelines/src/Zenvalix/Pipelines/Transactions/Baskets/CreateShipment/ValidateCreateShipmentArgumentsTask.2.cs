/*
 * Rejects create-shipment args that lack any input the later tasks read, throwing
 * ArgumentException with the path of the missing member as the message. Request is checked before
 * its members so that the checks cannot dereference null themselves, and only the first missing
 * value is reported.
 */
using System;
using ZenvaLix.Pipelines.CreateShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateShipment
{
    public class ValidateCreateShipmentArgumentsTask : IPipelineTask<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<CreateShipmentRequest, CreateShipmentResult> subject)
        {
            if (subject.Request == null) throw new ArgumentException("CreateShipmentPipelineArgs.Request");
            if (subject.Response == null) throw new ArgumentException("CreateShipmentPipelineArgs.Response");
            if (subject.Request.ShippingMethod == null) throw new ArgumentException("CreateShipmentPipelineArgs.Request.ShippingMethod");
            if (subject.Request.PurchaseOrder == null) throw new ArgumentException("CreateShipmentPipelineArgs.Request.PurchaseOrder");
            if (subject.Request.ShippingAddress == null) throw new ArgumentException("CreateShipmentPipelineArgs.Request.ShippingAddress");
            
            return new PipelineExecutionResult();
        }
    }
}
