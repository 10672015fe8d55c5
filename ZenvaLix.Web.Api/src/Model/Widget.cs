/*
 * Describes a dashboard widget: its name, the views used to show and edit it, its default size,
 * and flags for a loading cover and for reloading. It also carries a list of key/value properties
 * and the current user's layout settings.
 */
using System.Runtime.Serialization;

namespace ZenvaLix.Web.Api.Model
{
    [DataContract]
    public class Widget
    {
        /// <summary>
        /// Free-form settings as an array of key/value pairs; keys are not checked for duplicates.
        /// </summary>
        [DataMember(Name = "properties")]
        public KeyValue[] Properties { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "view")]
        public string View { get; set; }

        /// <summary>
        /// The default size is kept as strings, matching how UserWidgetSettings stores the user's
        /// own size.
        /// </summary>
        [DataMember(Name = "defaultWidth")]
        public string DefaultWidth { get; set; }

        [DataMember(Name = "defaultHeight")]
        public string DefaultHeight { get; set; }

        [DataMember(Name = "showLoadingCover")]
        public bool ShowLoadingCover { get; set; }

        [DataMember(Name = "enableReload")]
        public bool EnableReload { get; set; }

        [DataMember(Name = "userWidgetSettings")]
        public UserWidgetSettings UserWidgetSettings { get; set; }

        [DataMember(Name = "editView")]
        public string EditView { get; set; }
    }
}
