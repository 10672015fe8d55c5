// Stands in for the Sitecore kernel's database and its data providers (Sitecore.Data.Database,
// Sitecore.Data.DataProviders.DataProvider): a database asks its providers, in the order of the configuration, for an
// item's definition, versions, fields and parent (the first that answers), for its child ids (all of them), and for the
// templates and template items. The items it has read stay in its cache "{name}[items]", its templates in
// "{name}[templates]", until the cache is cleared. The host's own items (the root, templates, system, media library) come
// from the configuration's <items>, as the host's SQL database would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Sitecore.Caching;
using Sitecore.Collections;
using Sitecore.Data.DataProviders;
using Sitecore.Data.Items;
using Sitecore.Data.Templates;
using Sitecore.Globalization;

namespace Sitecore.Data
{
    public class Database
    {
        private readonly List<DataProvider> _providers = new List<DataProvider>();
        private readonly Cache _items;
        private readonly Cache _templates;

        public Database(string name)
        {
            Name = name;
            _items = new Cache(name + "[items]");
            _templates = new Cache(name + "[templates]");
        }

        public string Name { get; private set; }

        public void AddDataProvider(DataProvider provider)
        {
            _providers.Add(provider);
        }

        private CallContext NewContext()
        {
            return new CallContext(new DataManager(this), _providers.Count);
        }

        private T First<T>(Func<DataProvider, CallContext, T> call) where T : class
        {
            return _providers.Select(x => call(x, NewContext())).FirstOrDefault(x => x != null);
        }

        public Item GetItem(ID id)
        {
            var item = (Item)_items.GetValue(id);
            if (item != null)
                return item;

            var definition = First((x, c) => x.GetItemDefinition(id, c));
            if (definition == null)
                return null;
            var versions = First((x, c) => x.GetItemVersions(definition, c)) ?? new VersionUriList();
            var version = versions.LastOrDefault(x => x.Language.Name == Context.Language.Name) ?? versions.LastOrDefault();
            var fields = version == null ? null : First((x, c) => x.GetItemFields(definition, version, c));
            item = new Item(definition, fields ?? new FieldList(), this);
            _items.Add(id, item);
            return item;
        }

        /// <summary>An item by its id or by its path from the root, e.g. "/sitecore/content/home" (names case-blind).</summary>
        public Item GetItem(string path)
        {
            ID id;
            if (ID.TryParse(path, out id))
                return GetItem(id);

            var names = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var item = GetItem(ItemIDs.RootID);
            if (item == null || names.Length == 0 || !string.Equals(item.Name, names[0], StringComparison.OrdinalIgnoreCase))
                return null;
            foreach (var name in names.Skip(1))
            {
                item = item.Children.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (item == null)
                    return null;
            }
            return item;
        }

        internal IEnumerable<Item> GetChildren(Item item)
        {
            return _providers.SelectMany(x => (IEnumerable<ID>)x.GetChildIDs(item.Definition, NewContext()) ?? new ID[0])
                .Distinct().ToList().Select(GetItem).Where(x => x != null);
        }

        internal Item GetParent(Item item)
        {
            var id = First((x, c) => x.GetParentID(item.Definition, c));
            return id == null || id.Equals(ID.Null) ? null : GetItem(id);
        }

        /// <summary>
        /// A template: those the providers build themselves and those built from the template items they list (a
        /// template item's fields are its descendants made from the "Template field" template). The templates are read
        /// again when one is asked for that they don't hold.
        /// </summary>
        public Template GetTemplate(ID templateId)
        {
            var templates = (Dictionary<ID, Template>)_templates.GetValue(Name);
            if (templates == null || !templates.ContainsKey(templateId))
            {
                templates = new Dictionary<ID, Template>();
                foreach (var provider in _providers)
                {
                    foreach (var template in provider.GetTemplates(NewContext()) ?? new TemplateCollection())
                        templates[template.ID] = template;
                    foreach (var item in (provider.GetTemplateItemIds(NewContext()) ?? new IdCollection()).Select(GetItem).Where(x => x != null))
                        templates[item.ID] = new Template(item.ID, item.Name, TemplateFields(item).ToArray());
                }
                _templates.Add(Name, templates);
            }

            Template found;
            return templates.TryGetValue(templateId, out found) ? found : null;
        }

        private static IEnumerable<TemplateField> TemplateFields(Item item)
        {
            return item.Children.SelectMany(x => x.TemplateID.Equals(TemplateIDs.TemplateField)
                ? new[] { new TemplateField(x.ID, x.Name) }
                : TemplateFields(x));
        }
    }
}

namespace Sitecore.Data.DataProviders
{
    public abstract class DataProvider
    {
        public virtual ItemDefinition GetItemDefinition(ID itemId, CallContext context)
        {
            return null;
        }

        public virtual VersionUriList GetItemVersions(ItemDefinition itemDefinition, CallContext context)
        {
            return null;
        }

        public virtual FieldList GetItemFields(ItemDefinition itemDefinition, VersionUri versionUri, CallContext context)
        {
            return null;
        }

        public virtual IDList GetChildIDs(ItemDefinition itemDefinition, CallContext context)
        {
            return null;
        }

        public virtual bool HasChildren(ItemDefinition itemDefinition, CallContext context)
        {
            return false;
        }

        public virtual ID GetParentID(ItemDefinition itemDefinition, CallContext context)
        {
            return null;
        }

        public virtual IdCollection GetTemplateItemIds(CallContext context)
        {
            return null;
        }

        public virtual TemplateCollection GetTemplates(CallContext context)
        {
            return null;
        }

        public virtual bool SaveItem(ItemDefinition itemDefinition, ItemChanges changes, CallContext context)
        {
            return false;
        }
    }

    /// <summary>
    /// The host's own items, from the configuration's &lt;items&gt;: &lt;item id name template&gt; elements nested as the
    /// tree, each with its &lt;field id&gt;value&lt;/field&gt; values, in one version of the language "en".
    /// </summary>
    internal class ConfigurationItems : DataProvider
    {
        private readonly Dictionary<ID, XmlElement> _items = new Dictionary<ID, XmlElement>();

        public ConfigurationItems(XmlNode items)
        {
            if (items == null)
                return;
            foreach (XmlElement item in items.SelectNodes(".//item"))
                _items[ID.Parse(item.GetAttribute("id"))] = item;
        }

        private XmlElement Find(ID id)
        {
            XmlElement item;
            return id != null && _items.TryGetValue(id, out item) ? item : null;
        }

        private static ID Id(XmlElement item, string attribute)
        {
            var value = item.GetAttribute(attribute);
            return value.Length == 0 ? ID.Null : ID.Parse(value);
        }

        public override ItemDefinition GetItemDefinition(ID itemId, CallContext context)
        {
            var item = Find(itemId);
            return item == null ? null : new ItemDefinition(itemId, item.GetAttribute("name"), Id(item, "template"), ID.Null);
        }

        public override VersionUriList GetItemVersions(ItemDefinition itemDefinition, CallContext context)
        {
            return Find(itemDefinition.ID) == null ? null : new VersionUriList { new VersionUri(Language.Parse("en"), new Version(1)) };
        }

        public override FieldList GetItemFields(ItemDefinition itemDefinition, VersionUri versionUri, CallContext context)
        {
            var item = Find(itemDefinition.ID);
            if (item == null)
                return null;
            var fields = new FieldList();
            foreach (XmlElement field in item.SelectNodes("field"))
                fields.Add(Id(field, "id"), field.InnerText);
            return fields;
        }

        public override IDList GetChildIDs(ItemDefinition itemDefinition, CallContext context)
        {
            var item = Find(itemDefinition.ID);
            if (item == null)
                return null;
            var ids = new IDList();
            ids.AddRange(item.SelectNodes("item").Cast<XmlElement>().Select(x => Id(x, "id")));
            return ids;
        }

        public override ID GetParentID(ItemDefinition itemDefinition, CallContext context)
        {
            var item = Find(itemDefinition.ID);
            return item == null ? null : item.ParentNode.Name == "item" ? Id((XmlElement)item.ParentNode, "id") : ID.Null;
        }

        public override IdCollection GetTemplateItemIds(CallContext context)
        {
            var ids = new IdCollection();
            ids.AddRange(_items.Where(x => Id(x.Value, "template").Equals(TemplateIDs.Template)).Select(x => x.Key));
            return ids;
        }
    }
}
