/*
 * Data contract for one graph node, serialising its label, id, field names, colour and inheritance
 * level under lowercase names; both id and level are strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvaLix.Services.Models {
  [DataContract]
  public class Definition {
    [DataMember(Name = "label")]
    public string Label { get; set; }

    [DataMember(Name = "id")]
    public string Id { get; set; }

    [DataMember(Name = "fields")]
    public IList<string> Fields { get; set; }

    [DataMember(Name = "color")]
    public Color Color { get; set; }

    [DataMember(Name = "level")]
    public string Level { get; set; }
  }
}
