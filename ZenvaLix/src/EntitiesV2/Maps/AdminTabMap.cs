/*
 * Maps AdminTab into the same cached backend region as AdminPage, with a required virtual path and
 * a required link back to its page.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class AdminTabMap : BaseClassMap<AdminTab>
    {
        public AdminTabMap()
        {
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.Backend);
            this.Id((x => x.AdminTabId));
            this.Map(x => x.VirtualPath).Not.Nullable();
            this.Map(x => x.SortOrder);
            this.Map(x => x.MultiLingual);
            this.Map(x => x.ResouceKey);
            this.Map(x => x.HasSaveButton);
            this.Map(x => x.HasDeleteButton);
            this.Map(x => x.Enabled);
            this.Map(x => x.Guid);
            // Saving a tab also saves or updates its page, and a tab cannot be stored without one.
            this.References(x => x.AdminPage).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
