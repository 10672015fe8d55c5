using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Security
{
    /// <summary>
    /// Role-based access checks on entities; TRole names the role type guarding an entity and
    /// TEntity the entity type being checked.
    /// </summary>
    public interface ISecurityService
    {
        /// <summary>
        /// This method filters out a list of entities (i.e. CatalogNodes) wich can NOT be accessed by the users current roles.
        /// </summary>
        IList<TEntity> Filter<TRole, TEntity>(IList<TEntity> unfilteredEntities);
        /// <summary>
        /// Checks if the current user belongs to the supplied role.
        /// </summary>
        /// <typeparam name="TEntity">The entity type (i.e. CatalogNode)</typeparam>
        /// <returns>true if the current user belons to the defined role, false otherwise.</returns>
        bool UserCanAccess<TEntity>(TEntity entity);
        /// <summary>
        /// Checks if the current user belongs to the supplied role.
        /// </summary>
        /// <typeparam name="TRole">The role type (i.e. CatalogGroup)</typeparam>
        /// <typeparam name="TEntity">The entity type (i.e. CatalogNode)</typeparam>
        /// <returns>true if the current user belons to the defined role, false otherwise.</returns>
        bool UserCanAccess<TRole, TEntity>(TEntity entity);
        /// <summary>
        /// Checks if the current user has a particular role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>true if the current user has the specified role, false otherwise.</returns>
        bool UserIsInRole(Role role);
        /// <summary>
        /// Gets the current logged in user.
        /// </summary>
        /// <returns>The current user logged in, null if no is logged in.</returns>
        User GetCurrentUser();
		/// <summary>
        /// This method checks if user is assigned to root node (actually its true, if root node is not assigned )    /// Checks if the specified user belongs to the supplied role.
		/// </summary>
		/// <typeparam name="TRole">The role.</typeparam>
		/// <typeparam name="TEntity">The type of the entity.</typeparam>
		/// <param name="entity">The entity.</param>
		/// <param name="user">The user.</param>
		/// <returns>True if user is assigned to root node and hence can access any node (as if it is in the role of root node), or user is in the specified role.</returns>
        bool UserCanAccess<TRole, TEntity>(TEntity entity, User user);
		/// <summary>
        /// This method checks if user is assigned to root node (hence if its true can access any node (as if it is in the role of root node), or if user belongs to the supplied role.
		/// </summary>
		/// <typeparam name="TRole">The role.</typeparam>
		/// <typeparam name="TEntity">The type of the entity.</typeparam>
		/// <param name="entity">The entity.</param>
		/// <param name="user">The user.</param>
		/// <returns>True if user has the specified role.</returns>
        bool UserHasRole<TRole, TEntity>(TEntity entity, User user);
    }
}
