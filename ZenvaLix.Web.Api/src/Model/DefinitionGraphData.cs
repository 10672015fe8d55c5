/*
 * Models the product definition graph that is sent to and from the client. DefinitionGraph holds
 * Definition nodes and Edge links. Edges refer to nodes by their string ids, From pointing to the
 * parent definition and To to the child. The same shape is returned by the graph read and accepted
 * back by the graph update.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class Definition
    {
        [DataMember(Name = "label")]
        public string Label { get; set; }

        [DataMember(Name = "id")]
        public string Id { get;set; }

        [DataMember(Name = "fields")]
        public IList<string> Fields { get;set; }

        [DataMember(Name = "color")]
        public Color Color { get;set; }

        /// <summary>
        /// The definition's inheritance depth as a string: "0" when it has no parent, and one more
        /// than its deepest parent otherwise.
        /// </summary>
        [DataMember(Name = "level")]
        public string Level { get;set; }
    }

    [DataContract]
    public class DefinitionGraph
    {
        /// <summary>
        /// The constructor starts both lists empty rather than null, so a graph built in code can
        /// add nodes and edges at once.
        /// </summary>
        public DefinitionGraph()
        {
            Nodes = new List<Definition>();
            Edges = new List<Edge>();
        }

        [DataMember(Name = "nodes")]
        public IList<Definition> Nodes { get; set; }

        [DataMember(Name = "edges")]
        public IList<Edge> Edges { get; set; }
    }

    [DataContract]
    public class Edge
    {
        /// <summary>
        /// Holds the stored relation id, or "0" for a relation the client has just drawn that has
        /// no stored id yet.
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "from")]
        public string From { get; set; }

        [DataMember(Name = "to")]
        public string To { get; set; }

        [DataMember(Name = "label")]
        public string Label { get; set; }
    }
}
