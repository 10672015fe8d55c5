using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class EmailTypeMap : BaseClassMap<EmailType>
    {
        public EmailTypeMap()
        {
            this.Cache.ReadWrite();
            // Types are cached read-write in TransactionFoundation.
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id((x => x.EmailTypeId));
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.Description);
            this.Map(x => x.CreatedOn);
            this.Map(x => x.CreatedBy);
            this.Map(x => x.ModifiedOn);
            this.Map(x => x.ModifiedBy);
            this.Map(x => x.Deleted);
            this.Map(x => x.Guid);
            // Only save and update cascade to parameters, so deleting a type removes link rows in
            // zenvaLix_EmailTypeParameter but keeps the parameters. Batches load 500.
            this.HasManyToMany(x => (IEnumerable<EmailParameter>)x.EmailParameters).AsSet().Cascade.SaveUpdate().Table("zenvaLix_EmailTypeParameter").BatchSize(500).Cache.ReadWrite();
        }
    }
}
