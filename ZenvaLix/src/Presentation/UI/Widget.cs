using System.Collections.Generic;

namespace ZenvaLix.Presentation.UI
{
	/// <summary>
	/// A dashboard widget a user can place in a back-office section: its client views, default size
	/// and the properties (with their default values) a user's setting of it may override. The
	/// widgets are the container's components of this type.
	/// </summary>
	public class Widget
	{
		public string Name { get; set; }

		public string View { get; set; }

		public string EditView { get; set; }

		public int DefaultWidth { get; set; }

		public int DefaultHeight { get; set; }

		public bool ShowLoadingCover { get; set; }

		public bool EnableReload { get; set; }

		public IDictionary<string, string> Properties { get; set; }
	}
}
