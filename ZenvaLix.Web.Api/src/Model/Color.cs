/*
 * Holds the background and border values as strings; the definition graph sets them to white and
 * black.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class Color
    {
        [DataMember(Name = "background")]
        public string Background { get; set; }

        [DataMember(Name = "border")]
        public string Border { get; set; }
    }
}
