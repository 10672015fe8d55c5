using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvaLix.Web.Models;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Answer of the catalog searches: the nodes found, suggestions for other terms and how long
    /// the search took; Error and Description tell when the search could not run.
    /// </summary>
    [DataContract]
    public class SearchResult
    {
        [DataMember(Name = "result")]
        public IList<NodeItem> Result { get; set; }

        [DataMember(Name = "suggestions")]
        public string[] Suggestions { get; set; }

        [DataMember(Name = "executionTime")]
        public string ExecutionTime { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "error")]
        public bool Error { get; set; }
    }
}
