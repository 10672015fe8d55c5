/*
 * Declares DisplayItem, a marketing class in this namespace with no members.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing
{
	public class DisplayItem
	{

	}
}
