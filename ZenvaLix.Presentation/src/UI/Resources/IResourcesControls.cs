/*
 * Supplies a sequence of web controls from one call.
 */
using System.Collections.Generic;
using System.Web.UI;

namespace ZenvaLix.Presentation.UI.Resources
{
	public interface IResourcesControls
	{
		IEnumerable<Control> GetControls();
	}
}
