/*
 * An order-status entity whose static helpers send every lookup, query, save and delete through
 * the repository returned by GetRepo. Identity is the integer key: Equals, the == operator and the
 * hash code all compare Id, except objects with Id 0, which are equal only to themselves. Besides
 * plain fields it links to a next status and to the purchase orders it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Search;
using System.Collections;
using ZenvaLix.Runtime;
using ZenvaLix.Transactions;
using ZenvaLix.Licensing;
using ZenvaLix;
using NHibernate;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.EntitiesV2
{
    public  class OrderStatus: IEntity
    {
        /// <summary>
        /// The first hash computed is kept for the object's lifetime, so it reflects whatever Id
        /// was present at that first call, e.g. the hash of 0 for an unsaved object, even after Id
        /// changes.
        /// </summary>
        private int? _hashCode;

        #region IRepository support

        /// <summary>
        /// When set, GetRepo returns this directly and skips both the license check and the
        /// container lookup.
        /// </summary>
        internal static IRepository<OrderStatus> _repo;

        #endregion

        public virtual int Id { get { return OrderStatusId; } }

        public  override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
            _hashCode = Id.GetHashCode();
            }

            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            OrderStatus entity = obj as OrderStatus;
            if(entity == null)
            {
                return false;
            }

            // Temp object
            if((entity.Id == 0) && (this.Id == 0))
            {
                // Objects that have not been saved all have Id 0, so comparing Ids would make
                // every new status equal to every other; reference identity is used instead.
                return ReferenceEquals(this, obj);
            }

            return this.Id.Equals(entity.Id);
        }

        public static bool operator ==(OrderStatus x, OrderStatus y)
        {
            // This also covers both arguments being null.
            if(ReferenceEquals(x, y))
            {
                return true;
            }

            // The casts to object keep the null test from calling this operator again and
            // recursing.
            if (((object)x == null) || ((object)y == null))
            {
                return false;
            }

            return x.Equals(y);
        }

        public static bool operator !=(OrderStatus x, OrderStatus y)
        {
            return !(x == y);
        }

        public  virtual int OrderStatusId {get; protected set;}

        /// <summary>
        /// Each new instance gets a fresh random Guid; the public setter lets a loaded value
        /// replace it.
        /// </summary>
        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();

        public  virtual string Name {get; set;}

        public  virtual int Sort {get; set;}

        public  virtual bool RenderChildren {get; set;}

        public  virtual bool RenderInMenu {get; set;}

        public  virtual string ExternalId {get; set;}

        public  virtual bool IncludeInAuditTrail {get; set;}

        public  virtual bool AllowUpdate {get; set;}

        public  virtual bool AlwaysAvailable {get; set;}

        public  virtual string Pipeline {get; set;}

        public  virtual bool AllowOrderEdit {get; set;}

        #region IEntity support

        /// <summary>
        /// Without an injected repository, each call runs the license check and resolves a
        /// repository from the object factory; the result is not stored in _repo.
        /// </summary>
        internal static IRepository<OrderStatus> GetRepo()
        {
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();

            return ObjectFactory.Instance.Resolve<IRepository<OrderStatus>>();
        }

        public static OrderStatus Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static OrderStatus SingleOrDefault(Expression<Func<OrderStatus, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static OrderStatus FirstOrDefault(Expression<Func<OrderStatus, bool>> expression)
        {
            // Unlike SingleOrDefault, this filters through Select and takes the first match, so
            // several matches are not an issue here.
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<OrderStatus, bool>> expression)
        {
            // The predicate is applied to the repository's query from All rather than to a
            // materialized list.
            return All().Any(expression);
        }

        public static IList<OrderStatus> Find(Expression<Func<OrderStatus, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }

        public static IQueryable<OrderStatus> All()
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

        public static void Delete(Expression<Func<OrderStatus, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
        #endregion

        public OrderStatus()
        {
        }

        /// <summary>
        /// Builds an instance with a known key; for example, new OrderStatus(3) equals any loaded
        /// status whose Id is 3.
        /// </summary>
        public OrderStatus(int orderStatusId)
        {
            OrderStatusId = orderStatusId;
        }
        // Associations
        public  virtual OrderStatus    NextOrderStatus    {get;  set;}
        /// <summary>
        /// Starts as an empty list so PurchaseOrders is never null on a new object; the setter
        /// replaces the reference rather than copying items.
        /// </summary>
        private ICollection<PurchaseOrder> _purchaseOrders =  new List<PurchaseOrder>();

        public virtual ICollection<PurchaseOrder> PurchaseOrders
        {
            get { return _purchaseOrders; }
            set { _purchaseOrders = value;}
        }
    }
}
