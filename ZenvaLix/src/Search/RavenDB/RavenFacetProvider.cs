/*
 * Turns RavenDB facet results into Facet objects for a product query, and applies chosen facet
 * values back onto that query as filters. GetFacets runs the culture's facet setup on the query
 * and removes range facets belonging to price groups other than the current one. For each
 * remaining facet, it reruns the query filtered by every other selected facet and copies those hit
 * counts back, so a facet's counts ignore its own selection. Price and rating display names are
 * then localised, and Dx-encoded ranges are rewritten as "low - high", the form AddFacets parses
 * when a range is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Licensing;
using ZenvaLix.Runtime;
using ZenvaLix.Search.Facets;
using Facet = ZenvaLix.Search.Facets.Facet;
using FacetValue = ZenvaLix.Search.Facets.FacetValue;

namespace ZenvaLix.Search.RavenDB
{
public class RavenFacetProvider : IFacetProvider
{
    private readonly ILocalizationContext _localizationContext;
    private readonly ICatalogContext _catalogContext;
    private readonly IResourceManager _resourceManager;
    private readonly IRepository<PriceGroup> _priceGroupRepository;

    public RavenFacetProvider(
        ILocalizationContext localizationContext,
        ICatalogContext catalogContext,
        IResourceManager resourceManager, IRepository<PriceGroup> priceGroupRepository)
    {
        _localizationContext = localizationContext;
        _catalogContext = catalogContext;
        _resourceManager = resourceManager;
        _priceGroupRepository = priceGroupRepository;
    }

    /// <summary>
    /// Rebuilds the stored expression on a fresh Raven query from the same provider and registers
    /// AddFacets as a customization, so the facet filters are appended when the query executes.
    /// </summary>
    public IQueryable<T> CombineQueryAndFacets<T>(IFacetedQueryable facetedQueryable, IEnumerable<Facet> facets)
    {
        var queryable = (IRavenQueryable<T>)facetedQueryable.FacetedSearchQueryProvider.Query<T>()
                                                .Provider.CreateQuery<T>(facetedQueryable.Expression);

        return queryable.Customize(x => AddFacets((IDocumentQuery<T>)x, facets));
    }

    public IEnumerable<Facet> GetFacets<T>(IFacetedQueryable<T> facetedQueryable)
    {
        // Without a license that allows facets, callers get an empty list and no query is run.
        if (!LicenseRestrictions.AllowCreate<Facet>())
        {
            return new List<Facet>();
        }

        var queryable = (IRavenQueryable<T>)facetedQueryable.FacetedSearchQueryProvider.Query<T>()
                                                .Provider.CreateQuery<T>(facetedQueryable.Expression);


        var allFacets = facetedQueryable.Facets.ToList();
        IEnumerable<Facet> facetsToReturn = GetFacetsForQuery(queryable).ToList();

        facetsToReturn = FilterPriceFacets(facetsToReturn);

        foreach (Facet facet in facetsToReturn)
        {
            // Example: with Color=Red and Size=M selected, Color's counts come from the query
            // filtered by Size only, showing how many results each color would give alongside
            // Size=M.
            IEnumerable<Facet> otherFacets = allFacets.Where(x => x.Name != facet.Name);
            IQueryable<T> newQuery = CombineQueryAndFacets<T>(facetedQueryable, otherFacets);
            var queriedFacets =
                GetFacetsForQuery(newQuery).ToList();

            EnsureFacetValuesFor(queriedFacets, facet);
        }

        return AddDisplayNames(facetsToReturn);
    }

    private IEnumerable<Facet> AddDisplayNames(IEnumerable<Facet> facetsToReturn)
    {
        AddPriceDisplayNames(facetsToReturn);
        AddRatingDisplayNames(facetsToReturn);
        RenderRangesNicelyForDisplay(facetsToReturn);

        return facetsToReturn;
    }

    void RenderRangesNicelyForDisplay(IEnumerable<Facet> facets)
    {
        // Only facets with at least one value containing both " TO " and "Dx" are rewritten, but
        // then every value of such a facet is passed on.
        IEnumerable<Facet> facetRanges =
                facets.Where(f => f.FacetValues.Any(v => v.Value.Contains(" TO ") && v.Value.Contains("Dx")));

        foreach (Facet facet in facetRanges)
        {
            foreach (FacetValue value in facet.FacetValues)
            {
                RenderFacetRangeValue(value);
            }
        }

    }

    void RenderFacetRangeValue(FacetValue facetValue)
    {
        string facetRange = facetValue.Value;
        // Example: "[Dx10 TO Dx20]" splits into "Dx10" and "Dx20", which NumberUtil converts to
        // numbers rendered as "10 - 20"; a value that doesn't split into exactly two parts keeps
        // its raw text.
        string[] splittedRange = facetRange.Split(new[] { "TO", "[", "]", " " },
         StringSplitOptions.RemoveEmptyEntries);

        if (splittedRange.Count() != 2)
            return;

        string renderedRange = string.Format("{0} {1} {2}", Raven.Abstractions.Indexing.NumberUtil.StringToNumber(splittedRange[0]), "-", Raven.Abstractions.Indexing.NumberUtil.StringToNumber(splittedRange[1]));

        facetValue.Value = renderedRange;
    }

    private void AddPriceDisplayNames(IEnumerable<Facet> facets)
    {
        // The current price group's range facet is named after it, for example a group Retail
        // gives Retail_Range; SingleOrDefault throws if more than one facet has that name.
        var priceRange = facets.SingleOrDefault(x => x.Name == string.Format("{0}_Range", GetCurrentPriceGroup().Name));
        if (priceRange == null)
            return;

        string displayName =
            _resourceManager.GetLocalizedText("Search", "Price");

        priceRange.DisplayName = displayName;
    }

    void AddRatingDisplayNames(IEnumerable<Facet> facets)
    {
        Facet displayRanking = facets.SingleOrDefault(x => x.Name == "Rating_Range");
        if (displayRanking == null)
            return;

        displayRanking.DisplayName = _resourceManager.GetLocalizedText("Search", "Rating");
    }

    IEnumerable<Facet> FilterPriceFacets(IEnumerable<Facet> facetsToReturn)
    {
        PriceGroup currentPriceGroup = GetCurrentPriceGroup();
        // Example: with groups Retail and Trade and Retail current, this yields Trade_Range, so
        // only Retail_Range survives the filter below.
        List<string> priceGroupNames = _priceGroupRepository.Select(x => x.Name != currentPriceGroup.Name)
                .Select(x => x.Name + "_Range").ToList();


        return
            facetsToReturn.Where(
                x => priceGroupNames.All(y => y != x.Name)).ToList();
    }

    void AddFacets<T>(IDocumentQuery<T> query, IEnumerable<Facet> facets)
    {
        if (facets == null)
        {
            return;
        }

        // Wraps the query built so far in its own subclause so the AND clauses added below apply
        // to all of it rather than only its last term.
        EncloseQueryInSubClause(query);

        // Each facet with values adds AND (v1 OR v2 ...), for example Color with Red and Blue
        // gives AND (Color:Red OR Color:Blue); facets with no values add nothing.
        foreach (var facet in facets)
        {
            if (facet.FacetValues.Any())
            {
                bool newSubClause = true;

                query.AndAlso().OpenSubclause();

                foreach (var facetValue in facet.FacetValues)
                {
                   if(!newSubClause)
                        query.OrElse();

                    newSubClause = false;

                    if (facet.Name.EndsWith("_Range"))
                    {
                        // A selected range such as "10 - 20" becomes an inclusive 10 to 20 filter;
                        // Double.Parse uses the current culture, and spaces in the field name are
                        // escaped with a backslash for the query syntax.
                        var range = facetValue.Value.Split(new[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
                        if (range.Length == 2)
                            query.WhereBetweenOrEqual(facet.Name.Replace(" ", @"\ "), Double.Parse(range[0]), Double.Parse(range[1]));
                        continue;
                    }

                    query.WhereEquals(facet.Name, facetValue.Value);
                }

                query.CloseSubclause();
            }
        }
    }

    void EncloseQueryInSubClause<T>(IDocumentQuery<T> query)
    {
        // Only a concrete DocumentQuery can be wrapped; any other IDocumentQuery is left without
        // the enclosing subclause.
        var documentQuery = query as DocumentQuery<T>;
        if (documentQuery != null)
        {
            var customQuery = new CustomDocumentQuery<T>(documentQuery);

            customQuery.EncloseQueryInSubClause();
        }
    }

    IEnumerable<Facet> GetFacetsForQuery<T>(IQueryable<T> facetedQuery)
    {
        var allFacets = new List<Facet>();

        FacetResults facetResult = facetedQuery.ToFacets(GetCultureSpecificFacetSetup());

        allFacets = MapFacetsFromRavenFacetResult(facetResult.Results, allFacets).ToList();

        return allFacets;
    }

    IEnumerable<Facet> MapFacetsFromRavenFacetResult(IDictionary<string, FacetResult> results,
                                                            IList<Facet> existingFacets)
    {
        var facets = new List<Facet>();

        foreach (var result in results)
        {
            string facetName = result.Key;

            // GetFacetsForQuery passes an empty list here, so on that path every result is mapped.
            if (existingFacets.Any(x => x.Name == facetName))
            {
                continue; //ignore those that we already have.
            }

            List<FacetValue> facetValues = result.Value.Values.Select(value => new FacetValue()
                                                                                   {
                                                                                       Hits = value.Hits,
                                                                                       Value = value.Range
                                                                                   }).ToList();

            // Facets with no values are dropped; DisplayName starts as the raw name and is later
            // replaced only for the price and rating facets.
            if (facetValues.Any())
            {
                Facet newFacet = new Facet()
                                     {
                                         FacetValues = facetValues,
                                         DisplayName = facetName,
                                         Name = facetName
                                     };
                facets.Add(newFacet);
            }
        }

        return facets;
    }

    void EnsureFacetValuesFor(IEnumerable<Facet> queriedFacets, Facet facetToReturn)
    {
        Facet queriedFacet = queriedFacets.FirstOrDefault(x => x.Name == facetToReturn.Name);

        if (queriedFacet == null) //we are querying by this name
        {
            foreach (var value in facetToReturn.FacetValues)
            {
                value.Hits = 0;
            }
            return;
        }

        // Otherwise each value takes the hit count of the value with the same text in the rerun
        // results, or zero when none matches.
        foreach (var facetValue in facetToReturn.FacetValues)
        {
            FacetValue matchingVAlue = queriedFacet.FacetValues.FirstOrDefault(x => x.Value == facetValue.Value);

            facetValue.Hits = matchingVAlue == null ? 0 : matchingVAlue.Hits;
        }
    }

    string GetCultureSpecificFacetSetup()
    {
        // For culture en-US this gives facets/ProductFacets/en-US, the facet setup that ToFacets
        // runs against.
        return string.Format("facets/ProductFacets/{0}", GetCurrentCultureCode());
    }

    string GetCurrentCultureCode()
    {
        return _localizationContext.CurrentCultureCode;
    }

    PriceGroup GetCurrentPriceGroup()
    {
        return _catalogContext.CurrentPriceGroup;
    }

}
}
