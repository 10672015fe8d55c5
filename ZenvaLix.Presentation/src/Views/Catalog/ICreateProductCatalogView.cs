/*
 * Create carries EntityCommandEventArgs of ProductCatalog. Name, the created id and the definition
 * list are assignable, while the group id and the chosen definition are read-only.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Catalog
{
    public interface ICreateProductCatalogView : IView
    {
        event EventHandler<EntityCommandEventArgs<ProductCatalog>> Create;

        string Name { get; set; }
        int ProductCatalogGroupId { get; }

        int CreatedProductCatalogId { get; set; }
        Definition Definition { get; }
        IList<Definition> Definitions { get; set; }
    }
}
