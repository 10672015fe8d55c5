/*
 * Throws an ArgumentException at the first missing value, so no later check runs once one fails
 * and the method never returns a failure result. The request's members are read only after the
 * request itself is confirmed present.
 */
using System;
using ZenvaLix.Pipelines.CreateShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateShipment
{
    /// <summary>
    /// Requires the request, the response, the shipping method, the purchase order and the shipping
    /// address. Each missing one fails with an ArgumentException naming it.
    /// </summary>
    public class ValidateCreateShipmentArgumentsTask : IPipelineTask<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<CreateShipmentRequest, CreateShipmentResult> subject)
        {
            // Request is checked first because the checks on its members below would otherwise
            // throw a NullReferenceException instead of the named ArgumentException.
            if (subject.Request == null)
            {
                throw new ArgumentException("CreateShipmentPipelineArgs.Request");
            }

            if (subject.Response == null)
            {
                throw new ArgumentException("CreateShipmentPipelineArgs.Response");
            }

            if (subject.Request.ShippingMethod == null)
            {
                throw new ArgumentException("CreateShipmentPipelineArgs.Request.ShippingMethod");
            }

            if (subject.Request.PurchaseOrder == null)
            {
                throw new ArgumentException("CreateShipmentPipelineArgs.Request.PurchaseOrder");
            }

            if (subject.Request.ShippingAddress == null)
            {
                throw new ArgumentException("CreateShipmentPipelineArgs.Request.ShippingAddress");
            }

            // Reaching this line means every required value is set, and the pipeline is told to
            // continue.
            return PipelineExecutionResult.Continue;
        }
    }
}
