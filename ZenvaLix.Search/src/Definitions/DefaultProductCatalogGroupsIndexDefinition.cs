/*
 * Describes how a product catalog group is indexed, through IdField and Field calls made in the
 * constructor, so every instance carries the same field list.
 */
using System;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Definitions
{
    public class DefaultProductCatalogGroupsIndexDefinition : IndexDefinition<ProductCatalogGroup>
    {
        public DefaultProductCatalogGroupsIndexDefinition()
        {
            this.IdField(p => p.Guid.ToString());
            this.Field(p => p.Guid);
            // Id is read through the string indexer, so its type is passed explicitly as int; it
            // is also flagged DontStore.
            this.Field(p => p["Id"], IndexOptions.DontStore, typeof(int));
            this.Field(p => p.Definition);
            this.Field(p => p.EmailProfile);
            this.Field(p => p.Currency);
            this.Field(p => p.OrderNumberSeries);

            this.Field(p => p.Name);
            this.Field(p => p.Description);
            this.Field(p => p.DomainId);
            this.Field(p => p.CreateCustomersAsMembers);

            this.Field(p => p.MemberGroupId);
            this.Field(p => p.MemberTypeId);

            this.Field(p => p.ProductCatalogs);
        }
    }
}
