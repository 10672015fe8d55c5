/*
 * Keeps search facets in step with product definition fields, using one facet per field per
 * language, named after the field's display name in that language. Index logs each candidate and
 * puts it in one of three groups: create it when the field is flagged as a facet, remove it when
 * FacetShouldBeRemoved says so, or leave it alone. The facets to create go to the facet indexer in
 * one call, and the removals then go to the facet deindexer in one call. Deindex removes the facet
 * for every language without any check. FacetShouldBeRemoved opens its own session for each check
 * and is virtual, so the rule can be overridden.
 */
namespace ZenvaLix.Search.Indexers.ProductDefinitionFieldIndexers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ZenvaLix.EntitiesV2;
    using ZenvaLix.EntitiesV2.Queries.Catalog;
    using ZenvaLix.Infrastructure.Components;
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.Infrastructure.Logging;
    using ZenvaLix.Search.Facets;

    public class DefaultProductFacetIndexer : IIndexer<ProductDefinitionField>, IDeindexer<ProductDefinitionField>, IIndexer<IEnumerable<ProductDefinitionField>>, IDeindexer<IEnumerable<ProductDefinitionField>>
    {
        private readonly IIndexer<IEnumerable<Facet>> _facetIndexer;
        private readonly IDeindexer<IEnumerable<Facet>> _facetDeIndexer;
        private readonly ILanguageService _languageService;
        private readonly ISessionProvider _sessionProvider;
        private readonly ILoggingService _loggingService;

        public DefaultProductFacetIndexer(IIndexer<IEnumerable<Facet>> facetIndexer, IDeindexer<IEnumerable<Facet>> facetDeIndexer, ILanguageService languageService, ISessionProvider sessionProvider, ILoggingService loggingService)
        {
            _facetIndexer = facetIndexer;
            _facetDeIndexer = facetDeIndexer;
            _languageService = languageService;
            _sessionProvider = sessionProvider;
            _loggingService = loggingService;
        }

        public void Index(ProductDefinitionField subjects)
        {
            Index(new List<ProductDefinitionField> { subjects });
        }

        public void Index(IEnumerable<ProductDefinitionField> subjects)
        {
            var facets = new List<Facet>();
            var facetsToRemove = new List<Facet>();
            foreach (var productDefinitionField in subjects)
            {
                foreach (var language in _languageService.GetAllLanguages())
                {
                    // Both Name and DisplayName take the localized display name, so a field with
                    // different names per language yields differently named facets, one per
                    // culture.
                    var displayName = productDefinitionField.GetDisplayName(language.CultureCode);
                    var facet = new Facet
                    {
                        DisplayName = displayName,
                        Name = displayName,
                        CultureCode = language.CultureCode
                    };
                    // Only fields that are not facets reach the removal check, so a database query
                    // runs for each such field and language.
                    if (productDefinitionField.Facet)
                    {
                        _loggingService.Log<DefaultProductFacetIndexer>(string.Format("Creating facet '{0}' for culture '{1}'", facet.DisplayName, facet.CultureCode));
                        facets.Add(facet);
                    }
                    else if (FacetShouldBeRemoved(facet))
                    {
                        _loggingService.Log<DefaultProductFacetIndexer>(string.Format("Removing facet '{0}' for culture '{1}'", facet.DisplayName, facet.CultureCode));
                        facetsToRemove.Add(facet);
                    }
                    else
                    {
                        _loggingService.Log<DefaultProductFacetIndexer>(string.Format("Leaving facet '{0}' for culture '{1}'", facet.DisplayName, facet.CultureCode));
                    }
                }
            }

            // Both calls run even when their lists are empty, creation first and removal second.
            _facetIndexer.Index(facets);
            _facetDeIndexer.Deindex(facetsToRemove);
        }

        public void Deindex(ProductDefinitionField subjects)
        {
            Deindex(new List<ProductDefinitionField> { subjects });
        }

        public void Deindex(IEnumerable<ProductDefinitionField> subjects)
        {
            var facets = new List<Facet>();
            foreach (var productDefinitionField in subjects)
            {
                foreach (var language in _languageService.GetAllLanguages())
                {
                    var displayName = productDefinitionField.GetDisplayName(language.CultureCode);
                    var facet = new Facet
                    {
                        DisplayName = displayName,
                        Name = displayName,
                        CultureCode = language.CultureCode
                    };
                    // Deindex builds the same facets as Index but queues every one for removal,
                    // whatever the field's Facet flag.
                    facets.Add(facet);
                }
            }

            _facetDeIndexer.Deindex(facets);
        }

        public virtual bool FacetShouldBeRemoved(Facet facet)
        {
            // The session is disposed when the check returns.
            using (var session = _sessionProvider.GetSession())
            {
                var query = new ExistsFacetWithThisNameAndCultureCode(facet.CultureCode, facet.Name);
                // First() needs the query to yield at least one row, and FacetExists is read as
                // text.
                var result = query.Execute(session).First().FacetExists;
                // Only the exact string "False" returns true; any other text, including "false" in
                // lower case, returns false.
                return result == "False";
            }
        }
    }
}
