using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using ZenvaLix.Licensing;
using ZenvaLix.Infrastructure;



namespace ZenvaLix.EntitiesV2
{
    
	/// <summary>
	/// Tab shown on an admin page. Instances compare and hash by their database key, so two loaded
	/// copies of the same row are equal.
	/// </summary>
	public class AdminTab : IEntity
	{

        /// <summary>
        /// The current hashcode for this instance, used to cache the hashcode as it should never change after its first read from db
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// When set, GetRepo returns this repository as it stands and skips the licence check and
        /// the factory lookup.
        /// </summary>
        internal static IRepository<AdminTab> _repo = null;

	    virtual public int Id
	    {
            get { return AdminTabId; }
	    }

        /// <summary>
        /// Gets a hashcode for this object, the object is considered mutable, so once we 
        /// get the hashcode the first time, we store it to work completely towards the pipeline
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The first hash read is kept for the life of the instance. If that read happens
            // before the first save, the hash stays that of key 0 even after the database assigns
            // a key. Add unsaved tabs to hashed sets only after saving them.
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();

            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            AdminTab x = obj as AdminTab;
            if (x == null)
                return false;

            // A key of 0 marks an instance that has not been saved yet.
            bool itemAIsTransient = Object.Equals(x.Id, default(int));
            bool itemBIsTransient = Object.Equals(Id, default(int));
            if (itemAIsTransient && itemBIsTransient)
                return (this == obj);

            // Once either side has a key, equality is decided by the key alone, whatever the other
            // fields hold.
            return Id.Equals(x.Id);
        }

        public static bool operator ==(AdminTab x, AdminTab y)
        {
            // A null reference equals only another null reference.
            if (ReferenceEquals(x, y))
                return true;

            bool xIsNull = Object.Equals(x, null);
            bool yIsNull = Object.Equals(y, null);

            if (xIsNull || yIsNull)
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(AdminTab x, AdminTab y)
        {
            return !(x == y);
        }

        /// <summary>A surrogate key for the AdminDashboardPage.<para>DB Type: int, PrimaryKey, MaxLength: 0</para></summary>
        virtual public int AdminTabId { get; protected set; }

        /// <summary>The actual Url for the AdminDashboardPage that hte TabId represents<para>DB Type: nvarchar, MaxLength: 500, Nullable</para></summary>
        virtual public string VirtualPath { get; set; }

        /// <summary>Sort the different pages by this<para>DB Type: int, MaxLength: 0</para></summary>
        virtual public int SortOrder { get; set; }

        /// <summary>Is this page supporting multiple cultures?<para>DB Type: bit, MaxLength: 0</para></summary>
        virtual public bool MultiLingual { get; set; }

        /// <summary>The key used to find the translation for this Dashboard item. Has to be in the For "Dashboard.*"<para>DB Type: nvarchar, MaxLength: 100, Nullable</para></summary>
        virtual public string ResouceKey { get; set; }

        /// <summary>Used for pages to have a save button as default<para>DB Type: bit, MaxLength: 0</para></summary>
        virtual public bool HasSaveButton { get; set; }

        /// <summary>Used for pages to have a delete button as default<para>DB Type: bit, MaxLength: 0</para></summary>
        virtual public bool HasDeleteButton { get; set; }

        /// <summary>Should this page be enabled (AKA shown)<para>DB Type: bit, MaxLength: 0</para></summary>
        virtual public bool Enabled { get; set; }

        /// <summary>
        /// A fresh Guid is made for every constructed instance, so it cannot identify a row until
        /// it is saved.
        /// </summary>
        virtual public System.Guid Guid { get; set; } = System.Guid.NewGuid();
        
        /// <summary>Association with AdminPage. </summary>
        virtual public AdminPage AdminPage { get; set; }

        /// <summary>
        /// The licence check runs on every call while _repo is null, because the resolved
        /// repository is returned without being stored.
        /// </summary>
        internal static IRepository<AdminTab> GetRepo()
        {   
            if (_repo != null) return _repo;
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<AdminTab>>();
        }

        
        public static AdminTab Get(object id)
        {
            return GetRepo().Get(id);
        }

        /// <summary>
        /// This takes one match. FirstOrDefault below takes the first of several matches.
        /// </summary>
        public static AdminTab SingleOrDefault(Expression<Func<AdminTab, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static AdminTab FirstOrDefault(Expression<Func<AdminTab, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<AdminTab, bool>> expression)
        {
            // This goes through All(), so it passes the same licence check as the other lookups.
            return All().Any(expression);
        }

        public static IList<AdminTab> Find(Expression<Func<AdminTab, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<AdminTab> All()
        {
            return GetRepo().Select();
        }

        
        public virtual void Save()
        {
            GetRepo().Save(this);
        }

        public virtual void Delete()
        {
            GetRepo().Delete(this);
        }

        /// <summary>
        /// Removes every row the expression matches. An expression that matches nothing deletes
        /// nothing.
        /// </summary>
        public static void Delete(Expression<Func<AdminTab, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

    }
}
