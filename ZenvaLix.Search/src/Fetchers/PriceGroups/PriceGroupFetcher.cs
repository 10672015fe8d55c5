/*
 * Streams price groups page by page as lists in which each price group is mapped, for every
 * configured language's culture, to its own deep clone. Each page opens a new connection, runs the
 * price group query with the ids, batch size and current page number, and reads its first result
 * set. Paging stops at the first empty page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.SqlMultiReaderConnector.Extensions;
using ZenvaLix.SqlMultiReaderConnector.Interfaces;

namespace ZenvaLix.Search.Fetchers.PriceGroups
{
    public class PriceGroupFetcher : IFetcher<PriceGroup>
    {
        private readonly ILanguageService _languageService;
        private readonly ISqlMultiReaderConnector _sqlMultiReaderConnector;

        public PriceGroupFetcher(ILanguageService languageService, ISqlMultiReaderConnector sqlMultiReaderConnector)
        {
            _languageService = languageService;
            _sqlMultiReaderConnector = sqlMultiReaderConnector;
        }

        /// <summary>
        /// A null ids is sent as an empty table, which selects every price group.
        /// </summary>
        public IEnumerable<IEnumerable<IDictionary<CultureInfo, PriceGroup>>> InBatches(IEnumerable<Guid> ids = null,
            uint batchSize = 300)
        {
            var pageNumber = 0;
            var allCultures = _languageService.GetAllLanguages().Select(language =>
                CultureInfo.GetCultureInfo(language.CultureCode));

            IEnumerable<FetchPriceGroup> priceGroups;
            do
            {
                using (var connection = _sqlMultiReaderConnector.Open())
                {
                    // Post-increment sends page 0 first. With 650 price groups and batch size 300,
                    // pages 0 to 2 yield 300, 300 and 50, and page 3 returns nothing and ends the
                    // loop.
                    var reader = connection.QueryMultiple(PriceGroupQuery.Query, new
                    {
                        ids = (ids ?? new Guid[] { }).AsTableParameter(),
                        batchSize = (int)batchSize,
                        pageNumber = pageNumber++
                    });

                    priceGroups = reader.ReadNext<FetchPriceGroup>().ToList();
                    var results = priceGroups
                        .Select(priceGroup => allCultures.ToDictionary<CultureInfo, CultureInfo, PriceGroup>(culture => culture,
                            culture => priceGroup.DeepClone()))
                        .ToList();
                    if (results.Any())
                        yield return results;
                }
            } while (priceGroups.Any());
        }
    }
}
