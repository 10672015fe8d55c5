// Stand-in for Umbraco 7's umbraco.uicontrols.TabView, TabPage, ScrollingMenu and MenuImageButton (controls assembly; a
// CMS host, not rebuilt): a tab view holds tab pages, each with its caption, its menu of image buttons and its content.
// It renders as a list of the captions (links to the pages) followed by the pages; each page renders its menu, then
// its content.
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace umbraco.uicontrols
{
    public class TabView : WebControl
    {
        private readonly List<TabPage> _tabPages = new List<TabPage>();

        public TabView()
            : base(HtmlTextWriterTag.Div)
        {
        }

        public TabPage NewTabPage(string text)
        {
            var tabPage = new TabPage { Text = text, ID = "tab" + (_tabPages.Count + 1).ToString("00") };
            _tabPages.Add(tabPage);
            Controls.Add(tabPage);
            return tabPage;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<ul class=\"tabs\">");
            foreach (var tabPage in _tabPages)
            {
                writer.Write("<li><a href=\"#{0}\">{1}</a></li>", tabPage.ClientID, HttpUtility.HtmlEncode(tabPage.Text));
            }
            writer.Write("</ul>");
            base.RenderContents(writer);
        }
    }

    public class TabPage : WebControl
    {
        public TabPage()
            : base(HtmlTextWriterTag.Div)
        {
            Menu = new ScrollingMenu();
            Controls.Add(Menu);
        }

        public string Text { get; set; }

        public ScrollingMenu Menu { get; private set; }
    }

    public class ScrollingMenu : WebControl
    {
        public ScrollingMenu()
            : base(HtmlTextWriterTag.Div)
        {
            CssClass = "menubar";
        }

        public MenuImageButton NewImageButton()
        {
            var button = new MenuImageButton();
            Controls.Add(button);
            return button;
        }
    }

    public class MenuImageButton : ImageButton
    {
    }
}
