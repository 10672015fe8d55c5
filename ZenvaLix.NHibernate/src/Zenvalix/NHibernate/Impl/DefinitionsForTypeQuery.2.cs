/*
 * Returns the name and Guid of each non-deleted definition whose type name equals the requested
 * type, marked cacheable so NHibernate's query cache can serve repeated calls.
 */
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Impl
{
	public class DefinitionsForTypeQuery : NHibernateQueryBase<DefinitionsForTypeQueryArgs, DefinitionsForTypeQueryResult>
	{
		public override DefinitionsForTypeQueryResult Execute(DefinitionsForTypeQueryArgs args)
		{
			var items = SessionProvider.GetSession().Query<Definition>().Cacheable().Where(x => !x.Deleted && x.DefinitionType.Name == args.Type).Select(x =>
				new DefinitionsForTypeQueryResult.Item {Guid = x.Guid, Name = x.Name}).ToList();

			return new DefinitionsForTypeQueryResult {Items = items};
		}
	}
}
