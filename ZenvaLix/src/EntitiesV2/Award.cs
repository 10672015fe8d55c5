using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Marketing.Awards;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// The award table
    /// </summary>
    public abstract class Award : IEntity, IAward
    {
        /// <summary>
        /// Cached on first call; an unsaved award keeps hash 0 after it is saved.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// When set, GetRepo returns this and skips the licence check.
        /// </summary>
        internal static IRepository<Award> _repo;

        /// <summary>
        /// Gets the award id.
        /// </summary>
        public virtual int Id
        {
            get { return AwardId; }
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }
            return _hashCode.Value;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            // Any subclass counts as an Award here, so two subclasses that share an AwardId
            // compare equal.
            Award other = obj as Award;
            if (other == null)
                return false;

            var objId = Id;
            var otherId = other.Id;
            
            // Two unsaved awards (both id 0) are equal only when they are the same instance.
            if (Object.Equals(otherId, default(int)) && Object.Equals(objId, default(int)))
            {
                return (this == obj);
            }

            return objId.Equals(otherId);
        }

        /// <summary>
        /// A award can only be equal to another if the award id's are the same
        /// </summary>
        /// <param name="x">The first award.</param>
        /// <param name="y">The second award.</param>
        /// <returns></returns>
        public static bool operator ==(Award x, Award y)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)x == null) || ((object)y == null))
            {
                return false;
            }
            return x.Equals(y);
        }

        /// <summary>
        /// Determines if two award are not equal based on the award ids
        /// </summary>
        /// <param name="x">The first award.</param>
        /// <param name="y">The second award.</param>
        /// <returns></returns>
        public static bool operator !=(Award x, Award y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Gets or protected sets the award id.
        /// </summary>
        /// <value>The award id.</value>
        public virtual int AwardId { get; protected set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public virtual string Name { get; set; }

        /// <summary>
        /// Every static query and every Save or Delete checks the licence unless _repo is set.
        /// </summary>
        internal static IRepository<Award> GetRepo()
        {
            if(_repo != null)
				return _repo;

			LicensingService.AuthenticateLicense();

            // Resolves IRepository<Award> on the abstract base, so queries return whatever
            // concrete awards the repository maps.
            return ObjectFactory.Instance.Resolve<IRepository<Award>>();
        }

        public static Award Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static Award SingleOrDefault(Expression<Func<Award, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static Award FirstOrDefault(Expression<Func<Award, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(Expression<Func<Award, bool>> expression)
        {
            return All().Any(expression);
        }

        public static IList<Award> Find(Expression<Func<Award, bool>> expression)
        {
            return GetRepo().Select(expression).ToList<Award>();
        }

        public static IQueryable<Award> All()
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

        public static void Delete(Expression<Func<Award, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        /// <summary>
        /// Gets the campaign item.
        /// </summary>
        /// <value>The campaign item.</value>
        public virtual CampaignItem CampaignItem { get; set; }

        /// <summary>
        /// Applies this instance.
        /// </summary>
        public abstract void Apply(PurchaseOrder order, IList<OrderLine> orderLines);

        /// <summary>
        /// Creates a discount.
        /// </summary>
        /// <returns></returns>
        protected virtual Discount CreateDiscount(PurchaseOrder order, IList<OrderLine> orderLines)
        {
            // Needs CampaignItem and its Campaign to be set, otherwise this throws
            // NullReferenceException. Only the names and the description are filled in; subclasses
            // set the amount and attach the discount.
            return new Discount
            {
                CampaignName = CampaignItem.Campaign.Name,
                CampaignItemName = CampaignItem.Name,
                Description = GetDescriptionForDiscount(order)
            };
        }

        /// <summary>
        /// Gets the description for discount. This can either be the discount code used or the name of associated award.
        /// </summary>
        /// <param name="order">The purchase order for which the discount should be valid</param>
        /// <returns></returns>
        private string GetDescriptionForDiscount(PurchaseOrder order)
        {
            // Read through the order's case-insensitive indexer, so a missing key and an empty
            // value both fall back to the award's Name.
            if (!string.IsNullOrEmpty(order["_validCodesForDiscounts"]))
            {
                return order["_validCodesForDiscounts"];
            }

            return Name;
        }

       /// <summary>
        /// Gets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public virtual Guid Guid {get; set; } = System.Guid.NewGuid();

    }
}
