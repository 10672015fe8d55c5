/*
 * Maps EmailContent as a cached entry for one culture, which must link to both an email profile
 * and an email type.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class EmailContentMap : BaseClassMap<EmailContent>
    {
        public EmailContentMap()
        {
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id((x => x.EmailContentId));
            this.Map(x => x.CultureCode).Not.Nullable();
            this.Map(x => x.Subject);
            // NHibernate writes ContentId as given and does not read it back from the database.
            this.Map(x => x.ContentId).Generated.Never();
            this.Map(x => x.Guid);
            this.References(x => x.EmailProfile).Cascade.SaveUpdate().Not.Nullable();
            this.References(x => x.EmailType).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
