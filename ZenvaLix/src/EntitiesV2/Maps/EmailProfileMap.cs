/*
 * Maps EmailProfile with audit columns and a deleted flag, and it owns two child sets, its
 * contents and its sender information, both kept in the transaction region cache.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class EmailProfileMap : BaseClassMap<EmailProfile>
    {
        public EmailProfileMap()
        {
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id(x => x.EmailProfileId);
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.ModifiedOn);
            this.Map(x => x.ModifiedBy);
            this.Map(x => x.CreatedOn);
            this.Map(x => x.CreatedBy);
            this.Map(x => x.Deleted);
            this.Map(x => x.Guid);
            // The child row holds the key. Orphans are deleted, and up to 100 of these collections
            // are fetched in one query. The same settings apply to the next set.
            this.HasMany<EmailContent>(x => x.EmailContents).AsSet().Inverse().Cascade.AllDeleteOrphan().BatchSize(100).Cache.ReadWrite();
            this.HasMany<EmailProfileInformation>(x => x.EmailProfileInformations).AsSet().Inverse().Cascade.AllDeleteOrphan().BatchSize(100).Cache.ReadWrite();
        }
    }
}
