/*
 * Returns the guid and name of definitions not marked deleted for a requested type, using
 * cacheable queries. The exact type string "Products" is served from the product definition
 * entity. Any other value is matched against the name of a general definition's type.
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
            // The comparison is exact and case-sensitive, so "products" takes the unified branch
            // and matches only a definition type with that exact name.
            return args.Type == "Products"
                ? GetProductOnlyDefinitions(args)
                : GetUnifiedDefinitions(args);
        }

        protected virtual DefinitionsForTypeQueryResult GetProductOnlyDefinitions(DefinitionsForTypeQueryArgs args)
        {
            // SetCacheable lets NHibernate's query cache answer repeated calls without running the
            // query again.
            var definitions = SessionProvider.GetSession().Query<ProductDefinition>().WithOptions(x => x.SetCacheable(true))
                .Where(x => !x.Deleted)
                .Select(x => new DefinitionsForTypeQueryResult.Item() { Guid = x.Guid, Name = x.Name })
                .ToList();

            return new DefinitionsForTypeQueryResult() { Items = definitions };
        }

        protected virtual DefinitionsForTypeQueryResult GetUnifiedDefinitions(DefinitionsForTypeQueryArgs args)
        {
            var definitions = SessionProvider.GetSession().Query<Definition>().WithOptions(x => x.SetCacheable(true))
                    .Where(x => !x.Deleted)
                    .Where(x => x.DefinitionType.Name == args.Type)
                    .Select(x => new DefinitionsForTypeQueryResult.Item()
                    {
                        Guid = x.Guid,
                        Name = x.Name
                    })
                    .ToList();

            return new DefinitionsForTypeQueryResult() { Items = definitions };
        }
    }
}
