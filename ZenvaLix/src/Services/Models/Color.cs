/*
 * Data contract for a node's background and border colour, serialised under lowercase member
 * names.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Services.Models {
  [DataContract]
  public class Color {
    [DataMember(Name = "background")]
    public string Background { get; set; }

    [DataMember(Name = "border")]
    public string Border { get; set; }
  }
}
