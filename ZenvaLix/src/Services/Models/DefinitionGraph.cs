/*
 * Data contract holding a graph's nodes and edges; the constructor starts both as empty lists, so
 * they are non-null until replaced.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.Services.Models {
  [DataContract]
  public class DefinitionGraph {

    public DefinitionGraph() {
      Nodes = new List<Definition>();
      Edges = new List<Edge>();

    }

    [DataMember(Name = "nodes")]
    public IList<Definition> Nodes { get; set; }

    [DataMember(Name = "edges")]
    public IList<Edge> Edges { get; set; }
  }
}
