using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix;

namespace ZenvaLix.EntitiesV2
{
    public class PriceGroup : ISoftDeletableEntity, IAuditCreatedEntity, IAuditModifiedEntity, INamedEntity, ICloneable<PriceGroup>
    {
        public virtual int Id { get { return PriceGroupId; } }
        
        private int? _hashCode;

        /// <summary>
        /// The hash is computed once and then kept, so an instance keeps the same bucket in a hash
        /// set even after saving assigns it an Id.
        /// </summary>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
                _hashCode = Id.GetHashCode();
            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PriceGroup;
            if (other == null) return false;
            // Two unsaved instances both have Id 0, so they are equal only when they are the same
            // object; saved instances compare by Id alone.
            if (this.Id.Equals(0) && other.Id.Equals(0))
                return this == obj;
            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(PriceGroup x, PriceGroup y)
        {
            // The casts to object compare references, so this operator does not call itself.
            if ((object)x == (object)y) return true;
            if ((object)x == null || (object)y == null) return false;
            return x.Equals(y);
        }
        public static bool operator !=(PriceGroup x, PriceGroup y)
        {
            return !(x == y);
        }

        public virtual int PriceGroupId { get; protected set; }
        
        public virtual string Name { get; set; }
        
        public virtual decimal VATRate { get; set; }
        
        public virtual string Description { get; set; }
        
        public virtual System.DateTime CreatedOn { get; set; }
        
        public virtual string CreatedBy { get; set; }
        
        public virtual System.DateTime ModifiedOn { get; set; }
        
        public virtual string ModifiedBy { get; set; }
        
        public virtual bool Deleted { get; set; }
        
                
        /// <summary>
        /// When this field is set, it is returned as is and the license check below is skipped.
        /// </summary>
        internal static ISoftDeletableRepository<PriceGroup> _repo;

        internal static ISoftDeletableRepository<PriceGroup> GetRepo()
        { 
            // With no repository set, every call checks the license and resolves a repository from
            // the object factory.
            if (_repo == null)
            {
                ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
                return ObjectFactory.Instance.Resolve<ISoftDeletableRepository<PriceGroup>>();
            }

            return _repo;
        }
        
        ///<summary>
        /// Get an instance of PriceGroup based on its identity.
        ///</summary>
        public static PriceGroup Get(object id)
        {
            return GetRepo().Get(id);
        }

        ///<summary>
        /// Selecting a single record of PriceGroup from the database based on its expression.
        ///</summary>
        public static PriceGroup SingleOrDefault(Expression<Func<PriceGroup, bool>> expression) 
        { 
            return GetRepo().SingleOrDefault(expression);
        }

        ///<summary>
        /// Selecting the first record of PriceGroup from the database based on its expression.
        /// The expression is performed with IncludeAll.
        ///</summary>
        public static PriceGroup FirstOrDefault(Expression<Func<PriceGroup, bool>> expression)
        {
            ISoftDeletableRepository<PriceGroup> repo = GetRepo();
            // IncludeAll is a property of the repository object, so it is set back to false right
            // after the query.
            repo.IncludeAll = true;
            PriceGroup firstElement = repo.Select(expression).FirstOrDefault();
            repo.IncludeAll = false;
            return firstElement;
        }

        ///<summary>
        /// Search the database and returns true if an item is found according to passed in expression. 
        ///</summary>
        public static bool Exists(Expression<Func<PriceGroup, bool>> expression)
        {
            // The expression is applied to the queryable from All(), so the test runs in the
            // repository's query rather than over a loaded list.
            return All().Any(expression);
        }
        
        ///<summary>
        /// Find PriceGroup in the database based on an expression.
        ///</summary>
        public static IList<PriceGroup> Find(Expression<Func<PriceGroup, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        ///<summary>
        /// Select all records of PriceGroup from the database. 
        ///</summary>
        public static IQueryable<PriceGroup> All()
        {
            return GetRepo().Select();
        }

        ///<summary>
        /// Save a new instance of PriceGroup into database. The instance can be either a new or a deattached.
        ///</summary>
        public virtual void Save()
        {
            GetRepo().Save(this);
        }

        /// <summary>
        /// Delete this instance of PriceGroup from the database.
        /// </summary>
        public virtual void Delete()
        {
            GetRepo().Delete(this);
        }

        /// <summary>
        /// Delete a collection of PriceGroup base on a expression from the database.
        /// </summary>
        public static void Delete(Expression<Func<PriceGroup, bool>> expression)
        {
            GetRepo().DeleteMany(expression);   
        }
                
        /// <summary>
        /// Every new instance, clones included, gets a fresh Guid, so a clone never shares the Guid
        /// of its source.
        /// </summary>
        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();        
                
        
        public virtual Currency Currency { get; set; }
        
        /// <summary>
        /// The copy gets no PriceGroupId, so it counts as unsaved and is stored as a new record
        /// when saved. Currency is the same object as the source's, not a copy, while audit data
        /// and the Deleted flag are copied as they are.
        /// </summary>
        public virtual PriceGroup Clone()
        {
            return new PriceGroup {
                    Name = Name,
                    Description = Description,
   
                    VATRate = VATRate,

                    Currency = this.Currency,                    
                    CreatedBy = this.CreatedBy,
                    CreatedOn = this.CreatedOn,
                    ModifiedBy = this.ModifiedBy,
                    ModifiedOn = this.ModifiedOn,
                    Deleted = this.Deleted,
                    
                    
                };
        }

        /// <summary>
        /// The non-generic interface returns the same typed copy.
        /// </summary>
        object System.ICloneable.Clone()
		{
			return this.Clone();
		}
    }
}
