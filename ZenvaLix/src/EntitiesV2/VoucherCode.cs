using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using ZenvaLix.Licensing;
using ZenvaLix.Infrastructure;



namespace ZenvaLix.EntitiesV2
{
    
	/// <summary>
	/// Voucher code with a use count and a use limit. It follows the same key-based equality rules
	/// as AdminTab.
	/// </summary>
	public class VoucherCode : IEntity
	{

        /// <summary>
        /// The current hashcode for this instance, used to cache the hashcode as it should never change after its first read from db
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// When set, GetRepo returns this repository directly, without the licence check.
        /// </summary>
        internal static IRepository<VoucherCode> _repo = null;

	    virtual public int Id
	    {
            get { return VoucherCodeId; }
	    }

        /// <summary>
        /// Gets a hashcode for this object, the object is considered mutable, so once we 
        /// get the hashcode the first time, we store it to work completely towards the pipeline
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The cached hash never changes. An instance hashed before its first save keeps the
            // hash of key 0 after the database assigns a key.
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();

            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            VoucherCode x = obj as VoucherCode;
            if (x == null)
                return false;

            // Key 0 means the code has not been saved yet.
            bool itemAIsTransient = Object.Equals(x.Id, default(int));
            bool itemBIsTransient = Object.Equals(Id, default(int));
            if (itemAIsTransient && itemBIsTransient)
                return (this == obj);

            // Saved codes are equal exactly when their keys match. Code text and counts are not
            // compared.
            return Id.Equals(x.Id);
        }

        public static bool operator ==(VoucherCode x, VoucherCode y)
        {
            // Two null references are equal. Null against an instance is not.
            if (ReferenceEquals(x, y))
                return true;

            bool xIsNull = Object.Equals(x, null);
            bool yIsNull = Object.Equals(y, null);

            if (xIsNull || yIsNull)
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(VoucherCode x, VoucherCode y)
        {
            return !(x == y);
        }

        /// <summary>The primary key<para>DB Type: int, PrimaryKey, MaxLength: 0</para></summary>
        virtual public int VoucherCodeId { get; protected set; }

        /// <summary>How many times have this code been used?<para>DB Type: int, MaxLength: 0</para></summary>
        virtual public int NumberUsed { get; set; }

        /// <summary>How many times can this code be used?<para>DB Type: int, MaxLength: 0</para></summary>
        virtual public int MaxUses { get; set; }

        /// <summary>The actual voucher code<para>DB Type: nvarchar, MaxLength: 100, Nullable</para></summary>
        virtual public string Code { get; set; }

        /// <summary>
        /// Generated anew for each constructed instance.
        /// </summary>
        virtual public System.Guid Guid { get; set; } = System.Guid.NewGuid();
        
        /// <summary>The VoucherTarget this code belongs to. </summary>
        virtual public VoucherTarget VoucherTarget { get; set; }

        internal static IRepository<VoucherCode> GetRepo()
        {   
            if (_repo != null) return _repo;
            // Nothing stores the resolved repository, so this check repeats on each call while
            // _repo is null.
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<VoucherCode>>();
        }

        
        public static VoucherCode Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static VoucherCode SingleOrDefault(Expression<Func<VoucherCode, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static VoucherCode FirstOrDefault(Expression<Func<VoucherCode, bool>> expression)
        {
            // Returns null when nothing matches. Unlike SingleOrDefault, it returns the first
            // match when several match.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<VoucherCode, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<VoucherCode> Find(Expression<Func<VoucherCode, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<VoucherCode> All()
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
        /// Deletes all rows matching the expression in one call.
        /// </summary>
        public static void Delete(Expression<Func<VoucherCode, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

    }
}
