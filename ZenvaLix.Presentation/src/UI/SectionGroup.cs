using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views;

namespace ZenvaLix.Presentation.UI
{
	/// <summary>
	/// The tabbed editor of a back-office page: a header with the view's name (an input named
	/// "uc-headline" when the view's name can be edited), one tab per section and the hidden field
	/// "activetab" that posts the selected tab back.
	/// </summary>
	public class SectionGroup : Control, INamingContainer
	{
		protected readonly List<Section> _sections = new List<Section>();

		public IView View { get; set; }

		public IList<Section> Sections
		{
			get { return _sections; }
		}

		public int ActiveTabId { get; set; }

		/// <summary>
		/// A section is named by its place in the group, the same on every request, so that the controls in it keep their
		/// names when their form is posted back.
		/// </summary>
		public void AddSection(Section section)
		{
			section.ID = "section" + _sections.Count;
			_sections.Add(section);
			Controls.Add(section);
		}

		/// <summary>
		/// The page's key, the last two parts of its type name: "editcategory_aspx" for the page
		/// class umbraco_zenvalix_catalog_editcategory_aspx.
		/// </summary>
		public string GetViewName()
		{
			var nameParts = Page.GetType().Name.Split('_');
			return string.Format("{0}_{1}", nameParts[nameParts.Length - 2], nameParts[nameParts.Length - 1]).ToLowerInvariant();
		}

		public string CreateUniqueControlId()
		{
			return string.Format("{0}_{1}", Page.ClientID, Guid.NewGuid());
		}

		/// <summary>
		/// The name posted in the header, or the view's own name when none was posted.
		/// </summary>
		public string GetName()
		{
			var posted = HttpContext.Current.Request.Form["uc-headline"];
			if (posted != null)
			{
				return posted.Trim();
			}
			var named = View as INamedReadOnly;
			return named == null ? string.Empty : named.Name;
		}

		protected virtual string GetHeader()
		{
			var named = View as INamedReadOnly;
			var name = HttpUtility.HtmlEncode(named == null ? string.Empty : named.Name);
			if (View is INamed)
			{
				return string.Format("<input type=\"text\" id=\"uc-headline\" name=\"uc-headline\" class=\"headline\" value=\"{0}\" />", name);
			}
			return string.Format("<h1 class=\"headline\">{0}</h1>", name);
		}

		protected virtual string GetBackButton()
		{
			return string.Empty;
		}

		protected virtual void GetSpeakNotificationBar(HtmlTextWriter writer)
		{
		}

		protected string GetLocalizedResourceText(string key, CultureInfo culture)
		{
			var text = HttpContext.GetGlobalResourceObject("Admin", key, culture);
			return text == null ? key : text.ToString();
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			InitScript();
		}

		/// <summary>
		/// Turns the group into tabs on the client and keeps the selected tab in "activetab".
		/// </summary>
		protected virtual void InitScript()
		{
			Page.ClientScript.RegisterStartupScript(GetType(), "SectionGroupInitialize",
				"<script type=\"text/javascript\">\n" +
				"if (window.jQuery && jQuery.fn.tabs) { jQuery(function() { jQuery('#sectionGroup').tabs({ active: " + ActiveTabId +
				", activate: function(event, ui) { jQuery('#activetab').val(ui.newTab.index()); } }); }); }\n</script>");
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.WriteLine("<div id=\"sectionGroup\">");
			writer.WriteLine("<div class=\"sectionGroupHeader\">");
			writer.WriteLine(GetHeader());
			writer.WriteLine(GetBackButton());
			writer.WriteLine("</div>");
			GetSpeakNotificationBar(writer);
			writer.WriteLine("<ul id=\"sectionGroupTabs\">");
			foreach (var section in _sections)
			{
				writer.WriteLine("<li><a href=\"#section-{0}\">{1}</a></li>", section.ID, HttpUtility.HtmlEncode(section.Name));
			}
			writer.WriteLine("</ul>");
			RenderChildren(writer);
			writer.WriteLine("</div>");
			writer.WriteLine("<input type=\"hidden\" id=\"activetab\" name=\"activetab\" value=\"{0}\" />", ActiveTabId);
		}
	}
}
