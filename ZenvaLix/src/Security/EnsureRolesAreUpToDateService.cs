/*
 * Brings the stored role tree in line with the current catalog groups, catalogs, languages and
 * price groups by adding missing roles and removing roles of deleted price groups.
 * EnsureRolesAreUpToDate loads all roles once, then for each non-deleted catalog group finds or
 * creates a parent group role and runs the Ensure helpers against that same preloaded list. Each
 * helper attaches new child roles to the parent, or to one of its descendants, and sets the shared
 * _saveNeeded flag. The flag is reset per group and the parent is saved only when it is set, so
 * the helpers must run after EnsureCatalogRoles and inside the same loop pass. A static lock makes
 * runs wait for each other across instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Security;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Transactions;

namespace ZenvaLix.Security {
	public class EnsureRolesAreUpToDateService : IEnsureRolesAreUpToDateService {
		/// <summary>
		/// Static, so it is shared by every instance: concurrent runs wait for each other instead
		/// of reading the role list and inserting roles at the same time, which could let two runs
		/// each see a role as missing and both create it.
		/// </summary>
		private static object _padlock = new object();
		/// <summary>
		/// Dirty flag for the catalog group currently being processed; every Ensure helper sets it
		/// when it adds or removes a role, and the main loop reads it to decide whether to save.
		/// </summary>
		private bool _saveNeeded;

		private IRepository<Role> RoleRepository { get; set; }
		private IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }
		private ILanguageService LanguageService { get; set; }
		private IRepository<PriceGroup> PriceGroupRepository { get; set; }

		/// <summary>
		/// Not set by the constructor, yet EnsureRolesAreUpToDate logs through it before doing
		/// anything else, so it must be assigned before the first call.
		/// </summary>
		[Mandatory]
		public ILoggingService LoggingService { get; set; }

		public EnsureRolesAreUpToDateService(
			IRepository<Role> roleRepository,
			IRepository<PriceGroup> priceGroupRepository,
			IRepository<ProductCatalogGroup> productCatalogGroupRepository,
			ILanguageService languageService) {
			RoleRepository = roleRepository;
			ProductCatalogGroupRepository = productCatalogGroupRepository;
			LanguageService = languageService;
			PriceGroupRepository = priceGroupRepository;
		}

		/// <summary>
		/// Returns true only if at least one catalog group's tree changed and was saved;
		/// RoleService.GetAllRoles uses this to decide whether to reload its cache.
		/// </summary>
		public virtual bool EnsureRolesAreUpToDate() 
		{
			lock (_padlock) {
				LoggingService.Log<EnsureRolesAreUpToDateService>(string.Format("Running Ensure roles are up to date."));
				// Read once and never refreshed during the loop, so roles created while handling
				// one group are not in this list when later groups are processed.
				IList<Role> roles = GetAllRolesInternal();
				bool rolesAdded = false;
				foreach (ProductCatalogGroup productCatalogGroup in ProductCatalogGroupRepository.Select().Where(x => !x.Deleted).ToList()) {
					// Reset for each group so that only groups whose tree actually changed get
					// saved.
					_saveNeeded = false;
					Role parentRole = EnsureCatalogRoles(productCatalogGroup, roles);

					// These as-casts do not yield null: EnsureCatalogRoles returns either a role
					// filtered to exactly ProductCatalogGroupRole or a newly created
					// ProductCatalogGroupRole.
					EnsureCreateAndDeleteProductCatalogrole(parentRole as ProductCatalogGroupRole, roles);
					EnsureAnalyticsRoles(productCatalogGroup, parentRole, roles);
					EnsureMarketingRoles(productCatalogGroup, parentRole, roles);
					EnsurePurchaseOrderRoles(parentRole as ProductCatalogGroupRole, roles);
					EnsureLanguageRoles(parentRole as ProductCatalogGroupRole, roles);
					EnsurePriceGroupRoles(parentRole as ProductCatalogGroupRole, roles);
					


					if (_saveNeeded) {
						LoggingService.Log<EnsureRolesAreUpToDateService>(string.Format("Saving new catalog roles."));
						// Only the parent is saved here; the new children were attached through
						// AddRole on it or on its descendants, and a newly created parent exists
						// only in memory until this call.
						parentRole.Save();
						rolesAdded = true;
					}
				}

				//always save manually created creole. Mostly because not all roes has an edit button
				Role settingsRole = roles.FirstOrDefault(x => x.GetType() == typeof(SettingsRole)) ?? new SettingsRole();
				Role createProductCatalogGroupRole = roles.FirstOrDefault(x => x.GetType() == typeof(CreateProductCatalogGroupRole)) ?? new CreateProductCatalogGroupRole();
				Role deleteProductCatalogGroupRole = roles.FirstOrDefault(x => x.GetType() == typeof(DeleteProductCatalogGroupRole))
					?? new DeleteProductCatalogGroupRole();

				// These three global roles are saved on every run, whether they were found or
				// newly created, and they do not affect the returned value.
				settingsRole.Save();
				createProductCatalogGroupRole.Save();
				deleteProductCatalogGroupRole.Save();

				return rolesAdded;
			}
			
		}

	    /// <summary>
	    /// Walks all price groups, deleted ones included, because deleted groups are needed to find
	    /// their roles and remove them. A missing role for a live group is created; an existing
	    /// role for a deleted group is detached and deleted. Matching requires the same parent, the
	    /// exact PriceGroupRole type and the same price group.
	    /// </summary>
	    protected virtual void EnsurePriceGroupRoles(ProductCatalogGroupRole productCatalogGroupRole, IList<Role> existingRoles)
	    {
	        foreach( var priceGroup in PriceGroupRepository.Select() )
	        {
                var priceGroupRole = existingRoles.FirstOrDefault( x => x.ParentRole == productCatalogGroupRole &&
                                                                   typeof (PriceGroupRole) == x.GetType() && 
                    ((PriceGroupRole) x).PriceGroup == priceGroup );

	            if( priceGroupRole == null && !priceGroup.Deleted )
	            {
                    priceGroupRole = new PriceGroupRole( productCatalogGroupRole.ProductCatalogGroup, priceGroup );
                    productCatalogGroupRole.AddRole( priceGroupRole );
	                _saveNeeded = true;
	            }
                if(priceGroupRole != null && priceGroup.Deleted )
	            {
                    // The role is detached from every role that lists it as a child before it is
                    // deleted, so no remaining role keeps a reference to it.
                    RoleRepository.Select().Where(x=> x.Roles.Contains(priceGroupRole)).ForEach(x=>x.RemoveRole(priceGroupRole));
                    DeleteRole(priceGroupRole);
                    _saveNeeded = true;

	                
	            }
	        }
	    }

		/// <summary>
		/// Adds one AnalyticsRole under the group role if none exists; the exact type comparison
		/// means a subclass of AnalyticsRole does not count as a match.
		/// </summary>
		protected virtual void EnsureAnalyticsRoles(ProductCatalogGroup productCatalogGroup, Role productCatalogGroupRole, IEnumerable<Role> existingRoles) {
			Role productCatalogRole = existingRoles.FirstOrDefault(x => x.ParentRole == productCatalogGroupRole && typeof(AnalyticsRole) == x.GetType());

			if (productCatalogRole == null) {
				productCatalogRole = new AnalyticsRole(productCatalogGroup);
				productCatalogGroupRole.AddRole(productCatalogRole);
				_saveNeeded = true;
			}
		}

		/// <summary>
		/// Same pattern as EnsureAnalyticsRoles, but for MarketingRole.
		/// </summary>
		protected virtual void EnsureMarketingRoles(ProductCatalogGroup productCatalogGroup, Role productCatalogGroupRole, IEnumerable<Role> existingRoles) {
			Role productCatalogRole = existingRoles.FirstOrDefault(x => x.ParentRole == productCatalogGroupRole && typeof(MarketingRole) == x.GetType());

			if (productCatalogRole == null) {
				productCatalogRole = new MarketingRole(productCatalogGroup);
				productCatalogGroupRole.AddRole(productCatalogRole);
				_saveNeeded = true;
			}
		}

		/// <summary>
		/// Checks the create and delete catalog roles independently, so if only one of them is
		/// missing, only that one is added.
		/// </summary>
		protected virtual void EnsureCreateAndDeleteProductCatalogrole(ProductCatalogGroupRole parentProductCatalogGroupRole, IList<Role> existingRoles) {
			Role createProductCatalogRole = existingRoles.FirstOrDefault(x => x.ParentRole == parentProductCatalogGroupRole && x.GetType() == typeof(CreateProductCatalogRole));

			if (createProductCatalogRole == null) {
				createProductCatalogRole = new CreateProductCatalogRole(parentProductCatalogGroupRole.ProductCatalogGroup);
				parentProductCatalogGroupRole.AddRole(createProductCatalogRole);
				_saveNeeded = true;
			}

			Role deleteProductCatalogRole = existingRoles.FirstOrDefault(x => x.ParentRole == parentProductCatalogGroupRole && x.GetType() == typeof(DeleteProductCatalogRole));

			if (deleteProductCatalogRole == null) {
				deleteProductCatalogRole = new DeleteProductCatalogRole(parentProductCatalogGroupRole.ProductCatalogGroup);
				parentProductCatalogGroupRole.AddRole(deleteProductCatalogRole);
				_saveNeeded = true;
			}
		}

		/// <summary>
		/// Finds the top-level role for this group or creates a new, unsaved one. Then, for each
		/// non-deleted catalog, it ensures a ProductCatalogRole with create, edit and delete
		/// product roles beneath it. The caller saves the returned parent.
		/// </summary>
		protected virtual Role EnsureCatalogRoles(ProductCatalogGroup productCatalogGroup, IList<Role> existingRoles) {
			IEnumerable<Role> existingCatalogGroupRoles = GetExistingCatalogGroupRoles(existingRoles);
			IList<Role> catalogRoles = GetExistingCatalogRoles(existingRoles);

			//Now we can get maybe create a role for this catalog group
			Role parent = existingCatalogGroupRoles.FirstOrDefault(x => ((ProductCatalogGroupRole)x).ProductCatalogGroup == productCatalogGroup);

			// A new parent is held only in memory, so the flag has to be set or the main loop
			// would never save it.
			if (parent == null) {
				_saveNeeded = true;
				parent = new ProductCatalogGroupRole(productCatalogGroup);
			}

			foreach (ProductCatalog productCatalog in productCatalogGroup.ProductCatalogs.Where(x => !x.Deleted)) {
				// SingleOrDefault throws if two stored catalog roles match the same catalog and
				// group, so duplicate rows stop the whole run instead of picking one of them.
				Role productCatalogRole = catalogRoles.SingleOrDefault(x => ((ProductCatalogRole)x).ProductCatalog == productCatalog
					&& ((ProductCatalogRole)x).ProductCatalogGroup == productCatalogGroup && x.GetType() == typeof(ProductCatalogRole));

				if (productCatalogRole == null) {
					productCatalogRole = new ProductCatalogRole(productCatalogGroup, productCatalog);
					parent.AddRole(productCatalogRole);
					_saveNeeded = true;
				}
				// For a catalog role created just above, no entry in existingRoles has it as
				// ParentRole, so all three child roles are created for it.
				Role createRole = existingRoles.SingleOrDefault(x => x.ParentRole == productCatalogRole && typeof(CreateProductRole) == x.GetType());
				if (createRole == null) {
					createRole = new CreateProductRole(productCatalogGroup, productCatalog);
					productCatalogRole.AddRole(createRole);
					_saveNeeded = true;
				}

				Role editRole = existingRoles.SingleOrDefault(x => x.ParentRole == productCatalogRole && typeof(EditProductRole) == x.GetType());
				if (editRole == null) {
					editRole = new EditProductRole(productCatalogGroup, productCatalog);
					productCatalogRole.AddRole(editRole);
					_saveNeeded = true;
				}

				Role deleteRole = existingRoles.SingleOrDefault(x => x.ParentRole == productCatalogRole && typeof(DeleteProductRole) == x.GetType());
				if (deleteRole == null) {
					deleteRole = new DeleteProductRole(productCatalogGroup, productCatalog);
					productCatalogRole.AddRole(deleteRole);
					_saveNeeded = true;
				}


			}
			//save done in ensure main roles
			return parent;
		}

		/// <summary>
		/// The purchase order role has to be resolved first because its two child roles are looked
		/// up by ParentRole == purchaseOrderRole; the child lookups need that reference, whether it
		/// was found or newly created.
		/// </summary>
		protected virtual void EnsurePurchaseOrderRoles(ProductCatalogGroupRole productCatalogGroupRole, IList<Role> existingRoles)
		{
			Role purchaseOrderRole = existingRoles.FirstOrDefault(x => x.ParentRole == productCatalogGroupRole && typeof(PurchaseOrderRole) == x.GetType());

			if (purchaseOrderRole == null)
			{
				purchaseOrderRole = new PurchaseOrderRole(productCatalogGroupRole.ProductCatalogGroup);

				productCatalogGroupRole.AddRole(purchaseOrderRole);
				_saveNeeded = true;
			}

			Role editOrderStatusRole = existingRoles.FirstOrDefault(x => x.ParentRole == purchaseOrderRole && typeof(EditOrderStatusRole) == x.GetType());

			if (editOrderStatusRole == null)
			{
				editOrderStatusRole = new EditOrderStatusRole(productCatalogGroupRole.ProductCatalogGroup);
				purchaseOrderRole.AddRole(editOrderStatusRole);
				_saveNeeded = true;
			}

			Role editPurchaseOrderRole = existingRoles.FirstOrDefault(x => x.ParentRole == purchaseOrderRole && typeof(EditPurchaseOrderRole) == x.GetType());

			if (editPurchaseOrderRole == null)
			{
				editPurchaseOrderRole = new EditPurchaseOrderRole(productCatalogGroupRole.ProductCatalogGroup);
				purchaseOrderRole.AddRole(editPurchaseOrderRole);
				_saveNeeded = true;
			}

		}

		/// <summary>
		/// Adds one LanguageRole per language returned by LanguageService, matched by CultureCode;
		/// roles whose language is no longer returned are left in place.
		/// </summary>
		protected virtual void EnsureLanguageRoles(ProductCatalogGroupRole productCatalogGroupRole, IList<Role> existingRoles) 
		{
			//ensure language roles underneath
			foreach (Language language in LanguageService.GetAllLanguages()) {
				
				Role parent = existingRoles.FirstOrDefault(x => x.ParentRole == productCatalogGroupRole && typeof(LanguageRole) == x.GetType() && x.CultureCode == language.CultureCode);
				if (parent == null) {
					parent = new LanguageRole(productCatalogGroupRole.ProductCatalogGroup, language);
					productCatalogGroupRole.AddRole(parent);

					_saveNeeded = true;
				}
			}
		}

		/// <summary>
		/// Each loop takes First again until the collection is empty instead of using foreach, so
		/// RemoveRole can shrink the collection being walked; this ends only if RemoveRole really
		/// removes the role from that collection.
		/// </summary>
		protected virtual void DeleteRole(Role role) {
			while (role.Users.Any()) {
				role.Users.First().RemoveRole(role);
			}
			while (role.UserGroups.Any()) {
				role.UserGroups.First().RemoveRole(role);
			}
			role.Delete();
		}

		protected virtual List<Role> GetExistingCatalogRoles(IEnumerable<Role> existingRoles) {
			// Keeps only roles of exactly ProductCatalogRole whose catalog is not deleted, so
			// roles of deleted catalogs are neither reused nor recreated.
			return existingRoles.Where(x => typeof(ProductCatalogRole) == x.GetType() && !((ProductCatalogRole)x).ProductCatalog.Deleted).ToList();
		}

		protected virtual IEnumerable<Role> GetExistingCatalogGroupRoles(IEnumerable<Role> existingRoles) {
			// ParentRole == null limits the result to top-level group roles; groups marked deleted
			// are excluded.
			return existingRoles.Where(x => x.ParentRole == null && typeof(ProductCatalogGroupRole) == x.GetType() && !((ProductCatalogGroupRole)x).ProductCatalogGroup.Deleted).ToList();			
		}

		protected virtual List<Role> GetAllRolesInternal() {
			return RoleRepository.Select(new AllRolesQuery()).ToList();
		}
	}
}
