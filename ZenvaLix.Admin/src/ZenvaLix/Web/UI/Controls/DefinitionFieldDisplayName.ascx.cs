/*
 * Shows the sanitized, localized display name of a definition field that arrives as an untyped
 * object. A ProductDefinitionField is resolved with the whole localization context, while a
 * DefinitionField is resolved with the current culture's string form. For any other value, the
 * literal is left unchanged.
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
    public class DefinitionFieldDisplayName : System.Web.UI.UserControl
    {
        protected Literal DisplayNameLiteral;

        public object ProductDefinitionField { get; set; }
        protected ITextSanitizer TextSanitizer { get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); } }

        protected void Page_Load(object sender, EventArgs e)
        {
            var localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();

            // The ProductDefinitionField type is tested first, so an object of that type always
            // takes the context-based path.
            if (ProductDefinitionField is ProductDefinitionField)
            {
                DisplayNameLiteral.Text = TextSanitizer.SanitizeOutput(((ProductDefinitionField)ProductDefinitionField).GetDisplayName(localizationContext));
            }
            else if (ProductDefinitionField is DefinitionField)
            {
                DisplayNameLiteral.Text = TextSanitizer.SanitizeOutput(((DefinitionField)ProductDefinitionField).GetDisplayName(localizationContext.CurrentCulture.ToString()));
            }
        }
    }
}
