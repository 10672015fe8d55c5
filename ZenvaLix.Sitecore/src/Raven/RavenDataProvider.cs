/*
 * Serves Sitecore items from UcItem documents in RavenDB. Every item lookup goes through GetItem,
 * which checks a set of ids already known to be absent, then the in-memory ItemCache, and then
 * loads the document and records the outcome. GetChildIDs attaches the stored tree at fixed
 * points: three hard-coded parent ids each report one fixed child id. Any other parent's children
 * come from the cache or, on a miss, from a ParentId query whose results are cached. Definitions,
 * versions, fields and parent ids are all built from the cached UcItem, while SaveItem and
 * GetTemplates supply nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitecore;
using Sitecore.Collections;
using Sitecore.Data;
using Sitecore.Data.DataProviders;
using Sitecore.Data.Items;
using Sitecore.Data.Templates;
using Sitecore.Globalization;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.RavenDB;
using ZenvaLix.Sitecore.Documents;
using ZenvaLix.Sitecore.Extensions;
using ZenvaLix.Sitecore.SitecoreDataProvider;

namespace ZenvaLix.Sitecore.Raven
{
    public class RavenDataProvider : DataProviderAllDatabases
    {
        protected ILoggingService LoggingService { get; set; }

        protected ItemCache Cache { get; set; }
        protected HashSet<Guid> OurItemIds { get; set; }
        /// <summary>
        /// Ids whose documents were not found. Once an id is here, GetItem answers null without
        /// querying again for the life of this provider.
        /// </summary>
        protected HashSet<Guid> NotOurItemsIds { get; set; }

        /// <summary>
        /// These fixed ids are used only by GetChildIDs to attach the stored tree.
        /// </summary>
        private Guid SitecoreRoot
        {
            get { return new Guid("{11111111-1111-1111-1111-111111111111}"); }
        }

        private Guid ZenvaLixRoot
        {
            get { return new Guid("{3806A967-DD30-421F-A835-7D8DE80054B9}"); }
        }

        private Guid SitecoreSystemRoot
        {
            get { return new Guid("{13D6D6C6-C50B-4BBD-B331-2B04F1A58F21}"); }
        }

        private Guid ZenvaLixSystemRoot
        {
            get { return new Guid("{8E53881D-555E-4B05-BC40-ADF4D23167C6}"); }
        }

        private Guid SitecoreTemplateLocationRoot
        {
            get { return new Guid("{B29EE504-861C-492F-95A3-0D890B6FCA09}"); }
        }

        private Guid ZenvaLixTemplateLocationRoot
        {
            get { return new Guid("{A3585578-10F9-48F3-AFE4-B568AB275A6F}"); }
        }

        public RavenDataProvider()
        {
            LoggingService = new LoggingService();
            // 1024 is the queue limit passed to ItemCache, shared by item and child lookups.
            Cache = new ItemCache(1024);
            OurItemIds = new HashSet<Guid>();
            NotOurItemsIds = new HashSet<Guid>();
        }

        public override ItemDefinition GetItemDefinition(ID itemId, CallContext context)
        {
            var item = GetItem(itemId.Guid);

            if (item != null)
            {
                // Name, template and branch come straight from the stored document.
                return new ItemDefinition(new ID(item.Id), item.Name, new ID(item.TemplateId), new ID(item.BranchId));
            }

            return null;
        }

        public override VersionUriList GetItemVersions(ItemDefinition itemDefinition, CallContext context)
        {
            var item = GetItem(itemDefinition.ID.Guid);

            if (item != null)
            {
                var versions = new VersionUriList();

                foreach (var version in item.Versions)
                {
                    // Each stored language name is parsed back into a Language and paired with its
                    // version number.
                    versions.Add(new VersionUri(Language.Parse(version.Language), new global::Sitecore.Data.Version(version.Version)));
                }

                return versions;
            }

            return null;
        }

        public override FieldList GetItemFields(ItemDefinition itemDefinition, VersionUri versionUri, CallContext context)
        {
            var item = GetItem(itemDefinition.ID.Guid);

            if (item != null)
            {
                // Only a version matching both the language name and the version number supplies
                // fields; otherwise the method returns null.
                var version = item.Versions.FirstOrDefault(v => v.Language == versionUri.Language.Name && v.Version == versionUri.Version.Number);

                if (version != null)
                {
                    var fieldList = new FieldList();

                    foreach (var field in version.FieldList)
                    {
                        fieldList.SafeAdd(new ID(field.Key), field.Value);
                    }

                    return fieldList;
                }
            }

            return null;
        }

        public override IDList GetChildIDs(ItemDefinition itemDefinition, CallContext context)
        {
            // For these three parents, only the mapped id is returned, and neither the cache nor
            // the database is consulted. For example, asking for the children of SitecoreRoot
            // yields just ZenvaLixRoot.
            if (itemDefinition.ID.Guid == SitecoreRoot)
            {
                var root = new IDList();
                root.Add(new ID(ZenvaLixRoot));
                return root;
            }

            if (itemDefinition.ID.Guid == SitecoreSystemRoot)
            {
                var root = new IDList();
                root.Add(new ID(ZenvaLixSystemRoot));
                return root;
            }

            if (itemDefinition.ID.Guid == SitecoreTemplateLocationRoot)
            {
                var root = new IDList();
                root.Add(new ID(ZenvaLixTemplateLocationRoot));
                return root;
            }

            var children = (Cache.LookupChildIds(itemDefinition.ID.Guid));
            if (children != null)
            {
                return ConvertToIDList(children);
            }

            // Checking the item first means an unknown parent returns null instead of running a
            // children query.
            var item = GetItem(itemDefinition.ID.Guid);

            if (item == null)
            {
                return null;
            }

            // The query stores a list even when it finds nothing. An item with no children
            // therefore gets an empty list here, and later calls are answered from the cache until
            // that entry is evicted.
            LoadAllChildrenFromDatabase(itemDefinition.ID.Guid);
            children = (Cache.LookupChildIds(itemDefinition.ID.Guid));
            if (children != null)
            {
                return ConvertToIDList(children);
            }

            return null;
        }

        private IDList ConvertToIDList(IEnumerable<Guid> children)
        {
            var ids = new IDList();
            // Distinct removes ids that repeated StoreChildren calls for the same parent appended
            // more than once.
            foreach (var guid in children.Distinct())
            {
                ids.Add(new ID(guid));
            }

            return ids;
        }

        public override bool HasChildren(ItemDefinition itemDefinition, CallContext context)
        {
            // This goes through GetChildIDs, so it can trigger the same database query and cache
            // fill; both null and an empty list mean no children.
            var children = GetChildIDs(itemDefinition, context);

            return children != null && children.Count > 0;
        }

        public override ID GetParentID(ItemDefinition itemDefinition, CallContext context)
        {
            var item = GetItem(itemDefinition.ID.Guid);

            if (item != null)
            {
                // The parent id is returned from the stored document without checking that the
                // parent exists.
                return new ID(item.ParentId);
            }

            return null;
        }

        public override IdCollection GetTemplateItemIds(CallContext context)
        {
            var store = ObjectFactory.Instance.Resolve<IRavenDbStoreProvider>().GetStore();

            using (var session = store.OpenSession())
            {
                // Only documents whose TemplateId equals this fixed id are reported as template
                // items.
                Guid templateGuid = new Guid("AB86861A-6030-46C5-B394-E8F99E8B87DB");

                var items = session.Query<UcItem>().Where(i => i.TemplateId == templateGuid)
                    .Select(i => new { i.Id });

                var idCollection = new IdCollection();

                foreach (var item in items)
                {
                    idCollection.Add(new ID(item.Id));
                    LoggingService.Log<RavenDataProvider>("Added template item id : " + item);
                }

                return idCollection;
            }
        }

        public override TemplateCollection GetTemplates(CallContext context)
        {
            // Returns null, so this provider supplies no template collection of its own.
            return null;
        }

        public override bool SaveItem(ItemDefinition itemDefinition, ItemChanges changes, CallContext context)
        {
            // Returns false without writing anything.
            return false;
        }

        protected UcItem GetItem(Guid id)
        {
            // Checked before the cache, so a known miss costs neither a lookup nor a query.
            if (NotOurItemsIds.Contains(id))
            {
                return null;
            }
            var item = Cache.LookupItem(id);
            if (item != null)
            {
                return item;
            }

            item = LoadItemFromDatabase(id);

            if (item != null)
            {
                // A found item is cached and its id recorded; a miss is remembered in
                // NotOurItemsIds instead.
                Cache.StoreItem(item);
                OurItemIds.Add(item.Id);
            }
            else
            {
                NotOurItemsIds.Add(id);
            }

            return item;
        }

        protected UcItem LoadItemFromDatabase(Guid id)
        {
            var store = ObjectFactory.Instance.Resolve<IRavenDbStoreProvider>().GetStore();

            using (var session = store.OpenSession())
            {
                var item = session.Load<UcItem>(id);

                return item;
            }
        }

        private void LoadAllChildrenFromDatabase(Guid guid)
        {
            var store = ObjectFactory.Instance.Resolve<IRavenDbStoreProvider>().GetStore();

            using (var session = store.OpenSession())
            {
                // At most 1024 children are read per parent, and any beyond that are not listed.
                // Each child is also cached through StoreItem, which can evict older entries.
                var children = session.Query<UcItem>().Where(i => i.ParentId == guid).Take(1024).ToList();
                Cache.StoreChildren(guid, children);
            }
        }
    }
}
