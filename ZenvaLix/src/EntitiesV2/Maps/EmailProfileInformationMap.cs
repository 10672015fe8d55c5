/*
 * Maps EmailProfileInformation, the sender details for one profile and email type pair. The from
 * name and from address are required, while the cc and bcc addresses are optional.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class EmailProfileInformationMap : BaseClassMap<EmailProfileInformation>
    {
        public EmailProfileInformationMap()
        {
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id(x => x.EmailProfileInformationId);
            this.Map(x => x.FromName).Not.Nullable();
            this.Map(x => x.FromAddress).Not.Nullable();
            this.Map(x => x.CcAddress);
            this.Map(x => x.BccAddress);
            this.Map(x => x.Guid);
            // Saving this row also saves or updates its profile and type, and neither foreign key
            // may be null.
            this.References(x => x.EmailProfile).Cascade.SaveUpdate().Not.Nullable();
            this.References(x => x.EmailType).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
