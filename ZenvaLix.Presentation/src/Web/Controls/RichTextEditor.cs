using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls
{
    /// <summary>
    /// Registers the javascript for TinyMce
    /// </summary>
    [global::ClientDependency.Core.ClientDependency(global::ClientDependency.Core.ClientDependencyType.Javascript, "scripts/tiny_mce/jquery.tinymce.js", "ZenvaLix", Priority = 20)]
    public class RichTextEditor : TextBox
    {
        
    }
}
