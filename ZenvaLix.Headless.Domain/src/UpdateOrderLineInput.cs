/*
 * Request to change one basket line; Properties maps names to JSON values, so each value can be
 * any JToken shape.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZenvaLix.Headless.Domain
{
    public class UpdateOrderLineInput
    {
        public Guid BasketId { get; set; }
        public string CultureCode { get; set; }
        public Guid OrderLineId { get; set; }
        public Guid PriceGroupId { get; set; }
        public IReadOnlyDictionary<string, JToken> Properties { get; set; }
    }
}
