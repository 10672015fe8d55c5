/*
 * Every override resolves an item id through Find, which builds a Node from a fresh ManualObjects
 * on each call. Find checks the two fixed roots, then stores, catalogs, categories and products,
 * and last the templates and their fields. A Node's Children and Fields are delegates, so an
 * entity's relations and properties are read only by the calls that ask for them. Template ids and
 * built-in field ids come from NamedId, so the Name and SKU field ids of a template and of its
 * items come out equal without any stored mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Sitecore;
using Sitecore.Collections;
using Sitecore.Data;
using Sitecore.Globalization;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Sitecore.Extensions;
using ZenvaLix.Sitecore.SitecoreDataProvider.Impl.TemplateBuilders;

namespace ZenvaLix.Sitecore.SitecoreDataProvider
{
    /// <summary>
    /// The shop's catalog as items, read from ZenvaLix on every call: /sitecore/ZenvaLix holds the stores, a store its
    /// catalogs, a catalog its top categories, a category its subcategories and products. Stores, catalogs and
    /// categories without a definition have a template each; a category with a definition and a product take the
    /// template of their definition, whose fields are the built-in ones (Name, and a product's SKU) and the definition's
    /// fields. The templates are items under /sitecore/templates/ZenvaLix. The catalog's values are not versioned: an item
    /// has one version, in the language "en".
    /// </summary>
    public class DataProviderMasterDatabase : DataProviderAllDatabases
    {
        /// <summary>
        /// The first and third ids are parents to which this provider only adds one child each; the
        /// second and fourth are its own roots, which Find builds.
        /// </summary>
        private static readonly Guid SitecoreRoot = new Guid("{11111111-1111-1111-1111-111111111111}");
        private static readonly Guid ZenvaLixRoot = new Guid("{3806A967-DD30-421F-A835-7D8DE80054B9}");
        private static readonly Guid SitecoreTemplateLocationRoot = new Guid("{B29EE504-861C-492F-95A3-0D890B6FCA09}");
        private static readonly Guid ZenvaLixTemplateLocationRoot = new Guid("{A3585578-10F9-48F3-AFE4-B568AB275A6F}");
        /// <summary>
        /// These are hashed from fixed names, so the three plain templates keep the same ids across
        /// restarts and servers.
        /// </summary>
        private static readonly Guid StoreTemplate = NamedId("Store");
        private static readonly Guid CatalogTemplate = NamedId("Catalog");
        private static readonly Guid CategoryTemplate = NamedId("Category");

        /// <summary>
        /// One resolved item; Children and Fields default to empty, so products, roots and template
        /// fields can leave them unset and still return an empty sequence.
        /// </summary>
        private class Node
        {
            public Guid Id;
            public string Name;
            public Guid ParentId;
            public Guid TemplateId;
            public Func<IEnumerable<Guid>> Children = () => new Guid[0];
            public Func<IEnumerable<KeyValuePair<Guid, string>>> Fields = () => new KeyValuePair<Guid, string>[0];
        }

        /// <summary>
        /// A template with its fields in order: Name, any other built-in field, then the
        /// definition's fields.
        /// </summary>
        private class TemplateNode
        {
            public Guid Id;
            public string Name;
            public List<KeyValuePair<Guid, string>> Fields;
        }

        /// <summary>
        /// Returns a new instance on each read; Find takes one, and its delegates keep using that
        /// same instance.
        /// </summary>
        private static ManualObjects Objects
        {
            get { return new ManualObjects(ObjectFactory.Instance); }
        }

        public override ItemDefinition GetItemDefinition(ID itemId, CallContext context)
        {
            var node = Find(itemId.Guid);
            // The branch is always ID.Null; the name and template come from the node.
            return node == null ? null : new ItemDefinition(itemId, node.Name, new ID(node.TemplateId), ID.Null);
        }

        public override VersionUriList GetItemVersions(ItemDefinition itemDefinition, CallContext context)
        {
            // Unknown ids give null; every known item, template or template field gets the single
            // version 1 in "en".
            if (Find(itemDefinition.ID.Guid) == null)
                return null;
            return new VersionUriList { new VersionUri(Language.Parse("en"), new global::Sitecore.Data.Version(1)) };
        }

        public override FieldList GetItemFields(ItemDefinition itemDefinition, VersionUri version, CallContext context)
        {
            var node = Find(itemDefinition.ID.Guid);
            if (node == null)
                return null;

            // A property stored once per culture keeps its first value.
            var fields = new FieldList();
            // Fields() runs here, so the properties are read now; a category or product yields
            // Name (and SKU) first, then one value per property whose definition field is set.
            foreach (var field in node.Fields())
                fields.SafeAdd(new ID(field.Key), field.Value);
            return fields;
        }

        /// <summary>
        /// The catalog's root is a child of /sitecore, its templates' folder a child of /sitecore/templates.
        /// </summary>
        public override IDList GetChildIDs(ItemDefinition itemDefinition, CallContext context)
        {
            var ids = new IDList();
            // These two ids belong to items this provider does not build; it only contributes one
            // child to each.
            if (itemDefinition.ID.Guid == SitecoreRoot)
                ids.Add(new ID(ZenvaLixRoot));
            else if (itemDefinition.ID.Guid == SitecoreTemplateLocationRoot)
                ids.Add(new ID(ZenvaLixTemplateLocationRoot));
            else
            {
                var node = Find(itemDefinition.ID.Guid);
                // Gives null, not an empty list, for an id that Find doesn't know.
                if (node == null)
                    return null;
                // Distinct drops any id that the Children sequence yields more than once.
                ids.AddRange(node.Children().Distinct().Select(x => new ID(x)));
            }
            return ids;
        }

        public override bool HasChildren(ItemDefinition itemDefinition, CallContext context)
        {
            // Builds the whole child list just to count it; a null list counts as no children.
            var children = GetChildIDs(itemDefinition, context);
            return children != null && children.Count > 0;
        }

        public override ID GetParentID(ItemDefinition itemDefinition, CallContext context)
        {
            var node = Find(itemDefinition.ID.Guid);
            // A product in no category has the parent Guid.Empty, which is returned as an ID
            // rather than as null.
            return node == null ? null : new ID(node.ParentId);
        }

        public override IdCollection GetTemplateItemIds(CallContext context)
        {
            var ids = new IdCollection();
            // Enumerates Templates, which reads the definitions through a new ManualObjects.
            ids.AddRange(Templates(Objects).Select(x => new ID(x.Id)));
            return ids;
        }

        private static Node Find(Guid id)
        {
            var objects = Objects;
            // Checked in this order, and the first match wins; the root's children are the
            // non-deleted stores, read only when Children() is called.
            if (id == ZenvaLixRoot)
                return new Node { Id = id, Name = "ZenvaLix", ParentId = SitecoreRoot, TemplateId = TemplateIDs.Folder.Guid,
                    Children = () => objects.ProductCatalogGroups.Select().Where(x => !x.Deleted).ToList().Select(x => x.Guid) };
            if (id == ZenvaLixTemplateLocationRoot)
                return new Node { Id = id, Name = "ZenvaLix", ParentId = SitecoreTemplateLocationRoot, TemplateId = TemplateIDs.TemplateFolder.Guid,
                    Children = () => Templates(objects).Select(x => x.Id) };

            // SingleOrDefault allows at most one store with this id; the catalog, category and
            // product lookups below follow the same rule.
            var store = objects.ProductCatalogGroups.SingleOrDefault(x => x.Guid == id);
            if (store != null)
                return new Node { Id = id, Name = store.Name, ParentId = ZenvaLixRoot, TemplateId = StoreTemplate,
                    Children = () => store.ProductCatalogs.Where(x => !x.Deleted).Select(x => x.Guid),
                    Fields = () => BuiltIn(StoreTemplate, store.Name) };

            var catalog = objects.ProductCatalog.SingleOrDefault(x => x.Guid == id);
            // A catalog's children are its non-deleted categories that have no parent category.
            if (catalog != null)
                return new Node { Id = id, Name = catalog.Name, ParentId = catalog.ProductCatalogGroup.Guid, TemplateId = CatalogTemplate,
                    Children = () => catalog.Categories.Where(x => x.ParentCategory == null && !x.Deleted).Select(x => x.Guid),
                    Fields = () => BuiltIn(CatalogTemplate, catalog.Name) };

            var category = objects.Category.SingleOrDefault(x => x.Guid == id);
            if (category != null)
            {
                // A category without a definition uses the shared Category template; a category
                // with one uses the template hashed from its definition's id.
                var template = category.Definition == null ? CategoryTemplate : DefinitionTemplate(category.Definition);
                // The parent is the parent category, or the catalog for a top category; the
                // children are the non-deleted subcategories followed by the category's products.
                return new Node { Id = id, Name = category.Name, TemplateId = template,
                    ParentId = category.ParentCategory != null ? category.ParentCategory.Guid : category.ProductCatalog.Guid,
                    Children = () => category.Categories.Where(x => !x.Deleted).Select(x => x.Guid).Concat(category.Products.Select(x => x.Guid)),
                    Fields = () => BuiltIn(template, category.Name).Concat(category.CategoryProperties
                        .Where(x => x.DefinitionField != null).Select(x => Pair(x.DefinitionField.Guid, x.Value))) };
            }

            var product = objects.Products.SingleOrDefault(x => x.Guid == id);
            if (product != null)
            {
                var template = ProductTemplate(product.ProductDefinition);
                // The parent is the category of the first category relation, or Guid.Empty when
                // the product has none.
                var parent = product.CategoryProductRelations.Select(x => x.Category).FirstOrDefault();
                // Name and SKU use the definition template's built-in ids; each property that has
                // a definition field follows, keyed by that field's guid.
                return new Node { Id = id, Name = product.Name, TemplateId = template, ParentId = parent == null ? Guid.Empty : parent.Guid,
                    Fields = () => BuiltIn(template, product.Name, product.Sku).Concat(product.ProductProperties
                        .Where(x => x.ProductDefinitionField != null).Select(x => Pair(x.ProductDefinitionField.Guid, x.Value))) };
            }

            // Templates come last, so a template or template-field id is found only after every
            // entity lookup has missed.
            foreach (var template in Templates(objects))
            {
                if (template.Id == id)
                    return new Node { Id = id, Name = template.Name, ParentId = ZenvaLixTemplateLocationRoot, TemplateId = TemplateIDs.Template.Guid,
                        Children = () => template.Fields.Select(x => x.Key) };
                // A template field is a child of its template and is named by the field name; the
                // first template holding the id wins.
                if (template.Fields.Any(x => x.Key == id))
                    return new Node { Id = id, Name = template.Fields.First(x => x.Key == id).Value, ParentId = template.Id, TemplateId = TemplateIDs.TemplateField.Guid };
            }
            // Nothing matched the id in any of the lookups above.
            return null;
        }

        /// <summary>The templates, each with its fields (id and name).</summary>
        private static IEnumerable<TemplateNode> Templates(ManualObjects objects)
        {
            yield return Template(StoreTemplate, "Store", null);
            yield return Template(CatalogTemplate, "Catalog", null);
            yield return Template(CategoryTemplate, "Category", null);
            // Each category definition the predicate picks becomes a template with its non-deleted
            // fields; ToList reads them all before the first of these yields.
            foreach (var definition in objects.Definitions.Select(x => x.DefinitionType.Name == Constants.Definitions.DefinitionTypes.Category && !x.Deleted).ToList())
                yield return Template(DefinitionTemplate(definition), definition.Name,
                    definition.DefinitionFields.Where(x => !x.Deleted).Select(x => Pair(x.Guid, x.Name)));
            // Every product definition gets a template with the extra built-in SKU field, so a
            // product's SKU value has a template field to match.
            foreach (var definition in objects.ProductDefinition.Select().ToList())
                yield return Template(ProductTemplate(definition), definition.Name,
                    definition.ProductDefinitionFields.Where(x => !x.Deleted).Select(x => Pair(x.Guid, x.Name)), "SKU");
        }

        private static TemplateNode Template(Guid id, string name, IEnumerable<KeyValuePair<Guid, string>> fields, params string[] builtIn)
        {
            // Built-in field ids hash the template id with the field name; for example, the Store
            // template's Name field is NamedId(StoreTemplate, "Name"), which BuiltIn computes
            // again for item values.
            return new TemplateNode { Id = id, Name = name, Fields = new[] { "Name" }.Concat(builtIn).Select(x => Pair(NamedId(id, x), x))
                .Concat(fields ?? new KeyValuePair<Guid, string>[0]).ToList() };
        }

        private static IEnumerable<KeyValuePair<Guid, string>> BuiltIn(Guid template, string name, string sku = null)
        {
            // This must hash the same template id and field name as Template does, or the value
            // would not line up with the template's field.
            yield return Pair(NamedId(template, "Name"), name);
            if (sku != null)
                yield return Pair(NamedId(template, "SKU"), sku);
        }

        private static Guid DefinitionTemplate(Definition definition)
        {
            // The different prefixes keep a category definition and a product definition that
            // share an Id apart: "ZenvaLix/Definition/5" and "ZenvaLix/ProductDefinition/5" hash
            // differently.
            return NamedId("Definition", definition.Id);
        }

        private static Guid ProductTemplate(ProductDefinition definition)
        {
            return NamedId("ProductDefinition", definition.Id);
        }

        private static KeyValuePair<Guid, string> Pair(Guid id, string value)
        {
            return new KeyValuePair<Guid, string>(id, value);
        }

        /// <summary>The same id for the same names every time: the ids of the templates and their built-in fields.</summary>
        private static Guid NamedId(params object[] names)
        {
            // MD5's 16-byte hash fills a Guid exactly; NamedId("Store") hashes the UTF-8 bytes of
            // "ZenvaLix/Store", and a Guid argument is joined in its default lowercase hyphenated
            // form.
            using (var md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("ZenvaLix/" + string.Join("/", names))));
        }
    }
}
