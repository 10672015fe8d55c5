/*
 * Turns a DatePicker's date into a sanitized universal sortable string. It returns an empty string
 * when the control is not a DatePicker or has no date set. TextSanitizer must be injected before
 * GetValue runs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{
	public class DatePickerControlAdapter : IControlAdapter
	{
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

		public bool Adapts(Control control)
		{
            return control is DatePicker;
		}

        /// <summary>
        /// Return sortable string foramatted date-time
        /// </summary>
        /// <param name="control">DatePiker with DateTime set</param>
        /// <returns>string sortable datetime (yyyy-MM-dd HH:mm:ssZ)</returns>
		public object GetValue(Control control)
		{
            var datePicker = control as DatePicker;
            if (datePicker != null)
            {
                // DateTime is nullable, and an unset picker falls through to the empty string
                // rather than null.
                if(datePicker.DateTime != null)
                {
                    // The "u" format appends Z without converting the value to UTC, so the stored
                    // clock time is written as is.
                    return TextSanitizer.SanitizeInput(datePicker.DateTime.Value.ToString("u"));
                }
            }
            return String.Empty;
		}
	}

}
