using System;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// One product relation to remove; TwoWay also removes the inverse relation.
    /// </summary>
    public class DeleteProductRelationRequest
    {
        public Guid RelatedProductGuid { get; set; }

        public Guid RelationType { get; set; }

        public bool TwoWay { get; set; }
    }
}
