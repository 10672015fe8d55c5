using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ZenvaLix.EntitiesV2 {
    using ZenvaLix;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Licensing;
    
    
    public class CurrencyExchangeRate : IEntity {
        
        internal static IRepository<CurrencyExchangeRate> _repo = null;
        
        public virtual Currency FromCurrency { get; set; }
        
        public virtual Currency ToCurrency { get; set; }
        
        /// <summary>
        /// Id is an short hand notation for the Id of the entity
        /// which is specified by the CurrencyExchangeRateId property.
        /// You can set any property marked as an identity column in the
        /// definition of the entity.
        /// </summary>
        public virtual int Id {
            // Id simply mirrors the identity value, which is 0 until the entity has been saved.
            get {
                return this.CurrencyExchangeRateId;
            }
        }
        
        /// <summary>
        /// The hash is cached on first use. If that happens before saving, it stays the hash of 0
        /// after Id changes, which keeps the entity findable in hashed sets.
        /// </summary>
        public override int GetHashCode() {
            if ((this._hashCode.HasValue == false)) {
                this._hashCode = Id.GetHashCode();
            }
            return this._hashCode.Value;
        }
        
        private int? _hashCode;
        
        /// <summary>
        /// Equals is overrided so we can compare gui safely across
        /// app domains.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj) {
            CurrencyExchangeRate entity = obj as CurrencyExchangeRate;
            if ((entity == null)) {
                return false;
            }
            // An Id of 0 marks an unsaved entity. Two unsaved entities are equal only by
            // reference.
            bool incomingEntityIsTransient = Object.Equals(entity.Id, 0);
            bool thisEntityIsTransient = Object.Equals(Id, 0);
            if ((incomingEntityIsTransient && thisEntityIsTransient)) {
                // Here == only reaches Equals when the references differ, so this ends up false
                // for distinct objects.
                return (this == obj);
            }
            // Once either entity has a real Id, equality is by Id alone.
            return Id.Equals(entity.Id);
        }
        
        /// <summary>
        /// The equality operator is overrided so we can compare
        /// entities safely across app domains.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator ==(CurrencyExchangeRate x, CurrencyExchangeRate y) {
            // Checking for the same reference first also makes null == null true.
            if (Object.ReferenceEquals(x, y)) {
                return true;
            }
            if (((object)x == null) 
                        || ((object)y == null)) {
                return false;
            }
            return x.Equals(y);
        }
        
        /// <summary>
        /// Returns the opposite of == operator
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator !=(CurrencyExchangeRate x, CurrencyExchangeRate y) {
            return (x == y) == false;
        }
        
        public virtual int CurrencyExchangeRateId {
            get;
            protected set;
        }
        
        public virtual decimal Rate {
            get;
            set;
        }
        
        /// <summary>
        /// A repository set in _repo skips the licence check. Otherwise the licence is checked on
        /// every call before the repository is resolved.
        /// </summary>
        internal static IRepository<CurrencyExchangeRate> GetRepo() {
            if ((_repo != null)) {
                return _repo;
            }
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<CurrencyExchangeRate>>();
        }
        
        /// <summary>
        /// Get a single instance of CurrencyExchangeRate based on its ID
        /// </summary>
        /// <param name="id">The id of the entity you wish to retrieve</param>
        /// <returns>The entity you requested or null</returns>
        public static CurrencyExchangeRate Get(object id) {
            return GetRepo().Get(id);
        }
        
        /// <summary>
        /// Get a single instance of CurrencyExchangeRate based on a predicate. 
        /// </summary>
        /// <remarks>
        /// If more than one entity was found it will return the first. 
        /// </remarks>
        /// <param name="expression">The expression to evaluate</param>
        /// <returns>The entity matching your query or null</returns>
        public static CurrencyExchangeRate SingleOrDefault(Expression<Func<CurrencyExchangeRate, bool>> expression) {
            return GetRepo().SingleOrDefault(expression);
        }
        
        /// <summary>
        ///Uses an predicate when getting the first instance of CurrencyExchangeRate that matches the predicate
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>The first (and hopefully only) entity matching your predicate</returns>
        public static CurrencyExchangeRate FirstOrDefault(Expression<Func<CurrencyExchangeRate, bool>> expression) {
            return GetRepo().Select(expression).FirstOrDefault();
        }
        
        /// <summary>
        /// Returns true or false based on the existence of the parameter predicate
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static bool Exists(Expression<Func<CurrencyExchangeRate, bool>> expression) {
            // Goes through All, so it passes the licence check in the same way.
            return All().Any(expression);
        }
        
        /// <summary>
        /// Returns all instances of CurrencyExchangeRate matching the predicate
        /// </summary>
        /// <returns></returns>
        public static IList<CurrencyExchangeRate> Find(Expression<Func<CurrencyExchangeRate, bool>> expression) {
            return GetRepo().Select(expression).ToList();
        }
        
        /// <summary>
        /// Returns all CurrencyExchangeRate
        /// </summary>
        /// <returns></returns>
        public static IQueryable<CurrencyExchangeRate> All() {
            return GetRepo().Select();
        }
        
        public virtual void Save() {
            GetRepo().Save(this);
        }
        
        public virtual void Delete() {
            GetRepo().Delete(this);
        }
        
        public static void Delete(Expression<Func<CurrencyExchangeRate, bool>> expression) {
            GetRepo().DeleteMany(expression);
        }
        
        /// <summary>
        /// Each new instance gets a new Guid unless it is overwritten later.
        /// </summary>
        public virtual System.Guid Guid {
            get;
            set;
        } = System.Guid.NewGuid();
    }
}
