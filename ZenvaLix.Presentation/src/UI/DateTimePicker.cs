using System;
using System.Globalization;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.UI
{
	/// <summary>
	/// A text box for a date and time in the given culture's general short form ("g"); DateTime is
	/// null while the text is empty or no date.
	/// </summary>
	public class DateTimePicker : TextBox
	{
		private readonly CultureInfo _culture;

		public DateTimePicker()
			: this(CultureInfo.CurrentCulture)
		{
		}

		public DateTimePicker(CultureInfo culture)
		{
			_culture = culture;
		}

		public DateTime? DateTime
		{
			get
			{
				System.DateTime date;
				return System.DateTime.TryParse(Text, _culture, DateTimeStyles.None, out date) ? date : (DateTime?)null;
			}
			set { Text = value.HasValue ? value.Value.ToString("g", _culture) : string.Empty; }
		}
	}
}
