using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ZenvaLix.EntitiesV2 {
    using ZenvaLix;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Licensing;
    
    
    /// <summary>
    /// Class definition for the entity Price.
    /// </summary>
    public class Price : IEntity {
        
        internal static IRepository<Price> _repo = null;
        /// <summary>
        /// Price object represents the pricing details for a given product given in a certain currency.
        /// </summary>
        public Price() {
            this.Guid = Guid.NewGuid();
        }
        
        public virtual System.Guid Guid {
            get;
            set;
        } = System.Guid.NewGuid();
        
        public virtual PriceGroup PriceGroup {
            get;
            set;
        }
        
        /// <summary>
        /// Id is an short hand notation for the Id of the entity
        /// which is specified by the PriceId property.
        /// You can set any property marked as an identity column in the
        /// definition of the entity.
        /// </summary>
        public virtual int Id {
            get {
                return this.PriceId;
            }
        }
        
        /// <summary>
        /// The hash is cached on first use. If that happens before saving, it stays fixed at the
        /// hash of 0.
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
            Price entity = obj as Price;
            if ((entity == null)) {
                return false;
            }
            // An Id of 0 marks an unsaved entity. Two unsaved prices are equal only when they are
            // the same reference.
            bool incomingEntityIsTransient = Object.Equals(entity.Id, 0);
            bool thisEntityIsTransient = Object.Equals(Id, 0);
            if ((incomingEntityIsTransient && thisEntityIsTransient)) {
                return (this == obj);
            }
            // For saved prices, equality is by PriceId alone, whatever the amount or price group.
            return Id.Equals(entity.Id);
        }
        
        /// <summary>
        /// The equality operator is overrided so we can compare
        /// entities safely across app domains.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator ==(Price x, Price y) {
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
        public static bool operator !=(Price x, Price y) {
            return (x == y) == false;
        }
        
        public virtual int PriceId {
            get;
            protected set;
        }
        
        public virtual decimal Amount {
            get;
            set;
        }
        
        /// <summary>
        /// A preset _repo skips the licence check. Otherwise the licence is checked on every
        /// access.
        /// </summary>
        internal static IRepository<Price> GetRepo() {
            if ((_repo != null)) {
                return _repo;
            }
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<Price>>();
        }
        
        /// <summary>
        /// Get a single instance of Price based on its ID
        /// </summary>
        /// <param name="id">The id of the entity you wish to retrieve</param>
        /// <returns>The entity you requested or null</returns>
        public static Price Get(object id) {
            return GetRepo().Get(id);
        }
        
        /// <summary>
        /// Get a single instance of Price based on a predicate. 
        /// </summary>
        /// <remarks>
        /// If more than one entity was found it will return the first. 
        /// </remarks>
        /// <param name="expression">The expression to evaluate</param>
        /// <returns>The entity matching your query or null</returns>
        public static Price SingleOrDefault(Expression<Func<Price, bool>> expression) {
            return GetRepo().SingleOrDefault(expression);
        }
        
        /// <summary>
        /// Uses an predicate when getting the first instance of Price that matches the predicate
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>The first (and hopefully only) entity matching your predicate</returns>
        public static Price FirstOrDefault(Expression<Func<Price, bool>> expression) {
            return GetRepo().Select(expression).FirstOrDefault();
        }
        
        /// <summary>
        /// Returns true or false based on the existence of the parameter predicate
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static bool Exists(Expression<Func<Price, bool>> expression) {
            // This goes through All, so it passes the licence check in the same way.
            return All().Any(expression);
        }
        
        /// <summary>
        /// Returns all instances of Price matching the predicate
        /// </summary>
        /// <returns></returns>
        public static IList<Price> Find(Expression<Func<Price, bool>> expression) {
            return GetRepo().Select(expression).ToList();
        }
        
        /// <summary>
        /// Returns all Price
        /// </summary>
        /// <returns></returns>
        public static IQueryable<Price> All() {
            return GetRepo().Select();
        }
        
        public virtual void Save() {
            GetRepo().Save(this);
        }
        
        public virtual void Delete() {
            GetRepo().Delete(this);
        }

        public static void Delete(Expression<Func<Price, bool>> expression) {
            GetRepo().DeleteMany(expression);
        }
    }
}
