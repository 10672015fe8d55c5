/*
 * Checks by SKU whether a product row or a variant row exists, using a new Dapper connection from
 * the injected factory for each call.
 */
using System.Data;
using System.Threading;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain.DTOs;
using Dapper;

namespace ZenvaLix.Headless.Infrastructure.Repositories
{
    public class ProductRepository : IProductRepository
    {
        private const string PRODUCT_TABLE_NAME = "[dbo].[zenvaLix_Product]";
        private readonly IDbConnectionFactory _dbConnectionFactory;

        public ProductRepository(IDbConnectionFactory dbConnectionFactory)
        {
            _dbConnectionFactory = dbConnectionFactory;
        }
        /// <summary>
        /// A null, empty or whitespace variantSku selects the base product row, where VariantSku is
        /// NULL. This needs its own query because SQL's = NULL never matches anything. A row count
        /// above zero yields true and zero yields false.
        /// </summary>
        public bool Exists(string sku, string variantSku, CancellationToken cancellationToken)
        {
            string sql = variantSku.IsNullOrWhiteSpace()
                ? "SELECT COUNT(1) FROM [dbo].[zenvaLix_Product] WHERE Sku = @sku AND VariantSku is null"
                : "SELECT COUNT(1) FROM [dbo].[zenvaLix_Product] WHERE Sku = @sku AND VariantSku = @variantSku";

            var param = new
            {
                sku = sku,
                variantSku = variantSku
            };
            using (IDbConnection connection = _dbConnectionFactory.GetConnection())
            {
                return connection.ExecuteScalar<bool>(new CommandDefinition(sql, param, flags: CommandFlags.Buffered,
                    cancellationToken: cancellationToken));
            }
        }
    }
}
