/*
 * Maps AdminPage with read-write second-level caching in the backend region, and the page owns its
 * set of tabs.
 */
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class AdminPageMap : BaseClassMap<AdminPage>
    {
        public AdminPageMap()
        {
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.Backend);
            this.Id((x => x.AdminPageId));
            this.Map(x => x.FullName);
            this.Map(x => x.ActiveTab);
            this.Map(x => x.Guid);
            // Cascade All saves, updates and deletes the tabs together with the page, and the tab
            // collection is cached too.
            this.HasMany<AdminTab>(x => (IEnumerable<AdminTab>)x.AdminTabs).AsSet().Cascade.All().Cache.ReadWrite();
        }
    }
}
