/*
 * Turns every category change into a reindex of the owning product catalogs, because categories
 * are stored inside the catalog document. Both Deindex overloads also call Index instead of
 * deleting anything.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;

namespace ZenvaLix.Search.Indexers
{
	public class RavenCategoryIndexer : IIndexer<Category>, IDeindexer<Category>
	{
		private readonly IIndexer<IEnumerable<ProductCatalog>> _productCatalogIndexer;

		public RavenCategoryIndexer(IIndexer<IEnumerable<ProductCatalog>> productCatalogIndexer)
		{
			_productCatalogIndexer = productCatalogIndexer;
		}

		public void Index(Category subjects)
		{
			_productCatalogIndexer.Index(new List<ProductCatalog> { subjects.ProductCatalog });
		}

		public void Index(IEnumerable<Category> subjects)
		{
			// Distinct uses the catalogs' default equality, so two categories of one catalog
			// trigger a single rebuild.
			_productCatalogIndexer.Index(subjects.Select(x => x.ProductCatalog).Distinct().ToList());
		}

		public void Deindex(Category subject)
		{
			_productCatalogIndexer.Index(new List<ProductCatalog> { subject.ProductCatalog });
		}

		public void Deindex(IEnumerable<Category> subjects)
		{
			_productCatalogIndexer.Index(subjects.Select(x => x.ProductCatalog).Distinct().ToList());
		}
	}
}
