/*
 * Shows a product definition field's display name, localized through the resolved localization
 * context, in a literal. It does this on every load, postbacks included.
 */
namespace PelbeRen.UI.Umbraco.ZenvaLix.Controls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using global::ZenvaLix.Infrastructure.Globalization;
    using global::ZenvaLix.Infrastructure;

    public class ProductDefinitionFieldDisplayName : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Literal DisplayNameLiteral;

        public global::ZenvaLix.EntitiesV2.ProductDefinitionField ProductDefinitionField { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            var localizationContext = global::ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ILocalizationContext>();

            // ProductDefinitionField must be assigned before Page_Load runs, or this line throws a
            // NullReferenceException.
            DisplayNameLiteral.Text = ProductDefinitionField.GetDisplayName(localizationContext);
        }
    }
}
