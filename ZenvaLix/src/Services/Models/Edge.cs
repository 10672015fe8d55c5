/*
 * Data contract for a directed edge between node ids, carrying its own id and an optional label,
 * serialised under lowercase names.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Services.Models
{
  [DataContract]
  public class Edge
  {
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
