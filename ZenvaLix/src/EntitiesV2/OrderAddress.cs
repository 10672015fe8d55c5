/*
 * Active-record entity for an address attached to a purchase order: contact names, email and phone
 * numbers, address lines, postal code, city, state, country and company. All data access goes
 * through GetRepo, which uses an injected _repo if set, or else runs the license check and
 * resolves a repository from the object factory. Equality and hashing follow Id, with unsaved
 * addresses (Id 0) compared by reference. Clone copies the address fields into a new, unsaved
 * instance. AddressId exposes the same key under the IAddress name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.EntitiesV2
{
    public class OrderAddress : ZenvaLix.EntitiesV2.IEntity, ZenvaLix.EntitiesV2.IAddress, ICloneable<OrderAddress>, System.ICloneable
    {
        [System.NonSerializedAttribute()]
        internal static IRepository<OrderAddress> _repo = null;

        public virtual int Id
        {
            get
            {
                return OrderAddressId;
            }
        }

        private int? _hashCode;

        /// <summary>
        /// The hash is fixed at the first call, so an address hashed at Id 0 keeps that hash even
        /// after its Id changes.
        /// </summary>
        public override int GetHashCode()
        {
            if (!this._hashCode.HasValue)
            {
                this._hashCode = this.Id.GetHashCode();
            }
            return this._hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            OrderAddress itemCastedToOrderAddress = obj as OrderAddress;
            if (((object)itemCastedToOrderAddress == null))
            {
                return false;
            }
            // Two Id-0 addresses fall back to reference identity, because this == obj with an
            // object operand uses reference equality. So a fresh Clone is never equal to another
            // unsaved address with identical text fields.
            if ((object.Equals(itemCastedToOrderAddress.Id, 0) 
                        && object.Equals(this.Id, 0)))
            {
                return (this == obj);
            }
            return this.Id.Equals(itemCastedToOrderAddress.Id);
        }

        public static bool operator ==(OrderAddress x, OrderAddress y)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            // Reached only for distinct references, so one null side gives false.
            if (((((object)x == null) 
                        || ((object)y == null))))
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(OrderAddress x, OrderAddress y)
        {
            return (!(x == y));
        }
        
        #region Simple Properties
        
        public virtual int OrderAddressId { get; protected set; }
        
        public virtual string FirstName { get; set; }
        
        public virtual string LastName { get; set; }
        
        public virtual string EmailAddress { get; set; }
        
        public virtual string PhoneNumber { get; set; }
        
        public virtual string MobilePhoneNumber { get; set; }
        
        public virtual string Line1 { get; set; }
        
        public virtual string Line2 { get; set; }
        
        public virtual string PostalCode { get; set; }
        
        public virtual string City { get; set; }
        
        public virtual string State { get; set; }
        
        public virtual string Attention { get; set; }
        
        public virtual string CompanyName { get; set; }
        
        public virtual string AddressName { get; set; }
        
        #endregion

        internal static IRepository<OrderAddress> GetRepo()
        {
            if (_repo != null)
            {
                return _repo;
                
            }
            // The license check precedes resolution, so if it throws, no repository is returned.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
           return Infrastructure.ObjectFactory.Instance.Resolve<IRepository<OrderAddress>>();
        }
        
        public static OrderAddress Get(object id)
        {
            return GetRepo().Get(id);
            
        }
        
        public static OrderAddress SingleOrDefault(System.Linq.Expressions.Expression<Func<OrderAddress, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
            
        }
        
        public static OrderAddress FirstOrDefault(System.Linq.Expressions.Expression<Func<OrderAddress, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
            
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<OrderAddress, bool>> expression)
        {
            // Any is evaluated with the predicate on the queryable returned by All.
            return All().Any(expression);
            
        }
        
        public static IList<OrderAddress> Find(System.Linq.Expressions.Expression<Func<OrderAddress, bool>> expression)
        {
            // Materializes the filtered query into a list immediately.
            return GetRepo().Select(expression).ToList();
            
        }
        
        public static System.Linq.IQueryable<OrderAddress> All()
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
        
        public static void Delete(System.Linq.Expressions.Expression<Func<OrderAddress, bool>> expression)
        {
            GetRepo().DeleteMany(expression); 
        }
        
        #region Relationships

        /// <summary>
        /// Read-only mirror of OrderAddressId, so both report the same number, for example 42 and
        /// 42.
        /// </summary>
        public virtual int AddressId
        {
            get { return OrderAddressId; }
        }

        public virtual Country Country { get; set; }
        
        public virtual PurchaseOrder PurchaseOrder { get; set; }
        #endregion

       
        #region Methods
  
        /// <summary>
        /// The clone gets none of OrderAddressId, PurchaseOrder or this Guid. It therefore starts
        /// with Id 0, has no order and has a fresh Guid from the initializer. Country is copied as
        /// the same object reference, not duplicated, so both addresses point at one Country.
        /// </summary>
        public virtual OrderAddress Clone()
        {
            OrderAddress clone = new OrderAddress
                {
                    FirstName = this.FirstName,
                    LastName = this.LastName,
                    EmailAddress = this.EmailAddress,
                    PhoneNumber = this.PhoneNumber,
                    MobilePhoneNumber = this.MobilePhoneNumber,
                    Line1 = this.Line1,
                    Line2 = this.Line2,
                    PostalCode = this.PostalCode,
                    City = this.City,
                    State = this.State,
                    Country = this.Country,
                    Attention = this.Attention,
                    CompanyName = this.CompanyName,
                    AddressName = this.AddressName
                };

            return clone;
        }

        /// <summary>
        /// Explicit non-generic ICloneable member that delegates to the typed Clone, so both routes
        /// produce the same copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Required for data-annotation validation, and a new Guid is assigned on construction,
        /// including for clones.
        /// </summary>
        [Required]
        public virtual Guid Guid { get; set; } = Guid.NewGuid();
        #endregion
    }
}
