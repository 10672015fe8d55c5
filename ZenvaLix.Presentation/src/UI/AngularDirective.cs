using System.Collections.Generic;
using System.Web.UI.HtmlControls;

namespace ZenvaLix.Presentation.UI
{
    /// <summary>
    /// An element of the back office's client app, e.g. &lt;zenvalix-content-picker key="value"&gt;, whose script
    /// reads the attributes it is given.
    /// </summary>
    public class AngularDirective : HtmlGenericControl
    {
        public AngularDirective(string name, IDictionary<string, string> attributes) : base(name)
        {
            foreach (var attribute in attributes)
                Attributes[attribute.Key] = attribute.Value;
        }
    }
}
