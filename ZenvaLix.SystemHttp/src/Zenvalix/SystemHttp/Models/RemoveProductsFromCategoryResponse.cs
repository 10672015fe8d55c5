using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The outcome for each product asked to be taken out of a category.
    /// </summary>
    [DataContract]
    public class RemoveProductsFromCategoryResponse
    {
        public RemoveProductsFromCategoryResponse()
        {
            ProductFromCategoryStatuses = new List<ProductFromCategoryStatus>();
        }

        [DataMember(Name = "productFromCategoryStatuses")]
        public IList<ProductFromCategoryStatus> ProductFromCategoryStatuses { get; set; }

        /// <summary>
        /// The HTTP status code and message for one product.
        /// </summary>
        [DataContract]
        public class ProductFromCategoryStatus
        {
            [DataMember(Name = "productGuid")]
            public Guid ProductGuid { get; set; }

            [DataMember(Name = "categoryGuid")]
            public Guid CategoryGuid { get; set; }

            [DataMember(Name = "statusCode")]
            public int StatusCode { get; set; }

            [DataMember(Name = "message")]
            public string Message { get; set; }
        }
    }
}
