/*
 * Turns a list of definition ids into lightweight Definition objects that carry only Name and
 * DefinitionId. A null or empty list returns an empty list with no query.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class DefinitionTreeViewByCategoryIdsQuery : ICannedQuery<Definition>
    {
        private readonly IList<int> _dafinitionIds;

        public DefinitionTreeViewByCategoryIdsQuery(IList<int> dafinitionIds)
        {
            _dafinitionIds = dafinitionIds;
        }

        public IEnumerable<Definition> Execute(ISession session)
        {
            if (_dafinitionIds == null || _dafinitionIds.Count == 0)
            {
                return new List<Definition>();
            }

            // Ids are matched against DefinitionId. AliasToBean creates new Definition instances
            // that the session does not track, so other properties stay at their defaults.
            return session.CreateQuery(
				@"
				SELECT
					definition.Name AS Name,
					definition.DefinitionId AS DefinitionId
				FROM Definition definition
				WHERE definition.DefinitionId in (:ids)
			").SetParameterList("ids", _dafinitionIds)
			.SetResultTransformer(new AliasToBeanResultTransformer(typeof(Definition)))
			.SetCacheRegion(Constants.Cache.Regions.TransactionFoundation)
			.Future<Definition>()
			.ToList();
        }
    }
}
