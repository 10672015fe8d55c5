using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing.Target;

namespace ZenvaLix.Marketing
{
	/// <summary>
	/// Empty class with no members.
	/// </summary>
	public class DisplayItem
	{

	}
}
