using System;
using ZenvaLix.Search;
using ZenvaLix.Search.Definitions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.Slugs;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// ZenvaLix.Search's product index: its definition and the slugs its fetcher gives the documents. The fetcher itself
    /// reads the products with T-SQL (#temp tables, table-valued parameters) that MariaDB can't run, so the documents here are
    /// the models it would hand on.
    /// </summary>
    public class SearchTests
    {
        [Fact]
        public void The_products_index_keys_a_document_by_its_guid_types_its_id_and_full_text_indexes_only_its_texts()
        {
            var definition = new DefaultProductsIndexDefinition();
            var product = new Product { Guid = Guid.NewGuid(), Sku = "S-1", Name = "Shirt" };
            product["Id"] = 7;

            Assert.Equal(product.Guid.ToString(), definition.GetId(product));
            Assert.Equal(typeof(int), definition.GetFieldDefinition("Id").Type);
            Assert.Equal(IndexOptions.DontStore, definition.GetFieldDefinition("Id").Options);
            Assert.Equal(IndexOptions.FullText, definition.GetFieldDefinition("DisplayName").Options);
            Assert.Equal(IndexOptions.None, definition.GetFieldDefinition("Sku").Options);
            Assert.Equal(IndexOptions.DontStore, definition.GetFieldDefinition("VariantsProperties").Options);
            Assert.Null(definition.GetFieldDefinition("Colour"));
        }

        [Fact]
        public void A_product_s_slug_comes_from_its_display_name_else_its_name_with_the_Danish_letters_spelled_out()
        {
            var slugs = new SlugService();

            Assert.Equal("smoerrebroed-paa-aeble", slugs.GenerateSlug(new Product { Name = "Sandwich", DisplayName = "Smørrebrød på æble" }));
            Assert.Equal("sandwich-no-2", slugs.GenerateSlug(new Product { Name = "Sandwich No 2" }));
        }
    }
}
