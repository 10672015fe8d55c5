/*
 * Holds a culture code and one of three edit modes for the control's markup; the code-behind
 * itself contains no logic.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Controls
{
    public class ProductDefinitionFieldEditor : System.Web.UI.UserControl
    {
        public enum EditMode
        {
            BaseProperties,
            Media,
            Multilingual
        }

        public string CultureCode { get; set; }
        public EditMode Mode { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
