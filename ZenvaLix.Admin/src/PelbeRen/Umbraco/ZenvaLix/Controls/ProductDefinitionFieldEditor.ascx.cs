/*
 * User control exposing a culture code and an edit mode (BaseProperties, Media or Multilingual) as
 * settable properties; its code does no work of its own on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Umbraco.Controls;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.Umbraco.ZenvaLix.Controls
{
    public class ProductDefinitionFieldEditor : System.Web.UI.UserControl
    {
        public string CultureCode { get; set; }
        public enum EditMode
        {
            BaseProperties,
            Media,
            Multilingual
        }

        public EditMode Mode { get; set; }
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
