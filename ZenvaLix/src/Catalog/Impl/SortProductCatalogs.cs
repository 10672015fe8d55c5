/*
 * Moves one product catalog to a new sort position among the catalogs of its catalog group and
 * shifts those in between by one. Sort rejects a null catalog with NotFoundException and returns
 * an unchanged position at once. Otherwise it requires the current user to have access before
 * reading sibling catalogs from ProductCatalogRepository. Sibling and catalog sort orders are
 * changed in memory and the catalog is returned; no pipeline runs here.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;

namespace ZenvaLix.Catalog.Impl
{
    public class SortProductCatalogs : ISortProductCatalogs
    {
        [Mandatory]
        public IRepository<ProductCatalog> ProductCatalogRepository { get; set; }

        [Mandatory]
        public IPipeline<ProductCatalog> SaveProductCatalogPipeline { get; set; }

        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        public virtual ProductCatalog Sort(ProductCatalog patchedCatalog, int sortOrder)
        {
            if (patchedCatalog == null)
            {
                throw new NotFoundException("Catalog could not be found.");
            }

            // This return comes before the access check, so a move to the same position succeeds
            // even for a user without access.
            if (patchedCatalog.SortOrder == sortOrder)
            {
                return patchedCatalog;
            }

            if (!SecurityService.UserCanAccess<ProductCatalog>(patchedCatalog))
            {
                throw new UnauthorizedException(string.Format("Current user has no access to catalog with Guid {0}.", patchedCatalog.Guid));
            }

            if (sortOrder < patchedCatalog.SortOrder)
            {
                SortCatalogToSmallerSortOrder(sortOrder, patchedCatalog);
            }
            else
            {
                SortCatalogToLargerSortOrder(sortOrder, patchedCatalog);
            }

            return patchedCatalog;
        }

        /// <summary>
        /// Siblings are matched by catalog group Guid; e.g. moving from 2 to 5 lowers those at 3, 4
        /// and 5 by one and puts this catalog at 5.
        /// </summary>
        protected virtual void SortCatalogToLargerSortOrder(int sortOrder, ProductCatalog patchedCatalog)
        {
            var catalogs =
                ProductCatalogRepository.Select(x => x.ProductCatalogGroup.Guid == patchedCatalog.ProductCatalogGroup.Guid
                                                              && x.SortOrder > patchedCatalog.SortOrder
                                                              && x.SortOrder <= sortOrder).ToList();

            foreach (var catalog in catalogs)
            {
                catalog.SortOrder--;
            }

            patchedCatalog.SortOrder = sortOrder;
            catalogs.Add(patchedCatalog);
        }

        protected virtual void SortCatalogToSmallerSortOrder(int sortOrder, ProductCatalog patchedCatalog)
        {
            // E.g. moving from 5 to 2 raises siblings at 2, 3 and 4 by one before this catalog
            // takes position 2.
            foreach (var catalog in ProductCatalogRepository.Select(x => x.ProductCatalogGroup.Guid == patchedCatalog.ProductCatalogGroup.Guid
                && x.SortOrder >= sortOrder
                && x.SortOrder < patchedCatalog.SortOrder).ToList())
            {
                catalog.SortOrder++;
            }

            patchedCatalog.SortOrder = sortOrder;
        }

    }
}
