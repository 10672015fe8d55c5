using System;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using System.Linq;
using System.Collections.Generic;
using ZenvaLix.Licensing;

namespace ZenvaLix.EntitiesV2{
  public class Role : IEntity
	{
		public virtual int Id {
			get { return RoleId; }
		}
		private int? _hashCode;
    
		/// <summary>
		/// Generate hashCode for <c>Id</c>.
		/// </summary>
		/// <returns>
		/// A integer with hashcode for the <c>Id</c>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is fixed at the first call, so a role put in a hash set before saving keeps
			// the Id-0 hash after saving.
			if (_hashCode.HasValue)
				return _hashCode.Value;

			_hashCode = Id.GetHashCode();
			return _hashCode.Value;
		}

		/// <summary>
		/// Determines whether the supplied object is equal to the
		/// current one.
		/// </summary>
		/// <param name="obj">
		/// A <see cref="System.Object"/> to compare with.
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var compareTo = obj as Role;

			if (ReferenceEquals(compareTo, null))
				return false;

			// Unsaved roles (Id 0) are equal only to themselves, so several new roles can sit in
			// one collection without colliding.
			var compareToHasDefaultId = object.Equals(compareTo.Id, default(int));
			var currentHasDefaultId = object.Equals(Id, default(int));
			if (compareToHasDefaultId && currentHasDefaultId)
				return ReferenceEquals(this, obj);

			return Id.Equals(compareTo.Id);
		}


		/// <summary>
		/// Checks equality between two objects.
		/// </summary>
		/// <param name="x">First object.</param>
		/// <param name="y">Second object.</param>
		/// <returns>
		/// A <see cref="System.Boolean"/>
		/// </returns>
		public static bool operator ==(Role x, Role y)
		{
			return Equals(x, y);
		}

		/// <summary>
		/// Checks if two objects are inequal.
		/// </summary>
		/// <param name="x">Frist object</param>
		/// <param name="y">Second object</param>
		/// <returns>
		/// A <see cref="System.Boolean"/>.
		/// </returns>
		public static bool operator !=(Role x, Role y)
		{
			return !(x == y);
		}
		
		public virtual int RoleId { get; protected set; }
		
		public virtual string Name { get; set; }
		
		public virtual string CultureCode { get; set; }
		public virtual int RoleType { get; set; }


		internal static IRepository<Role> _repo;
		#region repository

		// returns the repository
		internal static IRepository<Role> GetRepo() {
		    // When _repo is set, no licence check runs; otherwise the licence is checked and the
		    // repository resolved on every call.
		    if (_repo != null) {
                return _repo;
            }

            LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<Role>>();
		}

		// gets an instance by id
		public static Role Get(object id) {
			return GetRepo().Get(id);
		}

		// gets an instance by a filter expression
		public static Role SingleOrDefault(Expression<Func<Role, bool>> expression) {
			return GetRepo().SingleOrDefault(expression);
		}

		// gets an instance by a filter expression
		public static Role FirstOrDefault(Expression<Func<Role, bool>> expression) {
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<Role, bool>> expression)
		{
			// Builds the query through All(), so it passes the same licence check as the other
			// lookups.
			return All().Any(expression);
		}

		// gets a list by a filter expression
		public static IList<Role> Find(Expression<Func<Role, bool>> expression) {
			return GetRepo().Select(expression).ToList();
		}

		// gets all instances of Role
		public static IQueryable<Role> All() {
			return GetRepo().Select();
		}

		// saves the current instance
		public virtual void Save() {
			GetRepo().Save(this);
		}

		// deletes the current instance
		public virtual void Delete() {
			GetRepo().Delete(this);
		}

		// deletes any instance that matches the filter expression
		public static void Delete(Expression<Func<Role, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}
		#endregion
			/// <summary>
			/// Collections start empty rather than null, so Add and Remove work on a new role
			/// before it is loaded or saved.
			/// </summary>
			private ICollection<User> _users = new List<User>();
		private ICollection<UserGroup> _userGroups = new List<UserGroup>();
		private ICollection<Role> _roles = new List<Role>();
		public virtual Role ParentRole { get; set; }
		 
		public virtual ICollection<User> Users {
			get { return _users; }
			set { _users = value; }
		}
		public virtual ICollection<UserGroup> UserGroups {
			get { return _userGroups; }
			set { _userGroups = value; }
		}
		public virtual ICollection<Role> Roles {
			get { return _roles; }
			set { _roles = value; }
		}
		#region methods
		/// <summary>
		/// Keeps both sides of the role-user link in step; the user's Roles collection must not be
		/// null.
		/// </summary>
		public virtual void AddUser(User user)
		{
			Users.Add(user);
			user.Roles.Add(this);
		}

		public virtual void RemoveUser(User user)
		{
			// Removes from both sides; a user not in the collection is simply left unchanged,
			// since Remove returns false.
			Users.Remove(user);
			user.Roles.Remove(this);
		}

		/// <summary>
		/// Always false for any entity, whatever the role holds.
		/// </summary>
		public virtual bool Allows<TEntity>(TEntity entity)
		{
			return false;
		}

		/// <summary>
		/// Always false for any Guid.
		/// </summary>
		public virtual bool Allows(Guid guid)
		{
			return false;
		}

		/// <summary>
		/// Sets the child's parent before adding it; adding a role that already has another parent
		/// moves only the ParentRole reference, not the old parent's Roles list.
		/// </summary>
		public virtual void AddRole(Role role)
		{
			role.ParentRole = this;
			Roles.Add(role);
		}

		public virtual void RemoveRole(Role role)
		{
			// Clears the parent even when the role was not in this role's Roles.
			role.ParentRole = null;
			Roles.Remove(role);
		}

		/// <summary>
		/// Always true.
		/// </summary>
		public virtual bool Filters()
		{
			return true;
		}
		#endregion
		public virtual System.Guid Guid { get; set; } = Guid.NewGuid(); 
  }
}
