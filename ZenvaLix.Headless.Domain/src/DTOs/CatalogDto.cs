/*
 * Catalog data in DTO form; unlike CatalogOutput it names its id Guid and adds an int
 * DefinitionId.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain.DTOs
{
    public class CatalogDto 
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public int DefinitionId { get; set; }
        public IReadOnlyCollection<EntityPropertyDto> EntityProperties { get; set; }
    }
}
