/*
 * Declares Award, a marketing class with no members or behaviour.
 */
using FluentNHibernate.Mapping;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Maps;

namespace ZenvaLix.Marketing
{
	public class Award
	{

	}
}
