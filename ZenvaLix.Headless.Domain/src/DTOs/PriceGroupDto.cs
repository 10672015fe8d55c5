/*
 * Price group in DTO form, holding its Guid and Name.
 */
using System;

namespace ZenvaLix.Headless.Domain.DTOs
{
    public class PriceGroupDto 
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
    }
}
