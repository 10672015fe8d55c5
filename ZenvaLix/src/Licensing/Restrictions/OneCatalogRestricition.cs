/*
 * Caps active product catalogs at one, where active means neither the catalog nor its catalog
 * group is deleted. CanAdd uses "< limit" and Exceeded uses "> limit". So with exactly one active
 * catalog, adding another is refused, yet the rule is not exceeded.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Licensing.Restrictions
{
  internal class OneCatalogRestricition : LicenseRestriction
  {
    const int limit = 1;

    internal override bool Restricts(Type type)
    {
      return type == typeof(ProductCatalog);
    }

    internal override bool CanAdd()
    {
      return ProductCatalog.All().Count(activeCatalogsExpression) < limit;
    }

    internal override bool Exceeded()
    {
      return ProductCatalog.All().Count(activeCatalogsExpression) > limit;
    }

    internal override string GetMessage()
    {
      return GetMessage("ProductCatalog", limit, ProductCatalog.All().Count(activeCatalogsExpression));
    }

    readonly Expression<Func< ProductCatalog, bool>> activeCatalogsExpression = 
      x => (!x.Deleted && !x.ProductCatalogGroup.Deleted);
  }
}
