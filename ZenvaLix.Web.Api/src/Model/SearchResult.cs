/*
 * Defines the JSON shape of a catalog search reply: the matching nodes, spelling suggestions when
 * nothing matched, and the elapsed milliseconds as text.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class SearchResult
    {
        [DataMember(Name = "result")]
        public IList<NodeItem> Result { get; set; }

        [DataMember(Name = "suggestions")]
        public string[] Suggestions { get; set; }

        [DataMember(Name = "executionTime")]
        public string ExecutionTime { get; set; }
    }
}
