using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using System.Linq.Expressions;
// BaseClass template, write your own methods in the Data entity.
namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Entity compared by database identity; unsaved instances (Id 0) compare only by reference.
    /// </summary>
    public class AdminPage : IEntity
    {
        /// <summary>
        /// Hash code is cached on first use so it stays stable inside hash sets even after saving
        /// assigns a new Id.
        /// </summary>
        private int? _hashCode;

		internal static IRepository<AdminPage> _repo;

        public virtual int Id { get { return AdminPageId;} }
		public override int GetHashCode()
		{
			// If hashed while unsaved, the cached value stays that of Id 0, so it no longer
			// follows the Id after the first save.
			if (!_hashCode.HasValue)
		    {
		        _hashCode = Id.GetHashCode();
		    }
		    return _hashCode.Value;
		}
		public override bool Equals(object obj)
        {
            var val = obj as AdminPage;
            if (val == null) { return false; }

            bool thisIsNew = Object.Equals(val.Id, default(Int32));
            bool valIsNew = Object.Equals(Id, default(Int32));

            // Two unsaved instances are equal only when they are the same object, so different new
            // pages never collapse into one.
            if (thisIsNew && valIsNew) { return ((object)this) == obj; }
            return Id.Equals(val.Id);
        }
        public static bool operator ==(AdminPage x, AdminPage y)
        {
            if (ReferenceEquals(x, y)) { return true; }
            // A null on only one side is unequal; the reference check above already covered both
            // null.
            if(((object)x == null) || ((object)y == null))
                return false;
            return x.Equals(y);
        }

        public static bool operator !=(AdminPage x, AdminPage y)
       {
           return !(x == y);
       }

		
        					public virtual int AdminPageId { get; protected set; }
		
		
        					public virtual string FullName { get; set; }
		
		
        					public virtual string ActiveTab { get; set; }



        /// <summary>
        /// The licence check runs before each resolve while no repository is assigned to _repo; an
        /// assigned _repo skips it.
        /// </summary>
        internal static IRepository<AdminPage> GetRepo()
        {
            if (_repo != null)
                return _repo;

            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<AdminPage>>();

        }

		public static AdminPage Get(object id)
		{
			return ((IRepository<AdminPage>)GetRepo()).Get(id);
		}
		/// <summary>
		/// Returns the first AdminPage. If there is more than one element with the expression will an exception be thrown.
        /// <example>
        ///    myEntities = Uc_AdminPage.Where(e => e.Name == "foo")
        /// </example>
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static AdminPage SingleOrDefault(Expression<Func<AdminPage, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}
		/// <summary>
        /// Returns the first AdminPage. If there are several instances will <c>First</c> return the first instance.
        /// <example>
        ///    myEntities = Uc_AdminPage.Where(e => e.Name == "foo")
        /// </example>        
		/// </summary>
		/// <returns>If nothing can be found in the database will null be returned.</returns>
		public static AdminPage FirstOrDefault(Expression<Func<AdminPage, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<AdminPage, bool>> expression)
		{
		    // Exists goes through All, so it also passes the licence check.
		    return All().Any(expression);
		}
		public static IList<AdminPage> Find(Expression<Func<AdminPage, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}
		public static IQueryable<AdminPage> All() 
		{
			return GetRepo().Select();
		}

		public virtual void Save()
		{ 
			((IRepository<AdminPage>)GetRepo()).Save(this);
		}
		public virtual void Delete()
		{
			((IRepository<AdminPage>)GetRepo()).Delete(this);
		}
        public static void Delete(Expression<Func<AdminPage, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

        
        /// <summary>
        /// One-to-many relationship.
        /// </summary>
		public virtual ICollection<AdminTab> AdminTabs {get; set;}       

        /// <summary>
        /// Each new instance gets a fresh Guid; loading from the database may replace it.
        /// </summary>
        public virtual Guid Guid { get; set; } = Guid.NewGuid();

    }

}
