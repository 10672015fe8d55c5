using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Extensions;


namespace ZenvaLix.EntitiesV2
{
	public class User:IEntity,INamedEntity,INamedReadOnly 
		{
			/// <summary>
			/// Cached on first call; an instance hashed before it is saved keeps the hash of Id 0.
			/// </summary>
			private int? _hashCode;
		internal static IRepository<User> _repo;

		/// <summary>
		/// Don't use the Id field! You should use the specific id. The Id field is only for internal usage.
		/// </summary>
		public virtual int Id
		{
			get { return UserId; }
		}

		/// <summary>
		/// Override Equals and GetHashCode to provide transient instance checking for NHibernate.
		/// </summary>
		public override int GetHashCode()
		{
			if (!_hashCode.HasValue)
				_hashCode = Id.GetHashCode();

			return _hashCode.Value;
		}

		/// <summary>
		/// Override this method to provide transient instance equality checking for NHibernate.
		/// </summary>
		public override bool Equals(object obj)
		{
			User other = obj as User;

			if (other == null)
				return false;

			// Only two unsaved instances, both with Id 0, fall back to reference equality.
			var thisIsTransient = Object.Equals(other.Id, 0);
			var otherIsTransient = Object.Equals(Id, 0);

            if (thisIsTransient && otherIsTransient)
                return ReferenceEquals(this, obj);

            return Id.Equals(other.Id);
		}

		public static bool operator ==(User x, User y)
		{
		    if (ReferenceEquals(x, y)) {return true;}

		    if ((object) x == null || (object) y == null)
		    {
		        return false;
		    }

		    return x.Equals(y);
		}

		public static bool operator !=(User x, User y)
		{
			return !(x == y);
		}

public virtual int UserId { get;  protected set; } 
public virtual string UserName { get; set; } 
public virtual string ExternalId { get; set; } 
public virtual string FirstName { get; set; } 
		/// <summary>
		/// Helper method to load the repository with the correct type.
		/// Internal so it is not serialized with the asbx service.
		/// </summary>
		internal static IRepository<User> GetRepo()
		{
			if(_repo != null)
				return _repo;

			// The licence is checked on every call unless _repo has been set.
			LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<User>>();
		}

		/// <summary>
		/// Returns the element with the specified primarykey, or null if no element can be found.
		/// 
		/// <remarks>Get does not work when the PrimaryKey of the entity is an identity (auto incrementing),
		/// because how GetById is implemented with NHibernate. Please use 'SingleOrDefault' instead.
		/// More info here: http://sourceforge.net/p/nhibernate/mailman/message/2066600/</remarks>
		/// <example>
		/// Don't use this: User.Get(1);
		/// Do use this: User.SingleOrDefault(x => x.UserId == 1);
		/// </example>
		/// </summary>
		public static User Get(object id)
		{
		    return GetRepo().Get(id);
		}

		/// <summary>
		/// Perform an query filtering afterwards... e.g. User.SingleOrDefault(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static User SingleOrDefault(Expression<Func<User, bool>> expression)
		{
		    return GetRepo().SingleOrDefault(expression);
		}

        /// <summary>
        /// Perform an query filtering afterwards on all ... e.g. User.FirstOrDefault(o=> o.EmailAddress == "me@example.com");
        /// </summary>
        /// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
        public static User FirstOrDefault(Expression<Func<User, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		/// <summary>
		/// Will return true if any entries matching the query in the .Find(query)
		/// </summary>
		public static bool Exists(Expression<Func<User, bool>> expression)
		{
			return All().Any(expression);
		}

		/// <summary>
		/// Query for results... e.g. User.Find(o=> o.EmailAddress == "me@example.com");
		/// </summary>
		/// <param name="expression">The query. E.g. x => x.EmailAddress = 'me@example.com'</param>
		public static IList<User> Find(Expression<Func<User, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		/// <summary>
		/// Return the underlying IQueryable. Use this for linq queries  e.g User.All().Where(user => user.SomeValue = "Value").Select(user => user.Id);
		/// </summary>
		public static IQueryable<User> All()
		{
			return GetRepo().Select();
		}

		/// <summary>
		/// Persist the instance
		/// </summary>
		public virtual void Save()
		{
			GetRepo().Save(this as User);
		}

		/// <summary>
		/// Delete the instance
		/// </summary>
		public virtual void Delete()
		{
			GetRepo().Delete(this as User);
		}

		/// <summary>
		/// Delete all User instances with the specified expression
		/// </summary>
		public static void Delete(Expression<Func<User, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		public virtual System.Collections.Generic.ICollection<Role> Roles 
		{
		    get { return _roles; }
		    set { _roles = value; }
		}
		
		/// <summary>
		/// Both sides of the many-to-many link are updated, so role.Users must not be null.
		/// </summary>
		public virtual void AddRole(Role role)
		{
			Roles.Add(role as Role);
			role.Users.Add(this as User);
		}
		/// <summary>
		/// Removes the link from both sides; if the role is absent, Remove does nothing.
		/// </summary>
		public virtual void RemoveRole(Role role)
		{
			Roles.Remove(role as Role);
			role.Users.Remove(this as User);
		}
		/// <summary>
		/// Unlike Roles, there is no helper here, so callers must keep both sides of a group link
		/// in step themselves.
		/// </summary>
		public virtual System.Collections.Generic.ICollection<UserGroup> UserGroups 
		
		{
		    get { return _userGroups; }
		    set { _userGroups = value; }
		}
		

ICollection<Role> _roles = new List<Role>(); 
ICollection<UserGroup> _userGroups = new List<UserGroup>(); 
public virtual bool IsAdmin { get; set; }
/// <summary>
/// Name is another way to reach UserName; setting either one changes both.
/// </summary>
public virtual string Name
{
    get { return UserName; }
    set { UserName = value; }
}
		public User()
		{
    }
public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();
		/// <summary>
		/// Only UserName is set here; the collections and Guid come from their field initializers.
		/// </summary>
		public User(string userName)
		{
			UserName = userName;
		}
}
}
