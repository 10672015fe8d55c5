/*
 * Writes range facets into the same per-language RavenDB facet setup documents, one per culture
 * code, that the plain facet indexer uses. Every range facet is added to every language's setup,
 * with no culture filtering, under its name plus "_Range" so it can sit beside a plain facet of
 * the same name. Each range is widened to whole numbers and stored as a range string; indexing
 * saves all touched setups in one batch, while deindexing removes the "_Range" facet and saves or
 * deletes each changed setup.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Raven.Abstractions.Data;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using Facet = Raven.Abstractions.Data.Facet;

namespace ZenvaLix.RavenDB30.Search.Indexers
{
    public class RavenRangeFacetIndexer : IIndexer<RangeFacet>, IIndexer<IEnumerable<RangeFacet>>, IDeindexer<RangeFacet>, IDeindexer<IEnumerable<RangeFacet>>
    {
        private readonly IRepository _ravenDbRepository;
        private readonly ILanguageService _languageService;

        public RavenRangeFacetIndexer(IRepository ravenDbRepository, ILanguageService languageService)
        {
            _ravenDbRepository = ravenDbRepository;
            _languageService = languageService;
        }

        #region IIndexer<RangeFacet> Members

        public void Index(RangeFacet subjects)
        {
            Index(new List<RangeFacet>
            {
                subjects
            });
        }

        public void Index(IEnumerable<RangeFacet> subjects)
        {
            var modifiedFacetSetups = new List<FacetSetup>();

            foreach (var language in _languageService.GetAllLanguages())
            {
                var facetSetupName = GetFacetSetupName(language);
                foreach (var subject in subjects)
                {
                    var facet = new Facet();

                    facet.Mode = FacetMode.Ranges;
                    // The "_Range" suffix keeps this entry apart from a plain facet with the same
                    // Name; Deindex relies on the same suffix to find it.
                    facet.Name = subject.Name + "_Range";
                    facet.DisplayName = subject.DisplayName;

                    facet.Ranges = new List<string>();

                    foreach (Range subjectRange in subject.Ranges)
                    {
                        // From is floored and To is ceiled so the range never shrinks: From 10.4
                        // and To 19.2 become "[Dx10 TO Dx20]", written with invariant formatting
                        // so the decimal separator does not depend on the current culture.
                        var from = Math.Floor(subjectRange.From);
                        var to = Math.Ceiling(subjectRange.To);

                        facet.Ranges.Add(string.Format("[Dx{0} TO Dx{1}]", from.ToInvariantString(), to.ToInvariantString()));
                    }

                    // A setup changed earlier in this call is reused so later subjects build on it
                    // instead of on a fresh copy from the repository.
                    var facetSetup = modifiedFacetSetups.FirstOrDefault(x => x.Id == facetSetupName)
                                     ??
                                     _ravenDbRepository.Get<FacetSetup>(facetSetupName);

                    if(facetSetup == null)
                    {
                        facetSetup = new FacetSetup();
                    }
                    
                    var currentFacetSetup = facetSetup;
                    currentFacetSetup.Id = facetSetupName;

                    if (currentFacetSetup.Facets.All(x => x.Name != facet.Name))
                    {
                        currentFacetSetup.Facets.Add(facet);
                    }
                    else
                    {
                        // For an existing facet of that name only the Ranges are replaced; its
                        // DisplayName is left as stored.
                        currentFacetSetup.Facets.First(x => x.Name == facet.Name).Ranges = facet.Ranges;
                    }

                    // The setup is added on every pass without a Contains check, so the list can
                    // hold the same instance more than once before SaveMany.
                    modifiedFacetSetups.Add(currentFacetSetup);
                }
            }

            _ravenDbRepository.SaveMany(modifiedFacetSetups);
        }

        private string GetFacetSetupName(Language language)
        {
            return "facets/ProductFacets/" + language.CultureCode;
        }

        #endregion

        #region IDeindexer<RangeFacet> Members

        public void Deindex(RangeFacet subjects)
        {
            Deindex(new List<RangeFacet>
            {
                subjects
            });
        }

        public void Deindex(IEnumerable<RangeFacet> subjects)
        {
            var modifiedFacetSetups = new List<FacetSetup>();

            foreach (var language in _languageService.GetAllLanguages())
            {
                var facetSetupName = GetFacetSetupName(language);
                
                foreach (var subject in subjects)
                {
                    var facetSetup = _ravenDbRepository.Get<FacetSetup>(facetSetupName);

                    // The facet name is rebuilt with the "_Range" suffix so only the range entry
                    // is matched, never the plain facet of the same base name.
                    if (facetSetup != null && facetSetup.Facets.Any(x => x.Name == subject.Name + "_Range"))
                    {
                        facetSetup.Facets.Remove(
                                      facetSetup.Facets.First(x => x.Name == subject.Name + "_Range"));

                        modifiedFacetSetups.Add(facetSetup);
                    }
                }
            }

            foreach (var modifiedFacetSetup in modifiedFacetSetups)
            {
                if (modifiedFacetSetup.Facets.Any())
                {
                    _ravenDbRepository.Save(modifiedFacetSetup);
                }
                else
                {
                    // Unlike the plain facet indexer, the emptied setup loaded in this call is
                    // passed to Delete directly rather than being fetched again by Id.
                    _ravenDbRepository.Delete(modifiedFacetSetup);
                }
            }
        }

        #endregion
    }
}
