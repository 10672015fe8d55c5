/*
 * Pipeline step that checks an add-address request before later tasks use it. It throws
 * ArgumentException naming the first missing or invalid member, and otherwise returns success.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.AddAddress;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddAddress
{
    /// <summary>
    /// A pipeline task to validate <see cref="AddAddressRequest"/>. If invalid throws exception.
    /// </summary>
    public class ValidateAddAddressArgumentsTask : IPipelineTask<IPipelineArgs<AddAddressRequest, AddAddressResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<AddAddressRequest, AddAddressResult> subject)
        {
            // Request is checked before any of its members are read by the checks below.
            if (subject.Request == null) throw new ArgumentException("AddAddressPipelineArgs.Request");
            if (subject.Response == null) throw new ArgumentException("AddAddressPipelineArgs.Response");
            if (subject.Request.PurchaseOrder == null) throw new ArgumentException("AddAddressPipelineArgs.Request.PurchaseOrder");
            // Only null is rejected, so empty or whitespace names and address lines still pass.
            if (subject.Request.FirstName == null) throw new ArgumentException("AddAddressPipelineArgs.Request.FirstName");
            if (subject.Request.LastName == null) throw new ArgumentException("AddAddressPipelineArgs.Request.LastName");
            if (subject.Request.Line1 == null) throw new ArgumentException("AddAddressPipelineArgs.Request.Line1");
            if (subject.Request.City == null) throw new ArgumentException("AddAddressPipelineArgs.Request.City");
            // CountryId must be positive; zero or a negative id fails, but a positive id is not
            // checked against existing countries.
            if (subject.Request.CountryId <= 0) throw new ArgumentException("AddAddressPipelineArgs.Request.CountryId");

            return PipelineExecutionResult.Success;
        }
    }
}
