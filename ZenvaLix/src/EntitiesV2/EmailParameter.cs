/*
 * Persisted entity that pairs a Name with a GlobalResourceKey and a QueryStringKey, and compares
 * instances by their database id. Every helper, static or instance, first calls GetRepo. GetRepo
 * returns the assigned _repo, or else checks the licence and resolves an
 * IRepository<EmailParameter> from the object factory. Lookups, listing, saving and deletion all
 * forward straight to that repository, so behaviour on no match or on many matches is decided
 * there.
 */
namespace ZenvaLix.EntitiesV2{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Named parameter that links a global resource key to a query-string key. It uses the plain
    /// repository, so deletion is not soft.
    /// </summary>
    public class EmailParameter : IEntity
    {
        #region Unused

        /// <summary>
        /// Each new instance gets a fresh random Guid, which plays no part in Equals or
        /// GetHashCode.
        /// </summary>
        public virtual System.Guid Guid { get; set; } = System.Guid.NewGuid();

        #endregion

        #region IEntity
        /// <summary>
        /// Id is a read-only view of EmailParameterId, so it reads 0 until that protected setter is
        /// used.
        /// </summary>
        public virtual int Id { get { return EmailParameterId; } }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                // Computed once; see the note on unsaved ids under Equals.
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        } private int? _hashCode;

        public override bool Equals(object obj)
        {
            var other = obj as EmailParameter;

            if (other == null) return false;

            // Unsaved parameters, whose ids are both 0, are equal only if they are the same
            // object.
            var idsAreNotSet = object.Equals(other.Id, 0) && object.Equals(this.Id, 0);
            
            if(idsAreNotSet)
            {
                return object.ReferenceEquals(this, obj);
            }

            // Once either id is non-zero, only the ids are compared: two objects with id 5 are
            // equal, while ids 0 and 5 are not.
            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(EmailParameter x, EmailParameter y)
        {
            // Checking references first also covers both sides being null, so null == null is
            // true.
            if (object.ReferenceEquals(x, y))
                return true;

            // Casting to object keeps these null tests from calling this operator again.
            if (((object)x == null) || ((object)y == null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(EmailParameter x, EmailParameter y)
        {
            return !(x == y);
        }
        #endregion

        
        #region EntitiesCollumns
        
        public virtual int EmailParameterId { get; protected set; }
        public virtual string Name { get; set; }
        public virtual string GlobalResourceKey { get; set; }
        public virtual string QueryStringKey { get; set; }

        #endregion

        #region Repo
        internal static IRepository<EmailParameter> _repo;

        /// <summary>
        /// Without _repo set, every call runs the licence check and resolves the repository again.
        /// </summary>
        internal static IRepository<EmailParameter> GetRepo(){
            if(_repo != null)
                return _repo;
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
            var repo =  ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IRepository<EmailParameter>>();
            return repo;
        }

        #endregion

        #region Methods
        #region Get

        /// <summary>
        /// The id is passed through unchanged, and whatever the repository's Get yields is
        /// returned.
        /// </summary>
        public static EmailParameter Get(object id){
            var repo = GetRepo();
            return repo.Get(id);
        }

        #endregion

        #region Get - FilterExpression

        public static EmailParameter SingleOrDefault(Expression<Func<EmailParameter, bool>> expression){
            var repo = GetRepo();
            return repo.SingleOrDefault(expression);
        }

        public static EmailParameter FirstOrDefault(Expression<Func<EmailParameter, bool>> expression){
            var repo = GetRepo();
            
            // Takes the first match rather than requiring exactly one, so duplicates do not throw
            // here.
            return repo.Select(expression).FirstOrDefault();
        }

        /// <summary>
        /// Any is applied to the IQueryable from All(), so the expression is added to the
        /// repository's base query.
        /// </summary>
        public static bool Exists(Expression<Func<EmailParameter, bool>> expression){
            return All().Any(expression);
        }


        #endregion

        #region Find

        public static IList<EmailParameter> Find(System.Linq.Expressions.Expression<System.Func<EmailParameter, bool>> expression){
            var repo = GetRepo();

            
            // ToList runs the query at once, unlike All(), which hands back a deferred query.
            return repo.Select(expression).ToList();
        }

        #endregion


        #region All
        public static IQueryable<EmailParameter> All()
        {
            var repo = GetRepo();
            return repo.Select();
        }
        #endregion

        #region Save
        public virtual void Save(){
                GetRepo().Save(this);
        }
        #endregion
        #region Delete
        public virtual void Delete(){
            GetRepo().Delete(this);
        }
        public static void Delete(System.Linq.Expressions.Expression<System.Func<EmailParameter, bool>> expression)
        {
            // Matching rows are removed through one repository call, and no instances are loaded
            // in this method.
            GetRepo().DeleteMany(expression);
        }
        #endregion
        #endregion
    }
}
