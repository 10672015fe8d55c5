/*
 * Fills a temporary table with one page of price group ids, taken from the price groups whose Guid
 * is in @ids or from all price groups when @ids is empty. It then returns one result set for that
 * page with each group's Guid, name, VAT rate as TaxRate, and its currency's ISO code and exchange
 * rate.
 */
namespace ZenvaLix.Search.Fetchers.PriceGroups
{
    public class PriceGroupQuery
    {
        /// <summary>
        /// The inner join to currency leaves out any price group whose CurrencyId has no matching
        /// currency row.
        /// </summary>
        public const string Query = @"
			DROP TABLE IF EXISTS #tempTable;
			
            SELECT
                PriceGroupId,
                Guid
            INTO #tempTable
            FROM (
                SELECT
                    pg.PriceGroupId,
		            pg.Guid,
                    Row_number() OVER (ORDER BY pg.PriceGroupId) AS __sort_row
                FROM Zenvalix_PriceGroup pg
                INNER JOIN @ids i ON i.Guid = pg.Guid
                UNION
                SELECT
                    pg.PriceGroupId,
		            pg.Guid,
                    Row_number() OVER (ORDER BY pg.PriceGroupId) AS __sort_row
                FROM Zenvalix_PriceGroup pg     
                WHERE (SELECT COUNT(*) FROM @ids) = 0            
            ) AS query
            WHERE query.__sort_row > -1
            ORDER BY query.__sort_row
            OFFSET @pageNumber * @batchSize ROWS
            FETCH NEXT @batchSize ROWS ONLY;
            
            -- PriceGroup (base)
            SELECT 
                pg.Guid,
                pg.Name,
	            pg.VATRate as TaxRate,
                c.ISOCode as CurrencyISOCode,
	            c.ExchangeRate
            FROM Zenvalix_PriceGroup pg 
                JOIN Zenvalix_Currency c ON pg.CurrencyId = c.CurrencyId
            WHERE pg.PriceGroupId IN (SELECT PriceGroupId FROM #tempTable);

            DROP TABLE #tempTable;";
    }
}
