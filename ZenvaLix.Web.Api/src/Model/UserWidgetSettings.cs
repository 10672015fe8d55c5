/*
 * A user's own layout for one widget. Width, height, and the x and y positions are all kept as
 * strings, together with the section the widget sits in and its display name.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class UserWidgetSettings
    {
        [DataMember(Name = "userWidgetSettingId")]
        public string UserWidgetSettingId { get; set; }

        [DataMember(Name = "userWidth")]
        public string UserWidth { get; set; }

        [DataMember(Name = "userHeight")]
        public string UserHeight { get; set; }

        [DataMember(Name = "userPositionX")]
        public string UserPositionX { get; set; }

        [DataMember(Name = "userPositionY")]
        public string UserPositionY { get; set; }

        [DataMember(Name = "section")]
        public string Section { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }
    }
}
