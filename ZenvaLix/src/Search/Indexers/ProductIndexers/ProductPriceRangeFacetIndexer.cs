/*
 * Builds a price range facet for each price group from the highest stored price in that group plus
 * its tax. The product passed to Index is not read: every call recomputes all groups from the
 * repositories and indexes one range facet per group through the injected range facet indexer. The
 * ranges are equal slices from zero up to that taxed price, and the constructor sets how many
 * slices there are.
 */
namespace ZenvaLix.Search.Indexers.ProductIndexers
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;

    using ZenvaLix.Catalog;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Search.Facets;
    using ZenvaLix.Transactions;

    public class ProductPriceRangeFacetIndexer : IIndexer<Product>, IDeindexer<Product>
    {
        private readonly IIndexer<RangeFacet> _rangeFacetIndexer;
        private readonly int _numberOfRanges;
        private readonly IRepository<ProductPrice> _productPriceRepository;
        private readonly IRepository<PriceGroup> _priceGroupRepository;
        private readonly ITaxService _taxService;

        public ProductPriceRangeFacetIndexer(IIndexer<RangeFacet> rangeFacetIndexer, IRepository<ProductPrice> productPriceRepository,
            IRepository<PriceGroup> priceGroupRepository, ITaxService taxService, int numberOfRanges)
        {
            _rangeFacetIndexer = rangeFacetIndexer;
            _numberOfRanges = numberOfRanges;
            _productPriceRepository = productPriceRepository;
            _priceGroupRepository = priceGroupRepository;
            _taxService = taxService;
        }

        public void Index(Product subjects)
        {
            var priceGroups = _priceGroupRepository.Select().ToList();

            foreach (var priceGroup in priceGroups)
            {
                // Descending order puts the largest amount first, so despite its name this holds
                // the group's highest price.
                var lowestProductPrice =
                    _productPriceRepository.Select()
                        .Where(x => x.Price.PriceGroup == priceGroup)
                        .OrderByDescending(x => x.Price.Amount)
                        .FirstOrDefault();

                // A group with no price, or with a price record that has no Price, gets no facet.
                if (lowestProductPrice == null || lowestProductPrice.Price == null)
                {
                    continue;
                }

                // Tax is calculated on that highest amount in the group's own currency and added
                // to it on the next line.
                var taxValue = _taxService.CalculateTax(priceGroup, new Money(lowestProductPrice.Price.Amount, priceGroup.Currency));
                
                var highestElement = lowestProductPrice.Price.Amount + taxValue.Value;
                // For example, an amount of 90 with tax of 10 and four ranges gives a step of 25
                // and the ranges 0–25, 25–50, 50–75 and 75–100; a range count of zero makes this
                // decimal division throw DivideByZeroException.
                decimal? rangeStep = highestElement / _numberOfRanges;
                var ranges = new List<Range>();

                decimal lastMaximumValue = 0;
                for (var i = 0; i < _numberOfRanges; i++)
                {
                    ranges.Add(new Range
                    {
                        From = (double)lastMaximumValue,
                        To = (double)(lastMaximumValue += rangeStep.Value)
                    });
                }

                var rangeFacet = new RangeFacet { Name = priceGroup.Name, Ranges = ranges };
                // Each group's facet is named after the group and indexed in its own call.
                _rangeFacetIndexer.Index(rangeFacet);
            }
        }

        public void Deindex(Product subjects)
        {
            return;
        }
    }
}
