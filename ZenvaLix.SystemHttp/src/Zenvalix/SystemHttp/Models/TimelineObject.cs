/*
 * Carries one timeline entry as a data contract whose serialized member names are id, content,
 * start and end.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// One campaign on the marketing timeline widget.
    /// </summary>
    [DataContract]
    public class TimelineObject
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "content")]
        public string Content { get; set; }

        /// <summary>
        /// Start and End are plain strings, so this type neither parses dates nor checks that Start
        /// precedes End.
        /// </summary>
        [DataMember(Name = "start")]
        public string Start { get; set; }

        [DataMember(Name = "end")]
        public string End { get; set; }
    }
}
