/*
 * Maps a catalog group with its currency, email profile, order number series, definition,
 * catalogs, properties, redirect URLs and the payment and shipping methods it offers. It is cached
 * read-write in the catalog region.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps{
    public class ProductCatalogGroupMap : BaseClassMap<ProductCatalogGroup>{
        public ProductCatalogGroupMap(){
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.CatalogFoundation);
            this.Id(x => x.ProductCatalogGroupId);
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.Description);
            this.Map(x => x.DomainId).Generated.Never();
            this.Map(x => x.Deleted);
            this.Map(x => x.CreateCustomersAsMembers);
            this.Map(x => x.ProductReviewsRequireApproval);
            this.Map(x => x.MemberGroupId).Generated.Never();
            this.Map(x => x.MemberTypeId).Generated.Never();
            this.Map(x => x.CreatedOn);
            this.Map(x => x.CreatedBy);
            this.Map(x => x.ModifiedOn);
            this.Map(x => x.ModifiedBy);
            this.Map(x => x.Guid);
            this.Map(x => x.Secret);

            // The series link is optional and is stored in OrderNumberId. Like the other
            // references below, it cascades saves from the group.
            this.References(x => x.OrderNumberSerie).Cascade.SaveUpdate().Column("OrderNumberId");
            this.References(x => x.Currency).Cascade.SaveUpdate().Not.Nullable();
            this.References(x => x.EmailProfile).Cascade.SaveUpdate().Not.Nullable();
            this.References(x => x.Definition).Cascade.SaveUpdate();

            // Catalogs load in SortOrder sequence, with up to 200 groups' lists per query. They
            // are cached and are deleted when removed from the list.
            this.HasMany(a => a.ProductCatalogs).OrderBy("SortOrder").BatchSize(200).Inverse().Cascade.AllDeleteOrphan().Cache.ReadWrite();

            // Properties join on the group's Guid rather than its id, through their EntityId
            // column. SaveUpdate does not delete them along with the group.
            this.HasMany(x => x.Properties).KeyColumn("EntityId").PropertyRef("Guid").Cascade.SaveUpdate();

            this.HasMany(x => x.RedirectUrls).Inverse().Cascade.AllDeleteOrphan();

            // The join tables hold the links, and Cascade.All passes the group's saves and deletes
            // on to the linked methods.
            this.HasManyToMany(x => x.PaymentMethods).Cascade.All().Table("zenvaLix_ProductCatalogGroupPaymentMethodMap").Cache.ReadWrite();
            this.HasManyToMany(x => x.ShippingMethods).Cascade.All().Table("zenvaLix_ProductCatalogGroupShippingMethodMap").Cache.ReadWrite();
        }
    }
}
