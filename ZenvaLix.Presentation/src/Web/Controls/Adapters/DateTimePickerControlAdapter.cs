/*
 * Does the same job as the date-only adapter, but for DateTimePicker. It gives a sanitized
 * universal sortable string, or an empty string when the control is the wrong type or the picker
 * has no value.
 */
using System;
using System.Web.UI;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Adapters
{
    public class DateTimePickerControlAdapter : IControlAdapter
	{
        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

		public bool Adapts(Control control)
		{
            return control is DateTimePicker;
		}

	    /// <summary>
	    /// Return sortable string foramatted date-time
	    /// </summary>
        /// <param name="control">DatePiker with DateTime set</param>
	    /// <returns>string sortable datetime (yyyy-MM-dd HH:mm:ssZ)</returns>
		public object GetValue(Control control)
		{
            var datePicker = control as DateTimePicker;
            if (datePicker != null)
            {
                if (datePicker.DateTime != null)
                {
                    // "u" keeps hours, minutes and seconds but does no time zone conversion; the
                    // trailing Z is only a suffix.
                    return TextSanitizer.SanitizeInput(datePicker.DateTime.Value.ToString("u"));
                }
            }
            return String.Empty;
		}
	}

}
