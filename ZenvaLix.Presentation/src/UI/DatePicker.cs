using System;
using System.Globalization;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.UI
{
	/// <summary>
	/// A text box for a date in the current culture's short date form; DateTime is null while the
	/// text is empty or no date.
	/// </summary>
	public class DatePicker : TextBox
	{
		public DateTime? DateTime
		{
			get
			{
				System.DateTime date;
				return System.DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ? date.Date : (DateTime?)null;
			}
			set { Text = value.HasValue ? value.Value.ToShortDateString() : string.Empty; }
		}
	}
}
