/*
 * Marks a purchase order as targeted when the customer has entered a voucher code that belongs to
 * this target and still has uses left. It also records the matched codes on the order. Voucher
 * codes attach to the target through AddVoucherCode, which sets both sides of the link.
 * IsSatisfiedBy reads the customer's codes from the order's properties, queries all VoucherCode
 * rows, and on success writes the merged list of valid codes back to the order. Equality, hashing
 * and the repository helpers follow the Id-based pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Transactions;
using ZenvaLix.Marketing.Targets;
using IoC = ZenvaLix.Infrastructure.ObjectFactory;


namespace ZenvaLix.EntitiesV2
{
    /// <summary>Encapsulates a VoucherTarget.</summary>		
    [XmlConfigurable]
    public class VoucherTarget : Target, IEntity, IPurchaseOrderTarget
    {

        /// <summary>
        /// Cached on first use, so the hash does not change when a saved target later receives its
        /// Id.
        /// </summary>
        private int? _hashCode;

        public virtual int Id
        {
            get
            {
                return VoucherTargetId;
            }
        }

        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                _hashCode = Id.GetHashCode();
            }

            return _hashCode.Value;
        }

        public override bool Equals(object obj)
        {
            VoucherTarget item = obj as VoucherTarget;
            if (item == null)
            {
                return false;
            }

            // Unsaved targets all have Id 0 and match only themselves.
            bool bothAreTransientWithSameId = object.Equals(item.Id, 0) && object.Equals(this.Id, 0);
            if (bothAreTransientWithSameId)
            {
                return object.ReferenceEquals(this, obj);
            }

            return this.Id.Equals(item.Id);
        }

        public static bool operator ==(VoucherTarget x, VoucherTarget y)
        {
            if ((object)x == (object)y)
            {
                return true;
            }

            if ((object)x == null || (object)y == null)
            {
                return false;
            }
            return x.Equals(y);
        }

        public static bool operator !=(VoucherTarget x, VoucherTarget y)
        {
            return !(x == y);
        }


        /// <summary>Gets or sets the voucher target id.</summary>
        public virtual int VoucherTargetId { get; protected set; }

        public virtual string Name { get; set; }

        internal static IRepository<VoucherTarget> _repo;

        internal static IRepository<VoucherTarget> GetRepo()
        {
            // The license is checked only when no repository has been assigned to _repo.
            if (_repo != null)
                return _repo;

            LicensingService.AuthenticateLicense();

            return IoC.Instance.Resolve<IRepository<VoucherTarget>>();
        }

        /// <summary>Generic method for getting any voucher target object.</summary>
        /// <returns>A voucher target object</returns>
        public static VoucherTarget Get(object id)
        {
            return GetRepo().Get(id);
        }

        /// <summary>Gets a voucher target object.</summary>
        /// <returns>A voucher target object</returns>
        public static VoucherTarget SingleOrDefault(System.Linq.Expressions.Expression<Func<VoucherTarget, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static VoucherTarget FirstOrDefault(System.Linq.Expressions.Expression<Func<VoucherTarget, bool>> expression)
        {
            return GetRepo().Select(expression).FirstOrDefault();
        }

        public static bool Exists(System.Linq.Expressions.Expression<Func<VoucherTarget, bool>> expression)
        {
            return VoucherTarget.All().Any(expression);
        }

        /// <summary>Finds voucher target objects from a query object.</summary>
        public static IList<VoucherTarget> Find(System.Linq.Expressions.Expression<Func<VoucherTarget, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }


        /// <summary>Returns a list of all available voucher target objects.</summary>
        /// <returns>A list of voucher target objects.</returns>
        public static IQueryable<VoucherTarget> All()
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

        public static void Delete(System.Linq.Expressions.Expression<Func<VoucherTarget, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }

        public virtual ICollection<VoucherCode> VoucherCodes
        {
            get { return _voucherCodes; }
            set { _voucherCodes = value; }
        }

        public virtual void AddVoucherCode(VoucherCode voucherCode)
        {
            // Sets the code's back-reference before adding it, so the code points at this target
            // as well as appearing in VoucherCodes.
            voucherCode.VoucherTarget = this;
            VoucherCodes.Add(voucherCode);
        }

        private ICollection<VoucherCode> _voucherCodes = new List<VoucherCode>();

        public virtual bool IsSatisfiedBy(PurchaseOrder purchaseOrder)
        {
            // The customer's codes are a comma separated order property. A missing value becomes
            // empty, and the method then returns false without touching the order.
            string vouchersAddedByCustomer = purchaseOrder["voucherCodes"] ?? "";
            if (!String.IsNullOrEmpty(vouchersAddedByCustomer))
            {
                // A code applies when it belongs to this target by TargetId, appears in the
                // comma-split customer list, and its NumberUsed is still below MaxUses. The query
                // stays deferred, so Any and the later Concat each evaluate it.
                var applicableVoucherCodes =
                    VoucherCode.All().Where(
                        x => x.VoucherTarget.TargetId == this.TargetId && vouchersAddedByCustomer.Split(',').Contains(x.Code) && x.NumberUsed < x.MaxUses).Select(x => x.Code);

                if (applicableVoucherCodes.Any())
                {
                    //Now we need to add the voucher codes applied to the purchase order
                    //to count them as valid.
                    var validCodes = (purchaseOrder["_validCodesForDiscounts"] ?? "").Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // Merges with codes recorded by earlier evaluations and removes duplicates, so
                    // repeated checks do not grow the list. For example, with voucherCodes
                    // "SUMMER,WINTER", only SUMMER valid here (NumberUsed 3, MaxUses 10) and "X"
                    // already stored, the property becomes X and SUMMER joined by a comma.
                    var totalValidCodes = validCodes.Concat(applicableVoucherCodes).Distinct().ToList();
                    var validCodesJoined = String.Join(",", totalValidCodes);
                    // Evaluating the target also changes the purchase order, so any caller that
                    // checks it updates _validCodesForDiscounts as a side effect.
                    purchaseOrder["_validCodesForDiscounts"] = validCodesJoined;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each instance gets a fresh random Guid, independent of VoucherTargetId.
        /// </summary>
        public virtual Guid Guid { get; set; } = System.Guid.NewGuid();

    }
}
