/*
 * One timeline entry: an id, its content, and start and end values. All four are strings, sent
 * under lower-case names.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class TimelineObject
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "content")]
        public string Content { get; set; }

        [DataMember(Name = "start")]
        public string Start { get; set; }

        [DataMember(Name = "end")]
        public string End { get; set; }
    }
}
