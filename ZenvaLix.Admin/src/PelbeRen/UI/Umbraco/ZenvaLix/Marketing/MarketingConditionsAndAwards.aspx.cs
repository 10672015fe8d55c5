/*
 * Declares two internal property bags for the marketing page. ControlInfo is serializable and
 * describes a control to add by award type, type names, ids and UI name. ViewEntityUi pairs a type
 * name with a display name.
 */
using System;
using System.Web.UI;
using ZenvaLix.Marketing;
using ZenvaLix.Presentation.Presenters.Marketing;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web.Umbraco;
using umbraco;


namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing
{
	[Serializable]
    internal class ControlInfo
    {
        public TargetAwardType TypeToAdd { get; set; }
        public string Type { get; set; }
        public string ControlType { get; set; }
        public string ControlId { get; set; }
        public string EntityUiName { get; set; }
        public string ObjectId { get; set; }
    }

    internal class ViewEntityUi
    {
        public string Type { get; set; }
        public string DisplayName { get; set; }
    }
}
