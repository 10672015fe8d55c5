using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// One point of a widget diagram.
    /// </summary>
    [DataContract]
    public class CoordinatesData
    {
        [DataMember(Name = "x")]
        public string X { get; set; }

        [DataMember(Name = "y")]
        public int Y { get; set; }
    }
}
