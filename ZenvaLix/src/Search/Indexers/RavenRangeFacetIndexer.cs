/*
 * Maintains range facets in the same per-language facet setup documents used for plain facets,
 * storing each under its name plus the suffix _Range. Index builds a range-mode facet for every
 * subject and puts it into every language's setup, either adding it or overwriting the ranges of
 * an existing facet with that name. It then saves the setups with one SaveMany call. Deindex
 * removes the suffixed facet from each language's setup, then saves that setup or deletes it when
 * no facets remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search.Facets;
using Facet = Raven.Abstractions.Data.Facet;
using FacetMode = Raven.Abstractions.Data.FacetMode;

namespace ZenvaLix.Search.Indexers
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

        public void Index(RangeFacet subjects)
        {
            Index(new List<RangeFacet> { subjects });
        }

        public void Index(IEnumerable<RangeFacet> subjects)
        {
            var facetSetupsToBeSaved = new List<FacetSetup>();
            FacetSetup facetSetup;

            foreach (var language in _languageService.GetAllLanguages())
            {
                var facetSetupName = GetFacetSetupName(language);
                // Unlike plain facets, subjects are not filtered by culture: each range facet goes
                // into every language's setup.
                foreach (var subject in subjects)
                {
                    var facet = new Facet
                                {
                                    Mode = FacetMode.Ranges,
                                    Name = subject.Name + "_Range",
                                    DisplayName = subject.DisplayName,
                                    Ranges = new List<string>()
                                };

                    foreach (var range in subject.Ranges)
                    {
                        // Each range becomes a bracketed, Dx-prefixed string with the lower bound
                        // rounded down and the upper bound rounded up, so a range from 9.5 to 20.2
                        // gives [Dx9 TO Dx21].
                        facet.Ranges.Add("[Dx" + Math.Floor((decimal)range.From).ToInvariantString() + " TO Dx" + Math.Ceiling((decimal)range.To).ToInvariantString() + "]");
                    }

                    // A setup already touched in this call is reused before one is loaded or
                    // created, so facets for one language accumulate in a single instance.
                    FacetSetup existingFacetSetup = facetSetupsToBeSaved.FirstOrDefault(x => x.Id == facetSetupName) ?? _ravenDbRepository.Get<FacetSetup>(facetSetupName) ?? new FacetSetup();
                    facetSetup = existingFacetSetup;
                    facetSetup.Id = facetSetupName;

                    if (facetSetup.Facets.All(x => x.Name != facet.Name))
                    {
                        facetSetup.Facets.Add(facet);
                    }
                    else
                    {
                        // When the name already exists only its ranges are replaced; the stored
                        // facet keeps its mode and display name.
                        facetSetup.Facets.First(x => x.Name == facet.Name).Ranges = facet.Ranges;
                    }

                    // This add runs once per subject, so with several subjects the same setup
                    // instance appears several times in the list passed to SaveMany.
                    facetSetupsToBeSaved.Add(facetSetup);
                }
            }

            _ravenDbRepository.SaveMany(facetSetupsToBeSaved);
        }

        private string GetFacetSetupName(Language language)
        {
            // Builds the same ids as RavenFacetIndexer, so both indexers write into one shared
            // setup per culture.
            return "facets/ProductFacets" + "/" + language.CultureCode;
        }

        public void Deindex(RangeFacet subjects)
        {
            Deindex(new List<RangeFacet> { subjects });
        }

        public void Deindex(IEnumerable<RangeFacet> subjects)
        {
            var affectedFacetsSetups = new List<FacetSetup>();
            foreach (var language in _languageService.GetAllLanguages())
            {
                var facetSetupName = GetFacetSetupName(language);
                foreach (var subject in subjects)
                {
                    FacetSetup facetSetup = _ravenDbRepository.Get<FacetSetup>(facetSetupName);
                    if (facetSetup != null)
                    {
                        // Matches on the suffixed name that Index stored, so callers pass the
                        // plain facet name.
                        if (facetSetup.Facets.Any(x => x.Name == subject.Name + "_Range"))
                        {
                            facetSetup.Facets.Remove(facetSetup.Facets.First(x => x.Name == subject.Name + "_Range"));
                            affectedFacetsSetups.Add(facetSetup);
                        }
                    }
                }
            }

            foreach (FacetSetup facetSetup in affectedFacetsSetups)
            {
                // An emptied setup is deleted using the instance already in hand rather than being
                // reloaded by id.
                if (facetSetup.Facets.Any())
                {
                    _ravenDbRepository.Save(facetSetup);
                }
                else
                {
                     _ravenDbRepository.Delete(facetSetup);
                }
            }
        }
    }
}
