/*
 * Builds a fresh API model of the caller's type from a ProductCatalogGroup entity. Plain fields
 * are copied as they are, and each related entity becomes a guid-and-name pair. A missing relation
 * maps to null rather than throwing, so a store with no currency or email profile still maps.
 */
namespace ZenvaLix.Catalog.Impl
{
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// Maps a store to the built-in fields the v2 API shows; the two store queries share it.
    /// </summary>
    internal static class ProductCatalogGroupBuiltInProperties
    {
        public static T Map<T>(ProductCatalogGroup store) where T : ProductCatalogGroupBase, new()
        {
            // Currency shows its ISOCode as its name, and OrderNumberSeries shows its
            // OrderNumberName. HostName is null when DomainId is null or empty. MemberGroup and
            // MemberType are always created, even when their ids are null or empty.
            return new T
            {
                Guid = store.Guid,
                CreatedBy = store.CreatedBy,
                CreatedOn = store.CreatedOn,
                ModifiedBy = store.ModifiedBy,
                ModifiedOn = store.ModifiedOn,
                Definition = store.Definition == null ? null : new SelectableField { Guid = store.Definition.Guid, Name = store.Definition.Name },
                Name = store.Name,
                Description = store.Description,
                EmailProfile = store.EmailProfile == null ? null : new SelectableField { Guid = store.EmailProfile.Guid, Name = store.EmailProfile.Name },
                Currency = store.Currency == null ? null : new SelectableField { Guid = store.Currency.Guid, Name = store.Currency.ISOCode },
                HostName = string.IsNullOrEmpty(store.DomainId) ? null : new ProductCatalogGroupBase.ExternalReference { Guid = store.DomainId },
                OrderNumberSeries = store.OrderNumberSerie == null ? null : new SelectableField { Guid = store.OrderNumberSerie.Guid, Name = store.OrderNumberSerie.OrderNumberName },
                CustomersAsMembers = store.CreateCustomersAsMembers,
                MemberGroup = new ProductCatalogGroupBase.ExternalReference { Guid = store.MemberGroupId },
                MemberType = new ProductCatalogGroupBase.ExternalReference { Guid = store.MemberTypeId }
            };
        }
    }
}
