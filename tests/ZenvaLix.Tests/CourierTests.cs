/*
 * Deploys store items between two sites with the Umbraco Courier engine. One SiteCopy packs a
 * product and a definition into a shared revision folder. A second SiteCopy extracts that folder,
 * and the outer fact then queries the target database to check each link by Guid. Values cross
 * between the sites through SiteCopy data: "folder" goes in, and "packed" and "guids" come out of
 * the source, with "guids" passed on to the target. The guids string holds, in order, the product,
 * its product definition, the data type, the definition, its parent and the shop's category. A
 * separate fact checks that ProductItemResolver turns a picker's product ids into Courier
 * dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using umbraco.cms.businesslogic.packager;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Enums;
using Umbraco.Courier.ItemProviders;
using Xunit;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Umbraco7.UaaS.Extractors;
using ZenvaLix.Umbraco7.UaaS.Items;
using ZenvaLix.Umbraco7.UaaS.Resolvers;
using ItemProviderIds = ZenvaLix.Umbraco7.UaaS.Providers.ItemProviderIds;

namespace ZenvaLix.Tests
{
    /// <summary>Umbraco Courier (ZenvaLix.Umbraco7.UaaS) deploying the store's items from one site to another, as its engine does.</summary>
    [Collection("database")]
    public class CourierTests
    {
        /// <summary>A site of its own on a fresh database, whose schema the host's database package action makes.</summary>
        private static void InstallSite()
        {
            // Runs the install package action through the host's packager, as installing the
            // package would, so the site's tables exist before anything is saved.
            SiteCopy.BackOfficeRequest("/umbraco/zenvalix/");
            Assert.True(PackageAction.RunPackageAction("ZenvaLix", "InstallDatabase", helper.parseStringToXmlNode("<Action runat=\"install\" alias=\"InstallDatabase\" />")));
            // Saved first on a fresh database, this definition type is the one
            // DefinitionType.Get(1) and DefinitionTypeId = 1 refer to later.
            new DefinitionType { Name = "Content" }.Save();
        }

        private static void PackFromSource()
        {
            InstallSite();
            var shop = Shop.Create("Courier");
            // An enum data type with one value L, described as Large in en-US, shared by the
            // definition's field and the product definition's field.
            var dataType = new DataType { TypeName = "Enum", DefinitionName = "Size", ValidationExpression = "" };
            var large = new DataTypeEnum { Value = "L" };
            large.AddDescription(new DataTypeEnumDescription { CultureCode = "en-US", DisplayName = "Large" });
            dataType.AddDataTypeEnum(large);
            dataType.Save();
            var parent = new Definition { Name = "Page", Description = "", DefinitionType = DefinitionType.Get(1) };
            parent.Save();
            var definition = new Definition { Name = "Campaign page", Description = "", DefinitionType = DefinitionType.Get(1) };
            definition.AddDefinitionField(new DefinitionField { Name = "Size", DataType = dataType });
            // The parent is never packed directly, so it can only reach the target as a dependency
            // of the definition.
            definition.DefinitionRelations.Add(new DefinitionRelation { Definition = definition, ParentDefinition = parent });
            definition.Save();
            var productDefinition = new ProductDefinition { Name = "Shirt", Guid = Guid.NewGuid() };
            productDefinition.AddProductDefinitionField(new ProductDefinitionField { Name = "Size", DataType = dataType });
            productDefinition.Save();
            var product = new Product { Sku = "SHIRT", Name = "Shirt", ProductDefinition = productDefinition };
            product.AddCategory(shop.Category, 0);
            product.Save();

            // Only the product and the definition are named. The engine must find the product
            // definition, data type and parent definition through their dependencies, which the
            // count of 5 checks.
            var packed = new Engine().Pack((string)SiteCopy.Data("folder"), new[]
            {
                new ItemIdentifier(product.Guid.ToString(), ItemProviderIds.ItemProviderProductId),
                new ItemIdentifier(definition.Guid.ToString(), ItemProviderIds.ItemProviderDefinitionId)
            });
            // AppDomain data is how results leave the site run; the outer fact reads them back
            // through source["packed"] and source["guids"].
            AppDomain.CurrentDomain.SetData("packed", packed.Count);
            // Index order is 0 product, 1 product definition, 2 data type, 3 definition, 4 parent,
            // 5 category; the Split(',') calls below index by it.
            AppDomain.CurrentDomain.SetData("guids", string.Join(",", product.Guid, productDefinition.Guid, dataType.Guid, definition.Guid, parent.Guid, shop.Category.Guid));
        }

        private static void ExtractIntoTarget()
        {
            InstallSite();
            // The category the product is in is the target's own, of the same Guid (categories are not deployed).
            var category = Shop.Create("Target").Category;
            // Index 5 is the source category's Guid, so the extracted product's category link can
            // resolve to this local category.
            category.Guid = Guid.Parse(((string)SiteCopy.Data("guids")).Split(',')[5]);
            category.Save();
            new Engine().Extract((string)SiteCopy.Data("folder"));

            // A definition and a product definition whose parent this site doesn't have yet, deployed twice.
            for (var i = 0; i < 2; i++)
            {
                // A fixed Orphan Guid makes the second pass land on the definition the first pass
                // made, so extraction of an existing item with an unknown parent is covered too.
                new DefinitionExtractor().Extract(new DefinitionItem { Guid = Orphan, DefinitionName = "Orphan", Description = "", DefinitionTypeId = 1, CreatedOn = DateTime.Now, ModifiedOn = DateTime.Now, ParentDefinitions = { Guid.NewGuid() }, Fields = new List<DefinitionFieldItem>() });
                // Each pass uses a fresh random parent Guid that no site has, so the parent can
                // never be found.
                new ProductDefinitionExtractor().Extract(new ProductDefinitionItem { Guid = Orphan, DefinitionName = "Orphan", Description = "", CreatedOn = DateTime.Now, ModifiedOn = DateTime.Now, ParentDefinitions = { Guid.NewGuid() }, Fields = new List<ProductDefinitionFieldItem>() });
            }
        }

        private static readonly Guid Orphan = Guid.Parse("0e4c6f0a-52b1-4a43-9d55-3f1a2b7c9e01");

        [Fact]
        public void Courier_packs_a_product_and_a_definition_with_all_they_need_and_extracts_them_into_another_site_with_their_relations()
        {
            // Two SiteCopy instances, each with its own site and database; they share only the
            // folder set below.
            var source = new SiteCopy("courier_source");
            var target = new SiteCopy("courier_target");
            var folder = source.Root + "revision";
            source["folder"] = target["folder"] = folder;
            source.Run(PackFromSource);
            // The target needs the source's Guids before running, to give its category the same
            // Guid.
            target["guids"] = source["guids"];
            target.Run(ExtractIntoTarget);

            // The product, its product definition, the data type and the two definitions (the parent one through the dependency).
            Assert.Equal(5, source["packed"]);
            var guids = ((string)source["guids"]).Split(',');
            // Each query joins by database ids inside the target but compares Guids, since ids
            // differ between the two sites.
            Assert.Equal(guids[1], target.Query("SELECT d.Guid FROM zenvaLix_Product p JOIN zenvaLix_ProductDefinition d ON d.ProductDefinitionId = p.ProductDefinitionId WHERE p.Guid = '" + guids[0] + "'"));
            Assert.Equal(guids[2], target.Query("SELECT t.Guid FROM zenvaLix_ProductDefinitionField f JOIN zenvaLix_DataType t ON t.DataTypeId = f.DataTypeId JOIN zenvaLix_ProductDefinition d ON d.ProductDefinitionId = f.ProductDefinitionId WHERE d.Guid = '" + guids[1] + "'"));
            Assert.Equal(guids[2], target.Query("SELECT t.Guid FROM zenvaLix_DefinitionField f JOIN zenvaLix_DataType t ON t.DataTypeId = f.DataTypeId JOIN zenvaLix_Definition d ON d.DefinitionId = f.DefinitionId WHERE d.Guid = '" + guids[3] + "'"));
            Assert.Equal(guids[4], target.Query("SELECT p.Guid FROM zenvaLix_DefinitionRelation r JOIN zenvaLix_Definition p ON p.DefinitionId = r.ParentDefinitionId JOIN zenvaLix_Definition d ON d.DefinitionId = r.DefinitionId WHERE d.Guid = '" + guids[3] + "'"));
            // The enum's description travelled with the data type, so its display name is still
            // Large in the target.
            Assert.Equal("Large", target.Query("SELECT x.DisplayName FROM zenvaLix_DataTypeEnumDescription x JOIN zenvaLix_DataTypeEnum e ON e.DataTypeEnumId = x.DataTypeEnumId JOIN zenvaLix_DataType t ON t.DataTypeId = e.DataTypeId WHERE t.Guid = '" + guids[2] + "'"));
            // The product's category relation resolved to the target's own category through the
            // shared Guid.
            Assert.Equal(guids[5], target.Query("SELECT c.Guid FROM zenvaLix_CategoryProductRelation r JOIN zenvaLix_Category c ON c.CategoryId = r.CategoryId JOIN zenvaLix_Product p ON p.ProductId = r.ProductId WHERE p.Guid = '" + guids[0] + "'"));
            // Those whose parent is missing come in without that link.
            Assert.Equal("0", target.Query("SELECT COUNT(*) FROM zenvaLix_DefinitionRelation r JOIN zenvaLix_Definition d ON d.DefinitionId = r.DefinitionId WHERE d.Guid = '" + Orphan + "'"));
            Assert.Equal("0", target.Query("SELECT COUNT(*) FROM zenvaLix_ProductDefinitionRelation r JOIN zenvaLix_ProductDefinition d ON d.ProductDefinitionId = r.ProductDefinitionId WHERE d.Guid = '" + Orphan + "'"));
        }

        [Fact]
        public void The_product_resolver_makes_each_product_of_a_picker_a_dependency_of_the_content_and_leaves_other_items_alone()
        {
            new Request("/");
            var shop = Shop.Create("Picker");
            var resolver = new ProductItemResolver();
            // The content item uses Umbraco Courier's own property data provider id, not the
            // ZenvaLix one imported under the same name.
            var content = new ContentPropertyData { ItemId = new ItemIdentifier("1", global::Umbraco.Courier.ItemProviders.ItemProviderIds.propertyDataItemProviderGuid) };
            content.Data.Add(new ContentProperty { PropertyEditorAlias = "Umbraco.Textbox", Value = "9" });
            // A text box property alone is not a product picker, so the resolver has nothing to do
            // for this content.
            Assert.False(resolver.ShouldExecute(content, ItemEvent.Packaging));
            // The picker value is the product's database id between commas, which the resolver has
            // to turn into a Guid.
            content.Data.Add(new ContentProperty { PropertyEditorAlias = "uc.picker", Value = "," + shop.Product.ProductId + "," });

            Assert.True(resolver.ShouldExecute(content, ItemEvent.Packaging));
            // An item that is not content property data is left alone, even when it is the product
            // itself.
            Assert.False(resolver.ShouldExecute(new Item { ItemId = new ItemIdentifier(shop.Product.Guid.ToString(), ItemProviderIds.ItemProviderProductId) }, ItemEvent.Packaging));
            // InternalProductItemResolver declines the same content that ProductItemResolver
            // takes.
            Assert.False(new InternalProductItemResolver().ShouldExecute(content, ItemEvent.Packaging));
            resolver.Packaging(content);
            // Packaging adds exactly one dependency, and it names the product by Guid under the
            // ZenvaLix product provider, so the target can match it.
            Assert.Equal(new ItemIdentifier(shop.Product.Guid.ToString(), ItemProviderIds.ItemProviderProductId), content.Dependencies.Single().ItemId);
        }
    }
}
