/*
 * An order status given by id and name.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class OrderStatusOutput
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
