/*
 * Changes the SKU of a product, and of every product whose ParentProductId points at it, inside
 * one transaction. On failure it rolls back and logs, then either returns false or raises a
 * ProductException when the database reports a duplicate key.
 */
namespace ZenvaLix.NHibernate.Impl
{
    using System;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Infrastructure.Logging;

    public class ProductSkuUpdateQuery : NHibernateQueryBase<ProductSkuUpdateQueryArgs, bool>
    {
        [Mandatory]
        public ILoggingService LoggingService { get; set; }
        public override bool Execute(ProductSkuUpdateQueryArgs args)
        {
            var session = SessionProvider.GetSession();
            using (var tx = session.BeginTransaction())
            {
                try
                {
                    // nameof yields "NewSku" and "ProductId", matching the :NewSku and :ProductId
                    // placeholders in the HQL. Children are updated first and the parent in the
                    // next statement.
                    session
                        .CreateQuery("UPDATE Product SET Sku = :NewSku WHERE ParentProductId=:ProductId")
                        .SetCacheMode(global::NHibernate.CacheMode.Ignore)
                        .SetParameter(nameof(args.NewSku), args.NewSku)
                        .SetParameter(nameof(args.Product.ProductId), args.Product.ProductId)
                        .ExecuteUpdate();

                    session
                        .CreateQuery("UPDATE Product SET Sku = :NewSku WHERE ProductId=:ProductId")
                        .SetCacheMode(global::NHibernate.CacheMode.Ignore)
                        .SetParameter(nameof(args.NewSku), args.NewSku)
                        .SetParameter(nameof(args.Product.ProductId), args.Product.ProductId)
                        .ExecuteUpdate();
                    // HQL bulk updates bypass the session, so the loaded Product would still hold
                    // its old Sku; evicting it stops the session from reusing that stale instance.
                    session.Evict(args.Product);
                    tx.Commit();
                }
                catch(Exception e)
                {
                    tx.Rollback();

                    LoggingService.Error<ProductSkuUpdateQuery>(e, "Rolling back sku update with message {Exception.Message}", e.Message);

                    // Only a duplicate-key message on the inner exception reaches the caller, as a
                    // ProductException; every other failure ends with false after the rollback.
                    if (e.InnerException?.Message.Contains("duplicate key") ?? false)
                    {
                        throw new ProductException("A product family with the given SKU and variant SKU combination already exists.");
                    }
                    return false;
                }

                return true;
            }
        }
    }
}
