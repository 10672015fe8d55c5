/*
 * Maintains a single range facet named "Rating" that covers product ratings. Index ignores the
 * product it is given, finds the highest rating across all products and splits the span from zero
 * to that value into equal ranges. Deindex removes the facet by name and also ignores its
 * argument.
 */
namespace ZenvaLix.Search.Indexers.ProductIndexers
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;

    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Search.Facets;

    public class ProductRatingIndexer : IIndexer<Product>, IDeindexer<Product>
    {
        private readonly IDeindexer<RangeFacet> _rangeFacetDeindexer;
        private readonly IIndexer<RangeFacet> _rangeFacetIndexer;
        private readonly int _numberOfRanges;
        private readonly IRepository<Product> _productRepository;

        public ProductRatingIndexer(IDeindexer<RangeFacet> rangeFacetDeindexer, IIndexer<RangeFacet> rangeFacetIndexer, int numberOfRanges,
            IRepository<Product> productRepository)
        {
            _rangeFacetDeindexer = rangeFacetDeindexer;
            _rangeFacetIndexer = rangeFacetIndexer;
            _numberOfRanges = numberOfRanges;
            _productRepository = productRepository;
        }

        public void Index(Product subjects)
        {
            var highestRating = _productRepository.Select().Max(x => x.Rating);
            // When no product has a rating, the facet is left untouched.
            if (!highestRating.HasValue)
            {
                return;
            }

            var rangeStep = highestRating / _numberOfRanges;

            var ranges = new List<Range>();
            double lastMaximumValue = 0;
            // The compound assignment both advances lastMaximumValue and yields the new upper
            // bound, so each range starts where the previous one ended; a highest rating of 5 with
            // five ranges gives 0–1, 1–2, 2–3, 3–4 and 4–5.
            for (var i = 0; i < _numberOfRanges; i++)
            {
                ranges.Add(new Range
                {
                    From = lastMaximumValue,
                    To = lastMaximumValue += rangeStep.Value
                });
            }

            var rangeFacet = new RangeFacet { Name = "Rating", Ranges = ranges };
            _rangeFacetIndexer.Index(rangeFacet);
        }

        public void Deindex(Product subjects)
        {
            var facet = new RangeFacet();
            facet.Name = "Rating";
            _rangeFacetDeindexer.Deindex(facet);
        }
    }
}
