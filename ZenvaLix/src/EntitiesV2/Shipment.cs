/*
 * Active-record entity for a shipment of a purchase order, with its price, tax, total, optional
 * discount, tracking text, creator and creation time. It also carries the shipment address, the
 * shipping method, and collections of order lines and discounts. All data access goes through
 * GetRepo, which uses an injected _repo if present and otherwise runs the license check and
 * resolves a repository from the object factory. Order lines are kept linked in both directions by
 * AddOrderLine and RemoveOrderLine, whereas discounts are only held in the shipment's own
 * collection. Equality and hashing follow Id, with unsaved shipments (Id 0) compared by reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ZenvaLix.EntitiesV2
{
    public class Shipment : ZenvaLix.EntitiesV2.IAuditCreatedEntity
    {
        /// <summary>
        /// Within this class _repo is only read, so each GetRepo call while it is null repeats the
        /// license check and factory lookup.
        /// </summary>
        [System.NonSerializedAttribute()]
        internal static IRepository<Shipment> _repo = null;

        public virtual int Id
        {
            get
            {
                return ShipmentId;
            }
        }

        private int? _hashCode;

        /// <summary>
        /// The hash is cached at first use, so it keeps the Id the shipment had then.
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
            Shipment itemCastedToShipment = obj as Shipment;
            if (((object)itemCastedToShipment == null))
            {
                return false;
            }
            // For two Id-0 shipments the result is reference identity, since this == obj with an
            // object operand is reference equality. Two unsaved shipments with the same name are
            // unequal.
            if ((object.Equals(itemCastedToShipment.Id, 0) 
                        && object.Equals(this.Id, 0)))
            {
                return (this == obj);
            }
            return this.Id.Equals(itemCastedToShipment.Id);
        }

        public static bool operator ==(Shipment x, Shipment y)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            // Once the references differ, a null on either side makes them unequal.
            if (((((object)x == null) 
                        || ((object)y == null))))
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(Shipment x, Shipment y)
        {
            return (!(x == y));
        }
        
        #region Simple Properties
        
        public virtual int ShipmentId { get; protected set; }
        
        public virtual string ShipmentName { get; set; }
        
        public virtual System.DateTime CreatedOn { get; set; }
        
        public virtual decimal ShipmentPrice { get; set; }
        
        public virtual string DeliveryNote { get; set; }
        
        public virtual string TrackAndTrace { get; set; }
        
        public virtual string CreatedBy { get; set; }
        
        public virtual decimal Tax { get; set; }
        
        public virtual decimal TaxRate { get; set; }
        
        public virtual decimal ShipmentTotal { get; set; }
        
        /// <summary>
        /// Nullable, so a shipment can carry no discount amount at all, which is distinct from a
        /// zero discount.
        /// </summary>
        public virtual Nullable<decimal> ShipmentDiscount { get; set; }
        
        #endregion

        internal static IRepository<Shipment> GetRepo()
        {
            if (_repo != null)
            {
                return _repo;
                
            }
            // The license check runs ahead of resolution, so if it throws, no repository is
            // returned.
            ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
           return Infrastructure.ObjectFactory.Instance.Resolve<IRepository<Shipment>>();
        }
        
        public static Shipment Get(object id)
        {
            return GetRepo().Get(id);
            
        }
        
        public static Shipment SingleOrDefault(System.Linq.Expressions.Expression<Func<Shipment, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
            
        }
        
        public static Shipment FirstOrDefault(System.Linq.Expressions.Expression<Func<Shipment, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
            
        }
        
        public static bool Exists(System.Linq.Expressions.Expression<Func<Shipment, bool>> expression)
        {
            // Applies Any with the predicate to the queryable from All.
            return All().Any(expression);
            
        }
        
        public static IList<Shipment> Find(System.Linq.Expressions.Expression<Func<Shipment, bool>> expression)
        {
            // Runs the filtered query now and returns a list.
            return GetRepo().Select(expression).ToList();
            
        }
        
        public static System.Linq.IQueryable<Shipment> All()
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
        
        public static void Delete(System.Linq.Expressions.Expression<Func<Shipment, bool>> expression)
        {
            GetRepo().DeleteMany(expression); 
        }
        
        #region Relationships
        
        public virtual OrderAddress ShipmentAddress { get; set; }

        public virtual ShippingMethod ShippingMethod { get; set; }

				public virtual PurchaseOrder PurchaseOrder { get; set; }

		    /// <summary>
		    /// Starts as an empty list, so Add works on a new shipment without first assigning a
		    /// collection.
		    /// </summary>
		    private ICollection<OrderLine> _orderLines = new List<OrderLine>();
		    public virtual ICollection<OrderLine> OrderLines
		    {
				get
		        {
		            return this._orderLines;
		        }
				set
				{
					// Replaces the whole collection. Lines in the assigned collection do not get
					// their Shipment set by this, unlike AddOrderLine.
					this._orderLines = value;
				}
			}
			
		    public virtual void AddOrderLine(OrderLine orderLine)
			{
			    OrderLines.Add(orderLine);
				// Sets the back-reference so the line points at this shipment as well as sitting
				// in its collection.
				orderLine.Shipment = this;
			}

	        public virtual void RemoveOrderLine(OrderLine orderLine)
	        {
	            OrderLines.Remove(orderLine);
				// The line's Shipment is cleared even if the line was not in this collection, so
				// it ends up detached from every shipment.
				orderLine.Shipment = null;
	        }
		    	
		    /// <summary>
		    /// Starts empty so that AddDiscount works on a new shipment.
		    /// </summary>
		    private ICollection<Discount> _discounts = new List<Discount>();
		    public virtual ICollection<Discount> Discounts
		    {
				get
		        {
		            return this._discounts;
		        }
				set
				{
					this._discounts = value;
				}
			}
			
		    public virtual void AddDiscount(Discount discount)
			{
			    // Only the shipment's collection changes; the Discount object gets no reference
			    // back to this shipment.
			    Discounts.Add(discount);
			}

	        public virtual void RemoveDiscount(Discount discount)
	        {
	            Discounts.Remove(discount);
	        }
         
        #endregion

	    /// <summary>
	    /// Required for data-annotation validation, and each new shipment receives a fresh Guid
	    /// from the initializer.
	    /// </summary>
	    [Required]
	    public virtual Guid Guid { get; set; } = Guid.NewGuid();
    }
    
}
