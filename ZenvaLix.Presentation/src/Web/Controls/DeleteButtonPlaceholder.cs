/*
 * Marker image button that TabViewBuilder wires as delete or removes.
 */
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Presentation.Web.Controls
{
	public class DeleteButtonPlaceholder : System.Web.UI.WebControls.ImageButton
	{}
}
