using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The outcome for each product asked to be put into a category.
    /// </summary>
    [DataContract]
    public class AddProductsToCategoryResponse
    {
        public AddProductsToCategoryResponse()
        {
            ProductToCategoryStatuses = new List<ProductToCategoryStatus>();
        }

        [DataMember(Name = "productToCategoryStatuses")]
        public IList<ProductToCategoryStatus> ProductToCategoryStatuses { get; set; }
    }
}
