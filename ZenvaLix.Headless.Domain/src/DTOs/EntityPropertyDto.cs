using System;

namespace ZenvaLix.Headless.Domain.DTOs
{
    /// <summary>
    /// A row of zenvaLix_EntityProperty. EntityId becomes EntityPropertyOutput.Id.
    /// </summary>
    public class EntityPropertyDto
    {
        public Guid EntityId { get; set; }
        public string Value { get; set; }
        public int Version { get; set; }
        public string CultureCode { get; set; }
    }
}
