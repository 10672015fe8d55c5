/*
 * Its Create event carries plain EventArgs. Name and Definition are read-only, while the
 * definition list and the created group id can be assigned.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views;

namespace ZenvaLix.Presentation.Views.Catalog
{
    public interface ICreateProductCatalogGroupView : IView
    {
        event EventHandler<EventArgs> Create;

        string Name { get; }
        int CreatedProductCatalogGroupId { get; set; }
        Definition Definition { get; }
        IList<Definition> Definitions { get; set; }
    }
}
