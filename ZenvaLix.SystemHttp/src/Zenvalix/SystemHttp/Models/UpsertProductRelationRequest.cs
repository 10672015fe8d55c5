using System;
using System.Collections.Generic;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of relating products to a product with one relation type; TwoWay also adds
    /// the inverse relations.
    /// </summary>
    public class UpsertProductRelationRequest
    {
        public Guid RelationType { get; set; }

        public bool TwoWay { get; set; }

        public IList<Relation> Relations { get; set; }

        /// <summary>
        /// One product to relate.
        /// </summary>
        public class Relation
        {
            public Guid RelatedProductGuid { get; set; }
        }
    }
}
