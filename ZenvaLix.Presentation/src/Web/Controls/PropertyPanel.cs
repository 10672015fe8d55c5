/*
 * Renders a panel as a propertyItem div whose inline style is built from the panel's Style
 * entries, with an optional header div and content wrapper placed around the child controls.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls
{
    public class PropertyPanel:Panel
    {
        public string Text
        {
            get;
            set;
        }

        public bool WithoutHeader
        {
            get; 
            set;
        }

        public bool WithoutContent
        {
            get;
            set;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            CreateChildControls();

            StringBuilder builder = new StringBuilder();
            // Each Style entry becomes a "key:value;" pair, so a width of 200px gives
            // "width:200px;", and an empty Style leaves the style attribute empty.
            foreach (string item in Style.Keys)
            {
               builder.Append(
                   String.Format("{0}:{1};", item, Style[item])
                   );
            }
            writer.WriteLine(String.Format("<div class=\"propertyItem\" style=\"{0}\">", builder));
            if (!string.IsNullOrEmpty(Text))
            {
                if(!WithoutHeader)
                    writer.WriteLine(String.Format("<div class=\"propertyItemHeader\">{0}</div>", Text));

                if(!WithoutContent)
                    writer.WriteLine(String.Format("<div class=\"propertyItemContent\">"));
            }
            RenderChildren(writer);

            // Closes the content div under the same condition that opened it, so empty Text or
            // WithoutContent leaves only the outer closing tag.
            if (!string.IsNullOrEmpty(Text) && !WithoutContent)
                writer.WriteLine("</div>");
            writer.WriteLine("</div>");
        }
    }
}
