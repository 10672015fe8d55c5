/*
 * Registers and removes plain facets in per-language facet setup documents held by the repository.
 * Each language from the language service maps to one setup whose id comes from GetFacetSetupName.
 * Index adds facets whose culture matches that language and saves every touched setup in one
 * SaveMany call. Deindex strips facets by name from each language's setup and passes the changed
 * setups to UpdateModifiedFacetSetups, which saves or deletes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search.Facets;
using Facet = ZenvaLix.Search.Facets.Facet;
using FacetMode = Raven.Abstractions.Data.FacetMode;

namespace ZenvaLix.Search.Indexers
{
  public class RavenFacetIndexer : IIndexer<Facet>, IIndexer<IEnumerable<Facet>>, IDeindexer<Facet>, IDeindexer<IEnumerable<Facet>>
  {
    private readonly IRepository _repository;
    private readonly ILanguageService _languageService;

    public RavenFacetIndexer(IRepository documentRepository, ILanguageService languageService)
    {
      _repository = documentRepository;
      _languageService = languageService;
    }

    public void Index(Facet subjects)
    {
      Index(new List<Facet> { subjects });
    }

    public void Index(IEnumerable<Facet> subjects)
    {
      var facetSetupsToBeSaved = new List<FacetSetup>();
      FacetSetup facetSetup;

      foreach (var language in _languageService.GetAllLanguages())
      {
        var facetSetupName = GetFacetSetupName(language);
        // The pending list is checked first so a setup already touched in this call is reused
        // rather than loaded twice. Otherwise the setup comes from the repository, or an empty one
        // is started that gets its id only once a matching facet is found.
        FacetSetup existingFacetSetup = facetSetupsToBeSaved.FirstOrDefault(x => x.Id == facetSetupName) ?? _repository.Get<FacetSetup>(facetSetupName) ?? new FacetSetup();
        facetSetup = existingFacetSetup;

        foreach (var subject in subjects)
        {
            // Only facets whose culture code equals this language's go into its setup; a setup
            // with no matching subject is neither changed nor saved.
            if (subject.CultureCode == language.CultureCode)
            {
                var facet = new Raven.Abstractions.Data.Facet
                {
                    Mode = FacetMode.Default,
                    Name = subject.Name,
                    DisplayName = subject.DisplayName
                };


                facetSetup.Id = facetSetupName;
                // Names are unique within a setup, so a facet whose name is already present is
                // left as it was and its display name is not refreshed.
                if (facetSetup.Facets.All(x => x.Name != facet.Name))
                {
                    facetSetup.Facets.Add(facet);
                }
                // Keeps each setup once in the save list even when several subjects land in it.
                if (!facetSetupsToBeSaved.Contains(facetSetup))
                {
                    facetSetupsToBeSaved.Add(facetSetup);
                }
            }
        }
      }

      _repository.SaveMany(facetSetupsToBeSaved);
    }

    public void Deindex(Facet subjects)
    {
      Deindex(new List<Facet> { subjects });
    }

    private string GetFacetSetupName(Language language)
    {
      // For culture code en-US this gives facets/ProductFacets/en-US.
      return "facets/ProductFacets" + "/" + language.CultureCode;
    }

    public void Deindex(IEnumerable<Facet> subjects)
    {
      Guard.Against.NullArgument(subjects);
      var affectedFacetsSetups = new List<FacetSetup>();
      foreach (var language in _languageService.GetAllLanguages())
      {
        var facetSetupName = GetFacetSetupName(language);
        foreach (var subject in subjects)
        {
          // The setup is fetched again for every subject. Removal goes by name alone in every
          // language's setup, whatever culture the subject carries.
          FacetSetup facetSetup = _repository.Get<FacetSetup>(facetSetupName);
          if (facetSetup != null)
          {
            RemoveDeindexedFacet(facetSetup, subject, affectedFacetsSetups);
          }
        }
      }
      UpdateModifiedFacetSetups(affectedFacetsSetups);
    }

    private void RemoveDeindexedFacet(FacetSetup facetSetup, Facet subject, List<FacetSetup> modifiedFacetSetups)
    {
      if (facetSetup.Facets.Any(x => x.Name == subject.Name))
      {
        facetSetup.Facets.Remove(facetSetup.Facets.First(x => x.Name == subject.Name));
        modifiedFacetSetups.Add(facetSetup);
      }
    }

    private void UpdateModifiedFacetSetups(IEnumerable<FacetSetup> modifiedFacetSetups)
    {
      foreach (FacetSetup modifiedFacetSetup in modifiedFacetSetups)
      {
        // A setup left with no facets is deleted instead of saved; it is looked up again by id and
        // that loaded instance is passed to Delete.
        if (modifiedFacetSetup.Facets.Any())
        {
          _repository.Save(modifiedFacetSetup);
        }
        else
        {
          FacetSetup foundSetup = _repository.Get<FacetSetup>(modifiedFacetSetup.Id);
          _repository.Delete(foundSetup);
        }
      }
    }
  }
}
