/*
 * Shows the sanitized display name of a product definition field, resolved with the current
 * localization context. The text is set during data binding, not on load, so
 * ProductDefinitionField must be assigned before DataBind is called.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Security;

namespace ZenvaLix.Web.UI.Controls
{
    public class ProductDefinitionFieldDisplayName : System.Web.UI.UserControl
    {
        protected Literal DisplayNameLiteral;

        public ProductDefinitionField ProductDefinitionField { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); } }

        protected override void OnDataBinding(EventArgs e)
        {
            // The base call raises the DataBinding event before the literal is filled.
            base.OnDataBinding(e);

            var localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();

            DisplayNameLiteral.Text = TextSanitizer.SanitizeOutput(ProductDefinitionField.GetDisplayName(localizationContext));
        }
    }
}
