/*
 * Serves product catalogs as paged option lists for promotion criteria, and resolves the single
 * catalog behind a saved catalog criterion. Both public methods query ProductCatalog through the
 * injected QueryBuilder. Each catalog is then turned into a response through ExtractDisplayName,
 * which uses the description for the requested culture and falls back to the catalog's own name.
 * The properties marked Mandatory are set by the Windsor container, so they must be filled before
 * either method runs.
 */
using System;
using System.Data;
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Marketing.Models;
using ZenvaLix.NHibernate.Impl.QueryBuilder;
using ZenvaLix.Security;
using NHibernate.Linq;

namespace ZenvaLix.NHibernate.Impl.Services
{
    public class CatalogService : ICatalogService
    {
        #region Dependency Injection
        /// <summary>
        /// Gets or sets the localization context. Dependency injected by Castle Windsor.
        /// </summary>
        /// <value>The localization context.</value>
        [Mandatory]
        public ILocalizationContext LocalizationContext { get; set; }

        /// <summary>
        /// Gets or sets the security service. Dependency injected by Castle Windsor.
        /// </summary>
        /// <value>The security service.</value>
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Gets or sets the sql query builder. Dependency injected by Castle Windsor.
        /// </summary>
        /// <value>The sql query builder</value>
        [Mandatory]
        public IQueryBuilder QueryBuilder { get; set; }
        #endregion

        /// <summary>
        /// Filters, sorts and pages in the query, then builds the localized responses only for the
        /// items on the returned page.
        /// </summary>
        public virtual CatalogCriteriaOptionsResponse GetAll(GetCatalogCriteriaOptionsRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("The requested model can't be null");

            if (request.CultureCode == null)
                throw new ArgumentNullException("The 'culture code' cannot be null.");

            var productCatalogs = QueryBuilder.GetQuery<ProductCatalog>(false);

            // The search ignores case because both sides are lowercased. A catalog matches if its
            // name contains the term, or if any of its descriptions' display names does, in any
            // culture.
            if (!string.IsNullOrWhiteSpace(request.SearchTerm))
            {
                var searchTerm = request.SearchTerm.ToLowerInvariant();

                productCatalogs = productCatalogs.Where(
                    pc => pc.ProductCatalogDescriptions.Any(pcd => pcd.DisplayName.ToLowerInvariant().Contains(searchTerm)) || pc.Name.ToLowerInvariant().Contains(searchTerm));
            }

            // Sorting by group name and then catalog name keeps page boundaries consistent between
            // calls. The Items and TotalCount returned by Paginate both go into the response.
            var paginatedCatalogs = productCatalogs.OrderBy(pc => pc.ProductCatalogGroup.Name).ThenBy(pc => pc.Name).Paginate(request.StartAtIndex, request.Limit);

            var result = paginatedCatalogs.Items.Select(
                pc =>
                    {
                        var displayName = ExtractDisplayName(pc, request.CultureCode);
                        // Name and Label carry the same localized text, and StoreName is the name
                        // of the catalog's group.
                        return new CatalogCriteriaOptionResponse { Guid = pc.Guid, Name = displayName, StoreName = pc.ProductCatalogGroup.Name, Label = displayName };
                    })
                .ToArray();

            return new CatalogCriteriaOptionsResponse { Items = result, TotalCount = paginatedCatalogs.TotalCount };
        }

        /// <summary>
        /// Works in two lookups: first the name stored on the criterion's target, then the catalog
        /// that has that name.
        /// </summary>
        public CatalogCriteriaOptionResponse GetSelected(GetCatalogCriteriaSelectedOptionsRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("The requested model can't be null");

            if (request.PromotionGuid == Guid.Empty || request.CriterionGuid == Guid.Empty)
                throw new InvalidOperationException(string.Format("Empty Guid is not a valid input: {0}", "PromotionGuid or CriterionGuid"));

            if (request.CultureCode == null)
                throw new ArgumentNullException("The 'culture code' cannot be null.");

            // The target must match the criterion Guid and belong to the promotion's campaign
            // item. Only its Name is fetched, which is null when no target matches.
            var selectedProductCatalogTargetName = QueryBuilder.GetQuery<ProductCatalogTarget>(false)
                .Where(pct => pct.Guid == request.CriterionGuid && pct.CampaignItem.Guid == request.PromotionGuid)
                .Select(pct => pct.Name).FirstOrDefault();

            // Catalogs are linked to the target by name, not by Guid. If several catalogs share a
            // name, FirstOrDefault returns one of them without any ordering.
            var result = QueryBuilder.GetQuery<ProductCatalog>(false)
                .Where(pc => selectedProductCatalogTargetName == pc.Name)
                .Select(pc => new CatalogCriteriaOptionResponse() { Name = ExtractDisplayName(pc, request.CultureCode), Guid = pc.Guid, StoreName = pc.ProductCatalogGroup.Name })
                .FirstOrDefault();

            // Label is copied from Name after the query, and only when a catalog was found.
            if (result != null)
            {
                result.Label = result.Name;
            }

            return result;
        }

        /// <summary>
        /// Culture codes are compared by exact string equality. If the catalog has a description
        /// with code "da-DK" and that code is requested, its DisplayName is returned; any other
        /// code gives catalog.Name.
        /// </summary>
        private string ExtractDisplayName(ProductCatalog catalog, string cultureCode)
        {
            var description = catalog.ProductCatalogDescriptions.FirstOrDefault(m => m.CultureCode == cultureCode);

            return description != null ? description.DisplayName : catalog.Name;
        }

    }
}
