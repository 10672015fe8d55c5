using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

namespace ZenvaLix.Presentation.UI.Resources
{
	/// <summary>
	/// The controls that put the back office's scripts and style sheets on a page: one per include
	/// list, in the order the lists are given.
	/// </summary>
	public class ResourcesControls : IResourcesControls
	{
		private readonly IList<IResourcesIncludeList> _includeLists;

		public ResourcesControls(IList<IResourcesIncludeList> includeLists)
		{
			_includeLists = includeLists;
		}

		public IEnumerable<Control> GetControls()
		{
			return _includeLists.Select(x => x.GetControl()).ToList();
		}
	}
}
