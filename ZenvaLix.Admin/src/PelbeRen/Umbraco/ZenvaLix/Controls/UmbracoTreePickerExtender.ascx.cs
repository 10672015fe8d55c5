/*
 * A user control that pairs a picker with a TextBox on its parent, named by SourceControl, and
 * keeps the picked id as that box's text. OnInit resolves the box and throws when SourceControl is
 * empty or names no TextBox, so it must be set before initialization. SelectedValue reads and
 * writes the id as a nullable int, and the two Get methods map Source to client-side select and
 * clear function names.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PelbeRen.Umbraco.ZenvaLix.Controls
{
    public class UmbracoTreePickerExtender : UserControl
    {
        public enum ApplicationSource
        {
            Media,
            Content
        }

        protected TextBox TextBox { get; set; }

        public ApplicationSource Source { get; set; }
        public string SourceControl { get; set; }

        public int? SelectedValue
        {
            get
            {
                int i;
                // Empty or non-numeric text reads as null, so HasValue is then false.
                return int.TryParse(TextBox.Text, out i) ? i : (int?)null;
            }
            // Setting null clears the box.
            set { TextBox.Text = value.HasValue ? value.ToString() : string.Empty; }
        }

        public bool HasValue { get { return SelectedValue.HasValue; } }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected override void OnInit(EventArgs e)
        {
            if (String.IsNullOrEmpty(SourceControl))
                throw new ArgumentException("Source control parameter not set.");

            // The lookup uses the parent's FindControl, and the as cast turns a match that is not
            // a TextBox into null.
            TextBox = Parent.FindControl(SourceControl) as TextBox;

            if (TextBox == null) throw new InvalidOperationException(String.Format("Control {0} not found on parent.", SourceControl));

            base.OnInit(e);
        }

        protected string GetSelectMethod()
        {
            // Any Source value other than Media or Content throws.
            switch (Source)
            {
                case ApplicationSource.Media:
                    return "mediapicker_chooseId";
                case ApplicationSource.Content:
                    return "contentpicker_chooseId";
                default:
                    throw new InvalidOperationException("Select method for application type not defined.");
            }
        }

        protected string GetClearMethod()
        {
            // Uses the same mapping rule as GetSelectMethod, including the throw.
            switch (Source)
            {
                case ApplicationSource.Media:
                    return "mediapicker_clear1";
                case ApplicationSource.Content:
                    return "contentpicker_clear";
                default:
                    throw new InvalidOperationException("Clear method for application type not defined.");
            }
        }
    }
}
