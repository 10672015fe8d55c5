using System;
using System.Runtime.Serialization;

namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// A media field on a detail screen: the ids of the picked media and the name and url of the
    /// first.
    /// </summary>
    [DataContract]
    public class MediaProperty
    {
        [DataMember(Name = "guid")]
        public Guid Guid { get; set; }

        [DataMember(Name = "label")]
        public string Label { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "selected")]
        public string[] Selected { get; set; }
    }
}
