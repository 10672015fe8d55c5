/*
 * Search model for a product catalog group, holding its numeric id, the Guids of its definition,
 * email profile, currency and order number series, its member settings, and the Guids of its
 * product catalogs.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenvaLix.Search.Models
{
    public class ProductCatalogGroup : Model
    {
        public ProductCatalogGroup()
        {
        }

        /// <summary>
        /// This int id is separate from the Guid inherited from Model.
        /// </summary>
        public int ProductCatalogGroupId { get; set; }

        public Guid Definition { get; set; }
        public Guid EmailProfile { get; set; }
        public Guid Currency { get; set; }
        public Guid OrderNumberSeries { get; set; }

        public string Name { get; set; }
        
        public string Description { get; set; }
        
        public string DomainId { get; set; }
        public bool CreateCustomersAsMembers { get; set; }
        public string MemberGroupId { get; set; }
        public string MemberTypeId { get; set; }

        public IList<Guid> ProductCatalogs { get; set; }
    }
}
