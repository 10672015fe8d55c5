/*
 * Extension methods on ISecurityService that turn permissions into entity lists and yes/no answers
 * for catalog groups, catalogs, price groups, users, products, orders and languages, and that
 * grant roles to users. Many checks build a role object that describes the requested action, then
 * ask UserIsInRole whether the user holds an equal role. List methods load the non-deleted
 * entities and pass them through Filter for one role type. The Assign methods work the other way:
 * they find roles that allow given entities and add the user to them through IRoleService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Security.Default {
	public static class SecurityExtensions {
		
		public static IList<ProductCatalogGroup> GetProductCatalogGroups(this ISecurityService securityService) {
			return securityService.Filter<ProductCatalogGroupRole, ProductCatalogGroup>(ProductCatalogGroup.All().Where(x => !x.Deleted).ToList());
		}

		public static IList<ProductCatalog> GetProductCatalogs(this ISecurityService securityService) {
			return securityService.Filter<ProductCatalogRole, ProductCatalog>(ProductCatalog.All().Where(x=>!x.Deleted).ToList());
		}

		public static IList<PriceGroup> GetPriceGroups(this ISecurityService securityService, ProductCatalogGroup productCatalogGroup) {
			// Each non-deleted price group is paired with the given catalog group, so a
			// PriceGroupRole can judge the pair. The filtered pairs are then unwrapped back to
			// their price groups, in the same order.
			IList<PriceGroupToProductCatalogGroup> fakePriceGroupToProductCatalogGroups = PriceGroup.Find(x => !x.Deleted).ToList()
				.Select(priceGroup => new PriceGroupToProductCatalogGroup(priceGroup, productCatalogGroup)).ToList();

			fakePriceGroupToProductCatalogGroups = securityService.Filter<PriceGroupRole, PriceGroupToProductCatalogGroup>(fakePriceGroupToProductCatalogGroups);

			return fakePriceGroupToProductCatalogGroups.Select(x => x.PriceGroup).ToList();
		}
		
		public static IList<User> GetUsers(this ISecurityService securityService) {
			// A non-admin caller gets every user except admins. An admin gets the full list,
			// returned as a new list.
			IList<User> users = ObjectFactory.Instance.Resolve<IUserService>().GetAllUsers();
			if (!securityService.GetCurrentUser().IsAdmin) {
				return users.Where(x => !x.IsAdmin).ToList();
			}
			return users.ToList();
		}

		public static IList<UserGroup> GetUserGroups(this ISecurityService securityService) {
			IUserGroupService userGroupService = ObjectFactory.Instance.Resolve<IUserGroupService>();
			// Returns all user groups with no security filtering.
			return userGroupService.GetAllUserGroups();
		}
		
		public static void CanAccessSettings(this ISecurityService securityService) {
			// Throws instead of returning false, so callers can use it as a guard before showing
			// settings.
			if(!securityService.UserIsInRole(new SettingsRole())) {
				throw new System.Security.SecurityException("You do not have permission to see this information.");
			}
		}

		/// <summary>
		/// Returns a <see cref="bool"/> indication of whether 
		/// the currently logged in user has acces to the Zenvalix Settings
		/// </summary>
		public static bool UserHasSettingsRole(this ISecurityService securityService) {
			return securityService.UserIsInRole(new SettingsRole());
		}

		public static bool CanCreateProduct(this ISecurityService securityService, ProductCatalog productCatalog) {
			// The requested role names both the catalog and that catalog's group, and UserIsInRole
			// then looks for an assigned role equal to it.
			return securityService.UserIsInRole(new CreateProductRole {
				ProductCatalog = productCatalog,
				ProductCatalogGroup = productCatalog.ProductCatalogGroup
			});
		}

		public static bool CanEditProduct(this ISecurityService securityService, ProductCatalog productCatalog) {
			return securityService.UserIsInRole(new EditProductRole {
				ProductCatalog = productCatalog,
				ProductCatalogGroup = productCatalog.ProductCatalogGroup
			});
		}

		public static bool CanDeleteProduct(this ISecurityService securityService, ProductCatalog productCatalog) {
			return securityService.UserIsInRole(new DeleteProductRole {
				ProductCatalog = productCatalog,
				ProductCatalogGroup = productCatalog.ProductCatalogGroup
			});
		}

		/// <summary>
		/// Verifies if the user is allowed to view the Product
		/// </summary>
		public static bool CanAccessProduct(this ISecurityService securityService, Product product) {
			// The correct one to look at is the Parent Product, as that's the only 
			// true owner of being assigned to a category.

			Product parentProduct = product;
			// Only the direct parent is used. A product without a parent stands for itself.
			if(product.ParentProduct != null) {
				parentProduct = product.ParentProduct;
			}

			// Catalogs are found through the categories that hold the parent. Distinct keeps each
			// catalog once, even when the product sits in several of its categories. A product in
			// no category gives an empty list, so the method returns false.
			var productCatalogsForParent = CategoryProductRelation.All().Where(x => x.Product == parentProduct).Select(x => x.Category.ProductCatalog).Distinct().ToList();
			IList<ProductCatalog> allowedProductCatalogs = GetProductCatalogs(securityService);

			// Example: a variant whose parent sits in categories of catalogs A and B, checked for
			// a user allowed only B, finds no match for A, matches on B and returns true.
			foreach (var catalogForProduct in productCatalogsForParent) {
				if (allowedProductCatalogs.Any(x => x == catalogForProduct)) {
					return true;
				}
			}
			return false;
		}

		public static bool CanChangeOrderStatus(this ISecurityService securityService,
			PurchaseOrder purchaseOrder) {
			// The group stored on the order decides. The overload below takes the group directly.
			return securityService.UserIsInRole(new EditOrderStatusRole(purchaseOrder.ProductCatalogGroup));
		}

		public static bool CanChangeOrderStatus(this ISecurityService securityService,
			ProductCatalogGroup productCatalogGroup) {
			return securityService.UserIsInRole(new EditOrderStatusRole(productCatalogGroup));
		}

		public static bool CanEditPurchaseOrder(this ISecurityService securityService,
			PurchaseOrder purchaseOrder) {
			return securityService.UserIsInRole(new EditPurchaseOrderRole(purchaseOrder.ProductCatalogGroup));
		}

		public static bool HasLanguagePermission(this ISecurityService securityService, string cultureCode,
			ProductCatalogGroup productCatalogGroup) {
			return securityService.UserIsInRole(new LanguageRole {
				CultureCode = cultureCode,
				ProductCatalogGroup = productCatalogGroup
			});
		}

		public static bool CanCreateProductCatalogGroup(this ISecurityService securityService) {
			return securityService.UserIsInRole(new CreateProductCatalogGroupRole());
		}

		public static bool CanDeleteProductCatalogGroup(this ISecurityService securityService) {
			return securityService.UserIsInRole(new DeleteProductCatalogGroupRole());
		}

		public static bool CanCreateProductCatalog(this ISecurityService securityService,
			ProductCatalogGroup productCatalogGroup) {
			return securityService.UserIsInRole(new CreateProductCatalogRole {
				ProductCatalogGroup = productCatalogGroup
			});
		}

		public static bool CanDeleteProductCatalog(this ISecurityService securityService,
			ProductCatalogGroup productCatalogGroup) {
			return securityService.UserIsInRole(new DeleteProductCatalogRole {
				ProductCatalogGroup = productCatalogGroup
			});
		}

		public static bool CanDeleteCategory(this ISecurityService securityService, Category category) {
			// Deleting a category is allowed when any filtering role lets the user access the
			// category's catalog. No delete-specific role is checked.
			return securityService.UserCanAccess<ProductCatalog>(category.ProductCatalog);
		}

		[Obsolete("Method is deprecated for performance reasons. If you have a list of entities to assign permissions for, please use the method AssignPermissionsForListOf instead.")]
		public static void AssignPermissionFor<TEntity>(this ISecurityService securityService, TEntity entity) {
			// Grants to the current user through the overload that takes a User.
			AssignPermissionFor<TEntity>(securityService, securityService.GetCurrentUser(), entity);
		}
        
		public static void AssignPermissionsForListOf<TEntity>(this ISecurityService securityService,
			IEnumerable<TEntity> entities) {
			AssignPermissionsForListOf<TEntity>(securityService, securityService.GetCurrentUser(), entities);

		}
		
        /// <summary>
        /// Loads the role list once and collects every role that allows at least one of the
        /// entities. It then removes duplicates and adds the user in a single AddUserToRoles call.
        /// With no entities, an empty list is passed.
        /// </summary>
        public static void AssignPermissionsForListOf<TEntity>(this ISecurityService securityService, User user,
			IEnumerable<TEntity> entities) {
			
			IRoleService roleService = ObjectFactory.Instance.Resolve<IRoleService>();
			var roles = roleService.GetAllRoles().ToList();
			var permissionRolesToAdd = new List<Role>();

			foreach (var entity in entities) {
				permissionRolesToAdd.AddRange(roles.Where(x => x.Allows(entity)));
            }

			roleService.AddUserToRoles(user, permissionRolesToAdd.Distinct().ToList());
		}

		[Obsolete("Method is deprecated for performance reasons. If you have a list of entities to assign permissions for, please use the method AssignPermissionsForListOf instead.")]
		public static void AssignPermissionFor<TEntity>(this ISecurityService securityService, User user, TEntity entity) {
			
			IRoleService roleService = ObjectFactory.Instance.Resolve<IRoleService>();
			// Same rule as AssignPermissionsForListOf applied to a single entity, with a fresh
			// role lookup on every call.
			var permissionRolesToAdd = roleService.GetAllRoles().ToList().Where(x => x.Allows(entity));

			roleService.AddUserToRoles(user, permissionRolesToAdd.ToList());
		}

		public static void AssignPermissionForStore(this ISecurityService securityService, ProductCatalogGroup productCatalogGroup) {
			AssignPermissionForStore(securityService, securityService.GetCurrentUser(), productCatalogGroup);
		}
		
		public static void AssignPermissionForStore(this ISecurityService securityService, User user, ProductCatalogGroup productCatalogGroup) {
			
			IRoleService roleService = ObjectFactory.Instance.Resolve<IRoleService>();
			// Picks every ProductCatalogGroupRole bound to this group, including subtypes, so the
			// user gets all group-level roles for the store.
			IList<Role> roles = roleService.GetAllRoles().Where(x => x is ProductCatalogGroupRole && (x as ProductCatalogGroupRole).ProductCatalogGroup == productCatalogGroup).ToList();

			roleService.AddUserToRoles(user, roles);
		}

		public static void EnsurePermission<TEntity>(this ISecurityService securityService, TEntity entity) {
			// Throws when no filtering role allows the entity, so callers can place it before
			// reading the entity.
			if (!securityService.UserCanAccess(entity)) {
				throw new System.Security.SecurityException("You do not have permission to access this information.");
			}
		}
	}
}
