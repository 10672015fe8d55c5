/*
 * One catalog as returned to callers: id, name and its entity properties.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class CatalogOutput
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IReadOnlyCollection<EntityPropertyOutput> EntityProperties { get; set; }
    }
}
