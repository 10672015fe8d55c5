using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ZenvaLix.EntitiesV2 {
    using ZenvaLix;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Licensing;
    
    
    /// <summary>
    /// Class definition for the entity EntityProperty.
    /// The EntityProperty class allows you to define properites on entities using the datatype and definition API. 
    /// As such it can be defined on any entity which inherits from the Definition base class.
    /// </summary>
    public class EntityProperty : ZenvaLix.EntitiesV2.Definitions.IProperty, IEntity {
        
        /// <summary>
        /// When set, this repository replaces the resolved one and no licence check is made.
        /// </summary>
        internal static IRepository<EntityProperty> _repo = null;
        
        /// <summary>
        /// This is the object relation to the DefinitionField type.
        /// You can traverse the relation and create complex queries which filters
        /// by properties on the DefinitionField object.
        /// </summary>
        public virtual DefinitionField DefinitionField {
            get;
            set;
        }
        
        public virtual ZenvaLix.EntitiesV2.Definitions.IDefinitionField GetDefinitionField() {
            return this.DefinitionField;
        }
        
        public virtual object GetValue() {
            return this.Value;
        }
        
        public virtual void SetValue(object value) {
            // Null is stored as an empty string. Other values are converted to a culture-neutral
            // form by the data type's definition name, so DefinitionField and its DataType must be
            // set first.
            this.Value = ((value == null) ? string.Empty : TypeConversionHelpers.GetCultureNeutralValue(value, this.DefinitionField.DataType.DefinitionName));
        }
        
        /// <summary>
        /// Id is an short hand notation for the Id of the entity
        /// which is specified by the EntityPropertyId property.
        /// You can set any property marked as an identity column in the
        /// definition of the entity.
        /// </summary>
        public virtual int Id {
            get {
                return this.EntityPropertyId;
            }
        }
        
        /// <summary>
        /// The hash is cached on first use. An entity hashed before saving keeps the hash of Id 0.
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
            EntityProperty entity = obj as EntityProperty;
            if ((entity == null)) {
                return false;
            }
            // An Id of 0 marks an unsaved entity. Two unsaved entities are only equal when they
            // are the same reference.
            bool incomingEntityIsTransient = Object.Equals(entity.Id, 0);
            bool thisEntityIsTransient = Object.Equals(Id, 0);
            if ((incomingEntityIsTransient && thisEntityIsTransient)) {
                return (this == obj);
            }
            // For saved entities, equality is by EntityPropertyId alone.
            return Id.Equals(entity.Id);
        }
        
        /// <summary>
        /// The equality operator is overrided so we can compare
        /// entities safely across app domains.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool operator ==(EntityProperty x, EntityProperty y) {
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
        public static bool operator !=(EntityProperty x, EntityProperty y) {
            return (x == y) == false;
        }
        
        /// <summary>
        /// The setter is protected, so only the class and its subclasses can set the Id, such as
        /// when the entity is loaded.
        /// </summary>
        public virtual int EntityPropertyId {
            get;
            protected set;
        }
        
        public virtual Guid EntityId {
            get;
            set;
        }
        
        public virtual string Value {
            get;
            set;
        }
        
        public virtual int Version {
            get;
            set;
        }

        /// <summary>
        /// Culture code
        /// </summary>
        public virtual string CultureCode { get; set; }
        
        public virtual System.Guid Guid {
            get;
            set;
        } = System.Guid.NewGuid();
        
        /// <summary>
        /// An injected _repo skips LicensingService. Otherwise the licence is checked before each
        /// resolve.
        /// </summary>
        internal static IRepository<EntityProperty> GetRepo() {
            if ((_repo != null)) {
                return _repo;
            }
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<EntityProperty>>();
        }
        
        /// <summary>
        /// Get a single instance of EntityProperty based on its ID
        /// </summary>
        /// <param name="id">The id of the entity you wish to retrieve</param>
        /// <returns>The entity you requested or null</returns>
        public static EntityProperty Get(object id) {
            return GetRepo().Get(id);
        }
        
        /// <summary>
        /// Get a single instance of EntityProperty based on a predicate. 
        /// </summary>
        /// <remarks>
        /// If more than one entity was found it will return the first. 
        /// </remarks>
        /// <param name="expression">The expression to evaluate</param>
        /// <returns>The entity matching your query or null</returns>
        public static EntityProperty SingleOrDefault(Expression<Func<EntityProperty, bool>> expression) {
            return GetRepo().SingleOrDefault(expression);
        }
        
        /// <summary>
        /// Uses an predicate when getting the first instance of EntityProperty that matches the predicate
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>The first (and hopefully only) entity matching your predicate</returns>
        public static EntityProperty FirstOrDefault(Expression<Func<EntityProperty, bool>> expression) {
            return GetRepo().Select(expression).FirstOrDefault();
        }
        
        /// <summary>
        /// Returns true or false based on the existence of the parameter predicate
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static bool Exists(Expression<Func<EntityProperty, bool>> expression) {
            // This goes through All, so it also passes the licence check.
            return All().Any(expression);
        }
        
        /// <summary>
        /// Returns all instances of EntityProperty matching the predicate
        /// </summary>
        /// <returns></returns>
        public static IList<EntityProperty> Find(Expression<Func<EntityProperty, bool>> expression) {
            return GetRepo().Select(expression).ToList();
        }
        
        /// <summary>
        /// Returns all EntityProperty
        /// </summary>
        /// <returns></returns>
        public static IQueryable<EntityProperty> All() {
            return GetRepo().Select();
        }
        
        public virtual void Save() {
            GetRepo().Save(this);
        }
        
        public virtual void Delete() {
            GetRepo().Delete(this);
        }
        
        public static void Delete(Expression<Func<EntityProperty, bool>> expression) {
            GetRepo().DeleteMany(expression);
        }
    }
}
