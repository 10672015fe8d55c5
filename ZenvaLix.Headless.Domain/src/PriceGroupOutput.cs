/*
 * A price group as returned to callers: id and name.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class PriceGroupOutput 
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
