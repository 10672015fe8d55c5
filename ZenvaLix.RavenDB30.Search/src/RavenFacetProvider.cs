/*
 * Builds and reads RavenDB facet results for faceted product search. CombineQueryAndFacets replays
 * a faceted queryable's expression as a Raven query and customizes it so each selected facet adds
 * an AND-ed group of OR-ed value filters. GetFacets runs the current culture's facet setup, drops
 * the price-range facets of other price groups, and then gives each remaining facet the hit counts
 * of a rerun filtered only by the other selected facets. Finally it sets localized names for the
 * price and rating facets and rewrites encoded range values into "low - high" text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;
using Raven.Abstractions.Indexing;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Licensing;
using ZenvaLix.Runtime;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using Facet = ZenvaLix.Search.Facets.Facet;
using FacetValue = ZenvaLix.Search.Facets.FacetValue;

namespace ZenvaLix.RavenDB30.Search
{
    public class RavenFacetProvider : IFacetProvider
    {
        private readonly ILocalizationContext _localizationContext;
        private readonly ICatalogContext _catalogContext;
        private readonly IResourceManager _resourceManager;
        private readonly IRepository<PriceGroup> _priceGroupRepository;


        public RavenFacetProvider(ILocalizationContext localizationContext, ICatalogContext catalogContext, IResourceManager resourceManager, IRepository<PriceGroup> priceGroupRepository)
        {
            _localizationContext = localizationContext;
            _catalogContext = catalogContext;
            _resourceManager = resourceManager;
            _priceGroupRepository = priceGroupRepository;
        }

        public virtual IQueryable<T> CombineQueryAndFacets<T>(IFacetedQueryable facetedQueryable, IEnumerable<Facet> facets)
        {
            // The provider's Query<T>() only supplies a Raven query provider; CreateQuery replays
            // the caller's expression on it, so the result is an IRavenQueryable that Customize
            // can reach.
            return ((IRavenQueryable<T>)((IQueryable<T>)facetedQueryable.FacetedSearchQueryProvider.Query<T>())
                    .Provider.CreateQuery<T>(facetedQueryable.Expression))
                    .Customize(x => AddFacets((IDocumentQuery<T>)x, facets));
        }

        public virtual IEnumerable<Facet> GetFacets<T>(IFacetedQueryable<T> facetedQueryable)
        {
            // Without a license to create facets, no query is run and an empty list is returned.
            if (!LicenseRestrictions.AllowCreate<Facet>())
            {
                return new List<Facet>();
            }

            // No facet filters are added to this query, so the first facet list covers the query
            // without any of the selected facet values.
            var ravenQueryable = (IRavenQueryable<T>)((IQueryable<T>)facetedQueryable.FacetedSearchQueryProvider.Query<T>())
                    .Provider.CreateQuery<T>(facetedQueryable.Expression);

            //Queried facets
            var queriedFacets = facetedQueryable.Facets.ToList();

            //Get facet results
            var facetsToReturn = this.GetFacetsForQuery(ravenQueryable).ToList();

            //filter out other price ranges
            facetsToReturn = FilterPriceFacets(facetsToReturn).ToList();

            //Get facets with changed queries
            foreach (var facet in facetsToReturn)
            {
                //Other facets
                var otherFacets = queriedFacets.Where(x => x.Name != facet.Name);

                // Leaving this facet's own selection out keeps its values countable. For example,
                // with Color=Red and Size=M chosen, Color's counts come from a query filtered only
                // by Size=M, so Blue still shows its hits.
                var ravenQueryableWithChangedQuery = CombineQueryAndFacets<T>(facetedQueryable, otherFacets);

                //Replace share numbers
                var otherFacetsWithChangedQuery = GetFacetsForQuery(ravenQueryableWithChangedQuery).ToList();

                EnsureFacetValuesFor(otherFacetsWithChangedQuery, facet);
            }

            return AddDisplayNames(facetsToReturn);

        }

        protected virtual IEnumerable<Facet> AddDisplayNames(IEnumerable<Facet> facetsToReturn)
        {
            AddPriceDisplayNames(facetsToReturn);
            AddRatingDisplayNames(facetsToReturn);
            RenderRangesNicelyForDisplay(facetsToReturn);

            return facetsToReturn;
        }

        protected virtual void RenderRangesNicelyForDisplay(IEnumerable<Facet> facets)
        {
            // Only facets where some value contains both " TO " and "Dx" are rewritten; every
            // value of such a facet is then passed on.
            foreach (var facet in facets.Where(f => f.FacetValues.Any(v => v.Value.Contains(" TO ") && v.Value.Contains("Dx"))))
            {
                foreach (var facetValue in facet.FacetValues)
                {
                    RenderFacetRangeValue(facetValue);
                }
            }
        }

        protected virtual void RenderFacetRangeValue(FacetValue facetValue)
        {
            // Splitting on "TO", brackets and spaces reduces a value like "[Dx10 TO Dx20]" to its
            // two bounds. Any other number of parts leaves the value unchanged. The " - "
            // separator written below is the one AddFacets splits on when the value comes back as
            // a selection.
            var ranges = facetValue.Value.Split(new[] { "TO", "[", "]", " " }, StringSplitOptions.RemoveEmptyEntries);

            if (ranges.Count() != 2)
                return;

            var renderedValue = string.Format("{0} {1} {2}", NumberUtil.StringToNumber(ranges[0]), "-", NumberUtil.StringToNumber(ranges[1]));
            facetValue.Value = renderedValue;
        }
        protected virtual void AddPriceDisplayNames(IEnumerable<Facet> facets)
        {
            // The price facet is named after the current price group plus "_Range".
            // SingleOrDefault throws if two facets share that name.
            var priceFacet = facets.SingleOrDefault(x => x.Name == string.Format("{0}_Range", GetCurrentPriceGroup().Name));
            if (priceFacet == null)
                return;

            var displayName = _resourceManager.GetLocalizedText("Search", "Price");

            priceFacet.DisplayName = displayName;
        }

        protected virtual void AddRatingDisplayNames(IEnumerable<Facet> facets)
        {
            var ratingFacet = facets.SingleOrDefault(x => x.Name == "Rating_Range");
            if (ratingFacet == null)
                return;

            ratingFacet.DisplayName = _resourceManager.GetLocalizedText("Search", "Rating");
        }

        protected virtual IEnumerable<Facet> FilterPriceFacets(IEnumerable<Facet> facetsToReturn)
        {
            var currentPriceGroup = GetCurrentPriceGroup();

            // The names of all other price groups, each with "_Range" appended, mark facets to
            // drop. For example, with groups EUR and USD and USD current, "EUR_Range" is removed
            // and "USD_Range" stays.
            var priceGroupNames = _priceGroupRepository.Select(x => x.Name != currentPriceGroup.Name)
                                                       .Select(x => x.Name + "_Range")
                                                       .ToList();

            return facetsToReturn.Where(x => priceGroupNames.All(y => y != x.Name)).ToList();

        }

        #region AddFacets

        protected virtual void AddFacets<T>(IDocumentQuery<T> query, IEnumerable<Facet> facets)
        {
            // A null facet list leaves the query untouched, not even wrapped.
            if (facets == null)
            {
                return;
            }
            this.EncloseQueryInSubClause(query);

            //loop facets
            foreach (var facet in facets)
            {
                // A facet with no selected values adds no clause at all.
                if (facet.FacetValues.Any())
                {
                    var isFirst = true;

                    // Each facet becomes AND ( v1 OR v2 ... ), with OrElse placed only between
                    // values and never before the first.
                    query.AndAlso().OpenSubclause();
                    //loop facetValues
                    foreach (var facetValue in facet.FacetValues)
                    {

                        if (!isFirst)
                            query.OrElse();
                        isFirst = false;

                        // Range queries for prices
                        if (facet.Name.EndsWith("_Range"))
                        {
                            // Range selections arrive as "low - high": "10 - 20" gives
                            // WhereBetweenOrEqual(field, 10, 20), and a value that does not split
                            // into two parts adds no condition. double.Parse uses the current
                            // culture, so the bounds must be in its number format.
                            var values = facetValue.Value.Split(new[] { " - " }, StringSplitOptions.RemoveEmptyEntries);

                            if (values.Length == 2)
                            {
                                // Spaces in the field name are escaped with a backslash for the
                                // query syntax.
                                query.WhereBetweenOrEqual(facet.Name.Replace(" ", @"\ "), double.Parse(values[0]), double.Parse(values[1]));
                            }
                        }
                        else
                        {
                            query.WhereEquals(facet.Name, facetValue.Value);
                        }
                    }
                    query.CloseSubclause();
                }
            }
        }

        /// <summary>
        /// Only a concrete DocumentQuery is handed to CustomDocumentQuery; any other IDocumentQuery
        /// implementation is left as it is.
        /// </summary>
        protected virtual void EncloseQueryInSubClause<T>(IDocumentQuery<T> query)
        {
            var documentQuery = query as DocumentQuery<T>;

            if (documentQuery != null)
            {
                var customDocumentQuery = new CustomDocumentQuery<T>(documentQuery);
                customDocumentQuery.EncloseQueryInSubClause();
            }
        }
        #endregion

        protected virtual IEnumerable<Facet> GetFacetsForQuery<T>(IQueryable<T> facetedQuery)
        {
            var retVal = new List<Facet>();

            // The facet setup document is chosen by culture; "en-US" selects
            // "facets/ProductFacets/en-US".
            var facetResult = facetedQuery.ToFacets(GetCultureSpecificFacetSetup());
            // An empty existing list means no Raven result is skipped as a duplicate.
            retVal = MapFacetsFromRavenFacetResult(facetResult.Results, retVal).ToList();

            return retVal;
        }

        protected virtual IEnumerable<Facet> MapFacetsFromRavenFacetResult(IDictionary<string, FacetResult> results, IList<Facet> existingFacets)
        {
            var facetsToReturn = new List<Facet>();
            foreach (var ravenFacet in results)
            {
                var facetName = ravenFacet.Key;

                // Names already present are skipped, and facets whose results hold no values are
                // left out below.
                if (existingFacets.Any(x => x.Name == facetName))
                    continue;

                // Each Raven value's Range string becomes the value text, and its Hits becomes the
                // count.
                var values = ravenFacet.Value.Values.Select(value => new FacetValue { Hits = value.Hits, Value = value.Range }).ToList();

                if (values.Any())
                {
                    var facet = new Facet { FacetValues = values, DisplayName = facetName, Name = facetName };
                    facetsToReturn.Add(facet);
                }
            }

            return facetsToReturn;
        }
        protected virtual void EnsureFacetValuesFor(IEnumerable<Facet> queriedFacets, Facet facetToReturn)
        {
            // If the rerun has no facet of this name, all of its values get 0 hits. Otherwise each
            // value takes the hits of the rerun value with equal text, or 0 when there is none.
            var actualFacet = queriedFacets.FirstOrDefault(x => x.Name == facetToReturn.Name);

            if (actualFacet == null)
            {
                foreach (var facetValue in facetToReturn.FacetValues)
                {
                    facetValue.Hits = 0;
                }

                return;
            }

            foreach (var facetValue in facetToReturn.FacetValues)
            {
                var queriedFacetValue = actualFacet.FacetValues.FirstOrDefault(x => x.Value == facetValue.Value);

                facetValue.Hits = queriedFacetValue == null ? 0 : queriedFacetValue.Hits;
            }
        }

        protected virtual string GetCultureSpecificFacetSetup()
        {
            return string.Format("facets/ProductFacets/{0}", GetCurrentCultureCode());
        }

        protected virtual string GetCurrentCultureCode()
        {
            return _localizationContext.CurrentCultureCode;
        }

        protected virtual PriceGroup GetCurrentPriceGroup()
        {
            return _catalogContext.CurrentPriceGroup;
        }
    }
}
