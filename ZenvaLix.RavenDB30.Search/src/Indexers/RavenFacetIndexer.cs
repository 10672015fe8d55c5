/*
 * Keeps one RavenDB facet setup document per language, named "facets/ProductFacets/" plus the
 * culture code, in step with the plain facets given to it. Indexing walks every language, loads
 * that language's setup (or starts a new one), adds each facet whose culture matches, and saves
 * all touched setups in one batch. Deindexing removes facets by name from every language's setup,
 * then saves each changed setup or deletes it once it holds no facets. The single-facet overloads
 * wrap their argument in a one-item list and defer to the collection overloads.
 */
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Extensions;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using Facet = Raven.Abstractions.Data.Facet;

namespace ZenvaLix.RavenDB30.Search.Indexers
{
    public class RavenFacetIndexer : IIndexer<ZenvaLix.Search.Facets.Facet>, IIndexer<IEnumerable<ZenvaLix.Search.Facets.Facet>>, IDeindexer<ZenvaLix.Search.Facets.Facet>, IDeindexer<IEnumerable<ZenvaLix.Search.Facets.Facet>>
    {
        private readonly IRepository _repository;
        private readonly ILanguageService _languageService;

        public RavenFacetIndexer(IRepository documentRepository, ILanguageService languageService)
        {
            _repository = documentRepository;
            _languageService = languageService;
        }

        #region IIndexer<Facet> Members

        public void Index(ZenvaLix.Search.Facets.Facet subjects)
        {
            Index(new List<ZenvaLix.Search.Facets.Facet>
            {
                subjects
            });
        }

        /// <summary>
        /// Setups already changed in this call are looked up in modifiedFacetSetups before the
        /// repository, so a second pass over the same name edits the same instance instead of a
        /// fresh copy that would overwrite it in SaveMany.
        /// </summary>
        public void Index(IEnumerable<ZenvaLix.Search.Facets.Facet> subjects)
        {
            var modifiedFacetSetups = new List<FacetSetup>();

            foreach (var language in _languageService.GetAllLanguages())
            {
                var facetSetupName = GetFacetSetupName(language);
                var facetSetup = modifiedFacetSetups.FirstOrDefault(x => x.Id == facetSetupName)
                                 ??
                                 _repository.Get<FacetSetup>(facetSetupName);

                // A missing document gets a new setup; it is only saved if at least one subject
                // matches this language, since only then is it added to modifiedFacetSetups.
                if(facetSetup == null)
                {
                    facetSetup = new FacetSetup();
                }

                var currentFacetSetup = facetSetup;

                foreach (var subject in subjects)
                {
                    var facet = new Facet();

                    // Subjects from other cultures are skipped, so a facet with CultureCode
                    // "de-DE" lands only in "facets/ProductFacets/de-DE".
                    if (subject.CultureCode != language.CultureCode)
                    {
                        continue;
                    }

                    facet.Mode = FacetMode.Default;
                    facet.Name = subject.Name;
                    facet.DisplayName = subject.DisplayName;
                    
                    currentFacetSetup.Id = facetSetupName;

                    // An existing facet with the same name is left as stored, so a changed
                    // DisplayName for it is not written.
                    if (currentFacetSetup.Facets.All(x => x.Name != facet.Name))
                    {
                        currentFacetSetup.Facets.Add(facet);
                    }

                    // The Contains check keeps each setup once in the list handed to SaveMany.
                    if (!modifiedFacetSetups.Contains(currentFacetSetup))
                    {
                        modifiedFacetSetups.Add(currentFacetSetup);
                    }
                }
            }

            _repository.SaveMany(modifiedFacetSetups);
        }

        private string GetFacetSetupName(Language language)
        {
            // For a culture code "en-GB" this gives "facets/ProductFacets/en-GB"; the range
            // indexer builds the same id, so both indexers edit the same documents.
            return string.Format("facets/ProductFacets/{0}", language.CultureCode);
        }

        #endregion

        #region IDeindexer<Facet> Members

        public void Deindex(ZenvaLix.Search.Facets.Facet subjects)
        {
            Deindex(new List<ZenvaLix.Search.Facets.Facet>
            {
                subjects
            });
        }

        /// <summary>
        /// Removal matches on Name only, with no culture check, so a facet name is taken out of
        /// every language's setup that has it.
        /// </summary>
        public void Deindex(IEnumerable<ZenvaLix.Search.Facets.Facet> subjects)
        {
            Guard.Against.NullArgument(subjects);

            var modifiedFacetSetups = new List<FacetSetup>();

            foreach (var language in _languageService.GetAllLanguages())
            {
                var facetSetupName = GetFacetSetupName(language);

                foreach (var subject in subjects)
                {
                    // The setup is read again from the repository for every subject rather than
                    // once per language.
                    var facetSetup = _repository.Get<FacetSetup>(facetSetupName);

                    if(facetSetup != null)
                    {
                        RemoveDeindexedFacet(facetSetup, subject, modifiedFacetSetups);
                    }
                }
            }

            UpdateModifiedFacetSetups(modifiedFacetSetups);
        }

        /// <summary>
        /// Only the first facet with the matching name is removed; a setup without that name is
        /// left alone and not marked as modified.
        /// </summary>
        private void RemoveDeindexedFacet(FacetSetup facetSetup, ZenvaLix.Search.Facets.Facet subject, List<FacetSetup> modifiedFacetSetups)
        {
            if (facetSetup.Facets.Any(x => x.Name == subject.Name))
            {
                facetSetup.Facets.Remove(facetSetup.Facets.First(x => x.Name == subject.Name));
                modifiedFacetSetups.Add(facetSetup);
            }
        }

        /// <summary>
        /// A setup that still has facets is saved; an emptied one is deleted by loading the stored
        /// document by its Id and passing that to Delete.
        /// </summary>
        private void UpdateModifiedFacetSetups(IEnumerable<FacetSetup> modifiedFacetSetups)
        {
            foreach (var modifiedFacetSetup in modifiedFacetSetups)
            {
                if (modifiedFacetSetup.Facets.Any())
                {
                    _repository.Save(modifiedFacetSetup);
                }
                else
                {
                    var facetSetup = _repository.Get<FacetSetup>(modifiedFacetSetup.Id);
                    _repository.Delete(facetSetup);
                }
            }
        }

        #endregion
    }
}
