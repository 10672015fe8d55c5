/*
 * Builds the catalog part of a navigation tree, one level at a time: the tree passes a node type
 * and id to GetChildren, which dispatches to a builder that returns that node's children, each
 * tagged with its own type and id for the next expansion. The levels are root, the single store
 * node, catalog groups from the security service, role-filtered catalogs of a group, and then
 * categories read from the category tree view repository by catalog id or by parent category id.
 * Every node also carries context menu options, most of them shown only when the security service
 * grants the matching permission. Option labels are localized with the user culture captured when
 * the provider is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Tree.Impl.Providers {
	/// <summary>
	/// Serves the catalog node types listed in Supports; the tree asks GetChildren for the children
	/// of any node of those types.
	/// </summary>
	public class CatalogSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider {
		readonly IUserService _userService;
		readonly ISecurityService _securityService;
		readonly IRepository<CategoryTreeView> _categoryTreeViewRepository;

		/// <summary>
		/// When true, a category that has products but no subcategories is still marked expandable;
		/// BuildCategoryNodeContent reads it.
		/// </summary>
		protected readonly bool ConsiderProductsAsChildren;

		/// <summary>
		/// Per instance, so each provider keeps the culture of the user who built that
		/// instance.
		/// </summary>
		CultureInfo _userCulture;
		/// <summary>
		/// Falls back to a lazy lookup only when the field is still null.
		/// </summary>
		protected CultureInfo UserCulture {
			get {
				if (_userCulture == null) {
					_userCulture = _userService.GetCurrentUserCulture();
				}
				return _userCulture;
			}
		}

		public CatalogSectionProvider(IUserService userService, ISecurityService securityService, IRepository<CategoryTreeView> categoryTreeViewRepository, bool considerProductsAsChildren) {
			_userService = userService;
			_securityService = securityService;
			_categoryTreeViewRepository = categoryTreeViewRepository;
			ConsiderProductsAsChildren = considerProductsAsChildren;
			// Read eagerly, so the lazy branch in UserCulture runs only if this call returned
			// null.
			_userCulture = _userService.GetCurrentUserCulture();
		}

		/// <summary>
		/// MarketingSectionProvider also accepts "root", so more than one provider can add children
		/// under the root.
		/// </summary>
		public bool Supports(string nodeType) {
			return (
				nodeType == "root" ||
				nodeType == "catalog" ||
				nodeType == "productCatalogGroup" ||
				nodeType == "productCatalog" ||
				nodeType == "productCategory" ||
				nodeType == "category"
			);
		}

		public IList<ITreeNodeContent> GetChildren(string nodeType, string id) {
			switch (nodeType) {
				case "root":
					return BuildCatalogRootNode();
				case "catalog":
					return BuildCatalogItems();
				case "productCatalogGroup":
					// The id is the number given to the node when it was built; int.Parse throws
					// FormatException for a non-numeric id and ArgumentNullException for null.
					return BuildCatalogGroupItems(int.Parse(id));
				case "productCatalog":
					return BuildProductCatalogItems(int.Parse(id));
				case "productCategory":
					return BuildProductCategoryItems(int.Parse(id));
				// Both names give the same result; nodes built here are always tagged
				// "productCategory".
				case "category":
					return BuildProductCategoryItems(int.Parse(id));
				default:
					throw new System.NotSupportedException(nodeType);
			}
		}

		IList<ITreeNodeContent> BuildCatalogRootNode() {
			var catalogRootItems = new List<ITreeNodeContent>();
			// The store node appears if the user may create a catalog group or can see at least
			// one; otherwise root gets an empty list from this provider.
			if (
				_securityService.CanCreateProductCatalogGroup() ||
				 _securityService.GetProductCatalogGroups().Any()) {
				catalogRootItems.Add(BuildStoreNode());
			}

			return catalogRootItems;
		}

		TreeNodeContent BuildStoreNode() {
			// The node name uses a fresh culture lookup, while the option labels use the cached
			// UserCulture.
			var userCulture = _userService.GetCurrentUserCulture();

			// -1 is a fixed id; GetChildren ignores the id for "catalog".
			var storeNode = new TreeNodeContent("catalog", -1) {
				Name = GetLocalizedResourceText("menu_productcatalog_root", userCulture),
				Icon = "box.png",
				ItemGuid = new Guid("{397E6405-9617-46A6-BD0E-AF4E52A2AF1F}")
			};

			// The separator is added only together with the create option, so without that
			// permission the refresh option stands alone.
			if (_securityService.CanCreateProductCatalogGroup()) {
				storeNode.Options.Add(new TreeNodeOption {
					DisplayName = GetLocalizedResourceText("create_productcataloggroup", UserCulture),
					OptionType = "createproductcataloggroup"
				});
				storeNode.Options.Add(new TreeNodeOptionSeperator());
			}

			storeNode.Options.Add(new TreeNodeOptionRefresh {
				DisplayName = GetLocalizedResourceText("refresh_productcataloggroup", UserCulture)
			});
			return storeNode;
		}

		IList<ITreeNodeContent> BuildCatalogItems() {
			// Groups come from the security service, so only groups visible to the current user
			// become nodes.
			var catalogGroups = _securityService.GetProductCatalogGroups();

			var catalogRootItems = new List<ITreeNodeContent>();

			catalogGroups.ToList()
				.ForEach(x => { catalogRootItems.Add(BuildCatalogGroupNode(x)); });

			return catalogRootItems;
		}

		TreeNodeContent BuildCatalogGroupNode(ProductCatalogGroup x) {
			// HasChildren counts every catalog in the group, including deleted ones.
			var contenPanel = new TreeNodeContent("productCatalogGroup", x.ProductCatalogGroupId) {
				Name = x.Name,
				ItemGuid = x.Guid,
				Icon = "cart.png",
				HasChildren = x.ProductCatalogs.Count > 0
			};

			if (_securityService.CanCreateProductCatalog(x)) {
				contenPanel.Options.Add(new TreeNodeOption {
					DisplayName = GetLocalizedResourceText("create_productcatalog", UserCulture),
					OptionType = "createproductcatalog"
				});
				contenPanel.Options.Add(new TreeNodeOptionSeperator());
			}

			// This permission takes no group argument, unlike CanCreateProductCatalog above.
			if (_securityService.CanDeleteProductCatalogGroup()) {
				contenPanel.Options.Add(new TreeNodeOption {
					DisplayName = GetLocalizedResourceText("delete_productcataloggroup", UserCulture),
					OptionType = "deleteproductcataloggroup"
				});
				contenPanel.Options.Add(new TreeNodeOptionSeperator());
			}
			contenPanel.Options.Add(new TreeNodeOption {
				DisplayName = GetLocalizedResourceText("sort_catalogs", UserCulture),
				OptionType = "sortcatalogs"
			});

            contenPanel.Options.Add(new TreeNodeOptionRefresh {
				DisplayName = GetLocalizedResourceText("refresh_productcatalogs", UserCulture)
			});

			return contenPanel;
		}

		IList<ITreeNodeContent> BuildCatalogGroupItems(int catalogGroupId) {
			// Checking existence first turns an unknown group id into an empty list before
			// ProductCatalogGroup.Get is called.
			if (!ProductCatalogGroup.All().Any(x => x.ProductCatalogGroupId == catalogGroupId))
				return new List<ITreeNodeContent>();

			// Deleted catalogs are dropped and the rest sorted ascending by SortOrder, so
			// SortOrder values 3, 1, 2 come out as 1, 2, 3.
			var catalogs = ProductCatalogGroup.Get(catalogGroupId).ProductCatalogs
				.Where(catalog => catalog.Deleted == false)
				.OrderBy(x => x.SortOrder)
				.ToList();

			// Removes catalogs for which the user has no ProductCatalogRole.
			var allowedCatalogs = _securityService.Filter<ProductCatalogRole, ProductCatalog>(catalogs);

			var catalogItems = new List<ITreeNodeContent>();

			allowedCatalogs
				.ToList()
				.ForEach(x => {
					catalogItems.Add(BuildProductCatalogNode(x));
				});

			return catalogItems.ToList();
		}

		TreeNodeContent BuildProductCatalogNode(ProductCatalog x) {
			var contentPanel = new TreeNodeContent("productCatalog", x.ProductCatalogId) {
				Name = x.Name,
				ItemGuid = x.Guid,
				Icon = "layout.png",
				HasChildren = x.Categories.Count > 0
			};

			// This option is added with no permission check, unlike the delete option below.
			contentPanel.Options.Add(new TreeNodeOption {
				DisplayName = GetLocalizedResourceText("create_category", UserCulture),
				OptionType = "createcategory"
			});
			contentPanel.Options.Add(new TreeNodeOptionSeperator());

			// The delete permission is checked against the catalog's owning group, not the catalog
			// itself.
			if (_securityService.CanDeleteProductCatalog(x.ProductCatalogGroup)) {
				contentPanel.Options.Add(new TreeNodeOption {
					DisplayName = GetLocalizedResourceText("delete_productcatalog", UserCulture),
					OptionType = "deleteproductcatalog"
				});
				contentPanel.Options.Add(new TreeNodeOptionSeperator());
			}
			contentPanel.Options.Add(new TreeNodeOption {
				DisplayName = GetLocalizedResourceText("sort_categories", UserCulture),
				OptionType = "sortrootcategories"
			});
			contentPanel.Options.Add(new TreeNodeOptionSeperator());
			contentPanel.Options.Add(new TreeNodeOptionRefresh {
				DisplayName = GetLocalizedResourceText("refresh_catalog", UserCulture)
			});

			return contentPanel;
		}

		IList<ITreeNodeContent> BuildProductCatalogItems(int catalogId) {
			var categories = ReadCategoryStructureForCatalog(catalogId);

			var categoryItems = new List<ITreeNodeContent>();

			categories
				.ToList()
				.ForEach(x => {
					categoryItems.Add(BuildCategoryNodeContent(x));
				});

			return categoryItems;
		}

		/// <summary>
		/// The query treats the id as a catalog id; being virtual, a subclass can supply categories
		/// from another source.
		/// </summary>
		protected virtual IEnumerable<CategoryTreeView> ReadCategoryStructureForCatalog(int catalogId) =>
			_categoryTreeViewRepository.Select(new CategoryTreeViewQuery(catalogId, isCategoryId: false));

		IList<ITreeNodeContent> BuildProductCategoryItems(int categoryId) {
			var categories = ReadCategoryStructureForCategory(categoryId);
			var categoryItems = new List<ITreeNodeContent>();
			categories.ToList().ForEach(x => { categoryItems.Add(BuildCategoryNodeContent(x)); });
			return categoryItems;
		}

		/// <summary>
		/// Same query as for a catalog, but the id is taken as a category id.
		/// </summary>
		protected virtual IEnumerable<CategoryTreeView> ReadCategoryStructureForCategory(int categoryId) =>
			_categoryTreeViewRepository.Select(new CategoryTreeViewQuery(categoryId, isCategoryId: true));

		/// <summary>
		/// HasChildren example: a category with no subcategories but with products is expandable
		/// when ConsiderProductsAsChildren is true and a leaf when it is false. "Sort products" is
		/// the only label here not passed through GetLocalizedResourceText.
		/// </summary>
		protected virtual ITreeNodeContent BuildCategoryNodeContent(CategoryTreeView category) =>
			new TreeNodeContent("productCategory", category.CategoryId) {
				Name = category.Name,
				ItemGuid = category.Guid,
				Icon = "report.png",
				HasChildren = category.HasChildren || (ConsiderProductsAsChildren && category.HasProducts),
				Options = {
					new TreeNodeOption {
						DisplayName = GetLocalizedResourceText("create_category", UserCulture),
						OptionType = "createchildcategory"
					},
					new TreeNodeOption {
						DisplayName = GetLocalizedResourceText("create_product", UserCulture),
						OptionType = "createproduct"
					},
					new TreeNodeOptionSeperator(),
					new TreeNodeOption {
						DisplayName = GetLocalizedResourceText("delete_category", UserCulture),
						OptionType = "deleteproductcategory"
					},
					new TreeNodeOptionSeperator(),
					new TreeNodeOption {
						DisplayName = GetLocalizedResourceText("sort_categories", UserCulture),
						OptionType = "sortchildcategories"
					},
					new TreeNodeOption {
						OptionType = "sortproducts",
						DisplayName = "Sort products"
					},
					new TreeNodeOptionSeperator(),
					new TreeNodeOptionRefresh {DisplayName = GetLocalizedResourceText("refresh_category", UserCulture)}
				}
			};
	}
}
