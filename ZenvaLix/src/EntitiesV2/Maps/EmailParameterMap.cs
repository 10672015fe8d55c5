/*
 * Maps EmailParameter as a cached row with a required name, global resource key and query-string
 * key. EmailTypeMap links it through zenvaLix_EmailTypeParameter.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class EmailParameterMap : BaseClassMap<EmailParameter>
    {
        public EmailParameterMap()
        {
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id((x => x.EmailParameterId));
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.GlobalResourceKey).Not.Nullable();
            this.Map(x => x.QueryStringKey).Not.Nullable();
            this.Map(x => x.Guid);
        }
    }
}
