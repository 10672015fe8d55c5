using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The HTTP status code and message for one product put into a category.
    /// </summary>
    [DataContract]
    public class ProductToCategoryStatus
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
