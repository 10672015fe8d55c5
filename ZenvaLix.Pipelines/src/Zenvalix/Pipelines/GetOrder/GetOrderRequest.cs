using System;

namespace ZenvaLix.Pipelines.GetOrder
{
    /// <summary>
    /// The order to load, by id or by order number, and whether it must belong to the member
    /// who is logged in.
    /// </summary>
    public class GetOrderRequest : PipelineRequest
    {
        public Guid? OrderId { get; set; }

        public string OrderNumber { get; set; }

        public bool ValidateForCurrentMember { get; set; }
    }
}
