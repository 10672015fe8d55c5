using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.UI
{
	/// <summary>
	/// One tab of a SectionGroup: its menu of buttons above the control that the tab shows.
	/// OriginalName is the file name of that control ("/EditCategoryProducts.ascx").
	/// </summary>
	public class Section : Control, INamingContainer
	{
		private readonly Panel _content = new Panel { CssClass = "sectionContent" };

		public Section()
		{
			Menu = new SectionMenu();
			Controls.Add(Menu);
			Controls.Add(_content);
		}

		public string Name { get; set; }

		public string OriginalName { get; set; }

		public bool HasSaveButton { get; set; }

		public bool HasDeleteButton { get; set; }

		public SectionMenu Menu { get; private set; }

		public void AddControl(Control control)
		{
			_content.Controls.Add(control);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.WriteLine("<div id=\"section-{0}\" class=\"section\">", ID);
			RenderChildren(writer);
			writer.WriteLine("</div>");
		}
	}

	/// <summary>
	/// The buttons of a section, in the order they show.
	/// </summary>
	public class SectionMenu : Control
	{
		public void AddMenuButton(ImageButton button)
		{
			Controls.Add(button);
		}

		public void AddMenuButtonAt(ImageButton button, int index)
		{
			Controls.AddAt(index, button);
		}

		public void RemoveMenuButton(ImageButton button)
		{
			Controls.Remove(button);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div class=\"menubar\">");
			RenderChildren(writer);
			writer.WriteLine("</div>");
		}
	}
}
