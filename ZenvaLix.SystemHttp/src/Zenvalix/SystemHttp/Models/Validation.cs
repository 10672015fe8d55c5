using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// The checks a client applies to a field before sending it: whether a value is required and
    /// the pattern it must match.
    /// </summary>
    [DataContract]
    public class Validation
    {
        [DataMember(Name = "required")]
        public bool Required { get; set; }

        [DataMember(Name = "regex")]
        public string Regex { get; set; }
    }
}
