/*
 * Pairs an x value stored as a string with an integer y, under the keys x and y.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class CoordinatesData
    {
        [DataMember(Name = "x")]
        public string X { get; set; }

        [DataMember(Name = "y")]
        public int Y { get; set; }
    }
}
