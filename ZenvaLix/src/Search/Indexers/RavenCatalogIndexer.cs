/*
 * Rebuilds search data for product catalogs. For each catalog it saves one search record per
 * category and then one for the catalog. It then loads the catalog's category-product relations,
 * groups product ids by category and saves one catalog document that embeds the category tree,
 * per-culture properties and product references. Timings are logged per catalog. Deindexing
 * deletes the catalog document and the catalog search record, using ids built from the catalog's
 * id and guid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using SearchRecord = ZenvaLix.Documents.SearchRecord;

namespace ZenvaLix.Search.Indexers
{
	/// <summary>
	/// Flat category/product id pair projected from each relation, so only the two ids are loaded.
	/// </summary>
	internal class CategoryProductView
	{
		public int ProductId { get; set; }
		public int CategoryId { get; set; }
	}

	/// <summary>
	/// Indexes all catalogs, categories and products into Raven.
	/// </summary>
	public class RavenCatalogIndexer : IIndexer<ProductCatalog>, IDeindexer<ProductCatalog>
	{
		private readonly IRepository _repository;
		private readonly IRepository<Category> _categoryRepository;
		private readonly ILoggingService _loggingService;
		private readonly ILanguageService _languageService;

		public RavenCatalogIndexer(IRepository repository
			, IRepository<Category> categoryRepository
			, ILoggingService loggingService, ILanguageService languageService)
		{
			_repository = repository;
			_categoryRepository = categoryRepository;
			_loggingService = loggingService;
			_languageService = languageService;
		}

		public void Index(ProductCatalog subject)
		{
			var sw = new Stopwatch();
			sw.Start();

			//index all categories
			var categories = _categoryRepository.Select(new AllCategoriesForCatalogQuery(subject)).ToList();
			var searchRecords = new List<SearchRecord>();
			foreach (var category in categories)
			{
				searchRecords.Add(MapCategoryToSearchResults(category));
			}
			_repository.SaveMany(searchRecords);

			// save the catalog in its own document as well, but after the categories as well, 
			// so people a guaranteed that not only the catalog exists, but also all its categories.
			_repository.Save(MapProductCatalogToSearchResult(subject));

			//first load all category-product-relations
			var categoryProductViews =
				CategoryProductRelation.All().Where(x => x.Category.ProductCatalog.ProductCatalogId == subject.ProductCatalogId).
					Select(x => new CategoryProductView() { CategoryId = x.Category.CategoryId, ProductId = x.Product.ProductId }).ToList();

			//then put them onto a dictionary with the categoryId as key so it is easier to lookup when mapping the documents
			var dictionary = new Dictionary<int, IList<int>>();
			// Groups product ids under their category id in relation order. A category with no
			// relations gets no key, and a repeated relation adds its product id twice.
			foreach (var categoryProductView in categoryProductViews)
			{
				if (!dictionary.ContainsKey(categoryProductView.CategoryId))
				{
					dictionary[categoryProductView.CategoryId] = new List<int>();
				}
				dictionary[categoryProductView.CategoryId].Add(categoryProductView.ProductId);
			}
			// loadData also includes the search-record saves above, not only the relation query.
			var loadData = sw.ElapsedMilliseconds;

			//convert to document and map zenvalix-relations (so apps dont rely on ZenvaLix business logic
			var document = MapProductCatalogToRavenCatalog(subject, categories, dictionary);
			var preSave = sw.ElapsedMilliseconds - loadData;
			_repository.Save(document);
			// Example: 120 ms at loadData, 150 ms after mapping and 200 ms after saving give
			// preSave 30 and saveRaven 200 - 30 - 120 = 50.
			var saveRaven = sw.ElapsedMilliseconds - preSave - loadData;
			var total = sw.ElapsedMilliseconds;
			sw.Reset();

			_loggingService.Log<RavenCatalogIndexer>(
				string.Format(
					"Index catalog({0}) with {1} categories. Loading from SQL took {2} ms. Mapping to document took {3} ms. Publish to raven took: {4} ms. total: {5} ms.",
					subject.ProductCatalogId, categories.Count, loadData, preSave, saveRaven, total));
		}

		/// <summary>
		/// Keyed by the catalog's guid, the same value Deindex formats into the search record id it
		/// deletes.
		/// </summary>
		private SearchRecord MapProductCatalogToSearchResult(ProductCatalog catalog)
		{
			return new SearchRecord
			{
				Id = catalog.Guid,
				Name = catalog.Name,
				ItemId = catalog.ProductCatalogId,
				ItemTypes = { "productCatalog" }
			};
		}

		private static SearchRecord MapCategoryToSearchResults(Category category)
		{
			var searchRecord = new SearchRecord
			{
				Id = category.Guid,
				ItemId = category.CategoryId,
				Name = category.Name,
				Icon = "report.png",
				ItemTypes = { "productCategory" }
			};

			return searchRecord;
		}

		/// <summary>
		/// Catalogs are indexed one after another, so an exception in one stops the rest while
		/// earlier catalogs stay saved.
		/// </summary>
		public void Index(IEnumerable<ProductCatalog> subjects)
		{
			foreach (var productCatalog in subjects)
			{
				Index(productCatalog);
			}
		}

		public void Deindex(ProductCatalog subjects)
		{
			Deindex(new List<ProductCatalog> { subjects });
		}

		/// <summary>
		/// subjects is enumerated twice, once per id list, so it must yield the same catalogs both
		/// times.
		/// </summary>
		public void Deindex(IEnumerable<ProductCatalog> subjects)
		{
			var idsToDelete = subjects.Select(x => string.Format("ProductCatalogs/{0}", x.ProductCatalogId)).ToList();
			var searchResultIdsToDelete = subjects.Select(x => string.Format("searchRecords/{0}", x.Guid)).ToList();

			_repository.Delete<ProductCatalog>(idsToDelete);
			_repository.Delete<SearchRecord>(searchResultIdsToDelete);
		}

		/// <summary>
		/// Every category in the list is added at the top level and is also nested under its parent
		/// by the recursive mapper, so a child category appears more than once.
		/// </summary>
		private ZenvaLix.Documents.ProductCatalog MapProductCatalogToRavenCatalog(ProductCatalog productCatalog, IList<Category> categories, IDictionary<int, IList<int>> dictionary)
		{
			var result = new ZenvaLix.Documents.ProductCatalog
			{
				Id = productCatalog.ProductCatalogId,
				Guid = productCatalog.Guid,
				Name = productCatalog.Name,
			};

			foreach (var category in categories)
			{
				result.Categories.Add(MapCategoryToRavenCategory(category, categories, dictionary));
			}

			//properties
			foreach (var property in productCatalog.GetProperties())
			{
				// Invariant values use the two-argument AddProperty. The loop below adds the
				// culture-specific values under each language's culture code.
				result.Properties.AddProperty(property.GetDefinitionField().Name, property.GetValue());
			}

			//languages
			foreach (var language in _languageService.GetAllLanguages())
			{
				foreach (var property in productCatalog.GetProperties(language.CultureCode))
				{
					result.Properties.AddProperty(language.CultureCode, property.GetDefinitionField().Name, property.GetValue());
				}
			}

			//definition
			if (productCatalog.Definition != null)
			{
				// Stores a reference string built from the definition's guid; Definition stays
				// unset when the catalog has none.
				result.Definition = "definitions/" + productCatalog.Definition.Guid;
			}

			return result;
		}

		/// <summary>
		/// Finds children by scanning the full category list with == on ParentCategory, so each
		/// call rescans every category, and a cycle in parent links would recurse without end.
		/// </summary>
		private ZenvaLix.Documents.Category MapCategoryToRavenCategory(Category category, IList<Category> allCategories, IDictionary<int, IList<int>> dictionary)
		{
			var result = new ZenvaLix.Documents.Category
			{
				Id = category.CategoryId,
				Guid = category.Guid,
				Name = category.Name,
				Display = category.DisplayOnSite,
				SortOrder = category.SortOrder,
			};

			//product id's
			if (dictionary.ContainsKey(category.CategoryId))
			{
				// Product ids become references such as products/42; a category without relations
				// gets an empty list rather than null.
				result.ProductIds = dictionary[category.CategoryId].Select(x => "products/" + x).ToList();
			}
			else
			{
				result.ProductIds = new List<string>();
			}

			//properties
			foreach (var categoryProperty in category.CategoryProperties)
			{
				var value = categoryProperty.Value;

				// A blank or whitespace culture code is filed under the invariant culture
				// constant.
				result.Properties.AddProperty(!string.IsNullOrWhiteSpace(categoryProperty.CultureCode) ? categoryProperty.CultureCode : Constants.Search.InvariantCulture,
											  categoryProperty.DefinitionField.Name, value);
			}

			result.Properties.AddProperty("ImageMediaId", category.ImageMediaId);

			//minified data
			foreach (var description in category.CategoryDescriptions)
			{
				// Null display names and descriptions are stored as empty strings, so each culture
				// gets both keys.
				result.Properties.AddProperty(!string.IsNullOrWhiteSpace(description.CultureCode) ? description.CultureCode : Constants.Search.InvariantCulture, "DisplayName",
											  description.DisplayName ?? "");
				result.Properties.AddProperty(!string.IsNullOrWhiteSpace(description.CultureCode) ? description.CultureCode : Constants.Search.InvariantCulture, "Description",
											  description.Description ?? "");
			}

			//map subcategories
			result.Categories = allCategories
				.Where(x => x.ParentCategory == category)
				.Select(x => MapCategoryToRavenCategory(x, allCategories, dictionary))
				.ToList();

			return result;
		}
	}
}
