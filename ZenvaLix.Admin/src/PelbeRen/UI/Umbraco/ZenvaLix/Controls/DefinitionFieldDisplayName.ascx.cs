/*
 * Writes a field's localized display name into a literal. The lookup depends on the runtime type
 * of the bound object: a ProductDefinitionField resolves its own display name from the
 * localization context, and a DefinitionField takes the description for the current culture's
 * name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Controls
{
    public class DefinitionFieldDisplayName : System.Web.UI.UserControl
    {
        protected Literal DisplayNameLiteral;

        public object ProductDefinitionField { get; set; }
		
		protected void Page_Load(object sender, EventArgs e)
		{
			ILocalizationContext localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();

		    // Any other type, or null, leaves the literal's text as it is.
		    if (ProductDefinitionField is ProductDefinitionField)
		        DisplayNameLiteral.Text = ((ProductDefinitionField) ProductDefinitionField).GetDisplayName(localizationContext);
			else if (ProductDefinitionField is DefinitionField)
		        DisplayNameLiteral.Text = ((DefinitionField)ProductDefinitionField).GetDescription(localizationContext.CurrentCulture.ToString()).DisplayName;
		}

    }
}
