using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The outcome for each product asked to be related.
    /// </summary>
    [DataContract]
    public class UpsertProductRelationResponse
    {
        [DataMember(Name = "relations")]
        public IList<OperationResponse> Relations { get; set; }
    }
}
