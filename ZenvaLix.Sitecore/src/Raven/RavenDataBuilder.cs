/*
 * Extends the master-database data provider so that each successful field read also writes the
 * result into RavenDB. GetItemFields takes the fields from the base provider and hands them to
 * UpdateRaven. UpdateRaven loads the stored UcItem for that id or builds a new one, replaces any
 * version with the same language and number with a fresh copy of the fields, and saves the whole
 * document. Loading and saving each open and dispose their own session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitecore;
using Sitecore.Configuration;
using Sitecore.Data;
using Sitecore.Data.DataProviders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search.RavenDB;
using ZenvaLix.Sitecore.Documents;
using ZenvaLix.Sitecore.Extensions;
using ZenvaLix.Sitecore.SitecoreDataProvider;

namespace ZenvaLix.Sitecore.Raven
{
    public class RavenDataBuilder : DataProviderMasterDatabase
    {
        public override FieldList GetItemFields(ItemDefinition item, VersionUri version, CallContext context)
        {
            var itemFields = base.GetItemFields(item, version, context);

            // A null result from the base provider means there is nothing to copy, so RavenDB is
            // left unchanged.
            if (itemFields != null)
            {
                UpdateRaven(item, version, itemFields, context);
            }

            return itemFields;
        }

        private void UpdateRaven(ItemDefinition itemDefinition, VersionUri version, FieldList fields,
            CallContext context)
        {
            var item = LoadItem(itemDefinition.ID.Guid);
            item = BuildNewItemIfNeeded(itemDefinition, item, context);

            var newVersion = BuildNewVersion(version, fields);

            // Removing first keeps one entry per language and version number; without it, each
            // read would add another copy of the same version.
            RemoveExistingVersionIfPresent(version, item);

            item.Versions.Add(newVersion);
            StoreItem(item);
        }

        private void RemoveExistingVersionIfPresent(VersionUri version, UcItem item)
        {
            // Matches on both language name and version number, for example "en" with version 2.
            var legacyVersion = item.Versions.FirstOrDefault(x => x.Language == version.Language.Name && x.Version == version.Version.Number);
            if (legacyVersion != null)
            {
                item.Versions.Remove(legacyVersion);
            }
        }

        private UcVersionUri BuildNewVersion(VersionUri version, FieldList fields)
        {
            var newVersion = new UcVersionUri
            {
                Language = version.Language.Name,
                Version = version.Version.Number,
                FieldList = new List<KeyValuePair<Guid, string>>()
            };

            // Every field id in the list is copied together with its raw string value.
            foreach (var fieldId in fields.GetFieldIDs())
            {
                newVersion.FieldList.Add(new KeyValuePair<Guid, string>(fieldId.Guid, fields[fieldId]));
            }
            return newVersion;
        }

        private UcItem BuildNewItemIfNeeded(ItemDefinition itemDefinition, UcItem item, CallContext context)
        {
            if (item != null)
            {
                return item;
            }
            item = new UcItem()
            {
                Id = itemDefinition.ID.Guid,
                Name = itemDefinition.Name,
                ParentId = base.GetParentID(itemDefinition, new CallContext(context.DataManager, context.ProviderCount)).Guid,
                BranchId = itemDefinition.BranchId.Guid,
                TemplateId = itemDefinition.TemplateID.Guid,
                Versions = new List<UcVersionUri>()
            };

            return item;
        }

        private UcItem LoadItem(Guid id)
        {
            var store = ObjectFactory.Instance.Resolve<IRavenDbStoreProvider>().GetStore();

            using (var session = store.OpenSession())
            {
                // A missing document yields null, which BuildNewItemIfNeeded checks before
                // building a new item.
                return session.Load<UcItem>(id);
            }
        }

        private void StoreItem(UcItem item)
        {
            var store = ObjectFactory.Instance.Resolve<IRavenDbStoreProvider>().GetStore();

            using (var session = store.OpenSession())
            {
                session.Store(item);
                // Nothing is written to the store until SaveChanges runs.
                session.SaveChanges();
            }
        }
    }
}
