/*
 * Matches a purchase order or order line by reading one named property and comparing its value
 * with a configured value under a stored comparison mode, and also carries id-based equality and
 * static repository access. An order line is checked against its own property only when
 * TargetOrderLine is set; otherwise the check is made against the line's parent order, and an
 * order-level check is refused when TargetOrderLine is set. Every comparison goes through
 * ValueSatisfiesTarget, which tries a decimal comparison, then a DateTime comparison, then exact
 * string equality. The static data methods all obtain their repository through GetRepo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Licensing;
using ZenvaLix.Marketing.Targets;


namespace ZenvaLix.EntitiesV2
{
    public partial class DynamicOrderPropertyTarget : Target, IEntity, IPurchaseOrderTarget, IOrderLineQualifier, IOrderLineTarget
    {
	
	
        #region HashCode and Equals
        /// <summary>
        /// Caches the hash on first use, so it stays fixed even if the id later changes. An entity
        /// hashed while its id is still 0 keeps that hash after it is given an id, and so stays
        /// findable in a hash set.
        /// </summary>
        private int? _hashCode;
        public virtual int Id
        {
            get
            {
                return DynamicOrderPropertyTargetId;
            }
        }
        
        public override int GetHashCode() 
        {
			if (_hashCode == null)
            {
                _hashCode = Id.GetHashCode();
            }

            return (int)_hashCode;
        }

        public override bool Equals(object obj)
        {
            DynamicOrderPropertyTarget other = obj as DynamicOrderPropertyTarget;

            if (other == null)
                return false;

            // When both ids are 0, only the same instance counts as equal; otherwise any two
            // unsaved targets would compare equal. If only one id is 0, the id comparison below
            // returns false.
            if (object.Equals(other.Id, default(int)) && object.Equals(this.Id, default(int)))
                return object.ReferenceEquals(this, obj);

            return this.Id.Equals(other.Id);
        }

        public static bool operator ==(DynamicOrderPropertyTarget x, DynamicOrderPropertyTarget y)
        {
            // This reference check runs before the null checks, so two null operands compare
            // equal.
            if (object.ReferenceEquals(x, y))
                return true;

            if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
                return false;

            return x.Equals(y);
        }

        public static bool operator !=(DynamicOrderPropertyTarget x, DynamicOrderPropertyTarget y)
        {
            return !(x == y);
        }
		#endregion
		
        
        
        /// <summary>
        /// The setter is protected, so the id can be changed only from within this class or a
        /// derived type; Id and equality read it.
        /// </summary>
        virtual public int DynamicOrderPropertyTargetId
        {
            get;
            protected set;
        }

        virtual public string Key
        {
            get;
            set;
        }

        virtual public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Held as an int and only turned into the CompareMode enum at comparison time.
        /// </summary>
        virtual public int CompareMode
        {
            get;
            set;
        }

        virtual public bool TargetOrderLine
        {
            get;
            set;
        }

        /// <summary>
        /// Each new instance gets a fresh Guid from this initializer.
        /// </summary>
        virtual public Guid Guid
        {
            get;
            set;
        } = Guid.NewGuid();

        #region Repository Requirements
        /// <summary>
        /// When set, this instance is returned directly, with no license check and no factory
        /// lookup.
        /// </summary>
        internal static IRepository<DynamicOrderPropertyTarget> _repo;

        internal static IRepository<DynamicOrderPropertyTarget> GetRepo()
        {
            if (_repo != null)
                return _repo;

            // The resolved repository is not stored in _repo, so each call without an override
            // authenticates the license and resolves again.
            LicensingService.AuthenticateLicense();
            return ObjectFactory.Instance.Resolve<IRepository<DynamicOrderPropertyTarget>>();
        }

        public static DynamicOrderPropertyTarget Get(object id)
        {
            return GetRepo().Get(id);
        }

        public static DynamicOrderPropertyTarget SingleOrDefault(Expression<Func<DynamicOrderPropertyTarget, bool>> expression)
        {
            return GetRepo().SingleOrDefault(expression);
        }

        public static DynamicOrderPropertyTarget FirstOrDefault(Expression<Func<DynamicOrderPropertyTarget, bool>> expression)
        {
            // Filters first and then takes the first match, so several matching rows give the
            // first one rather than an error from this method.
            return GetRepo().Select(expression).FirstOrDefault();
        }
        
        public static bool Exists(Expression<Func<DynamicOrderPropertyTarget, bool>> expression)
        {
            // The predicate is applied to the full queryable returned by All.
            return All().Any(expression);
        }

        public static IList<DynamicOrderPropertyTarget> Find(Expression<Func<DynamicOrderPropertyTarget, bool>> expression)
        {
            return GetRepo().Select(expression).ToList();
        }
		
        public static IQueryable<DynamicOrderPropertyTarget> All()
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
		
        public static void Delete(Expression<Func<DynamicOrderPropertyTarget, bool>> expression)
        {
            GetRepo().DeleteMany(expression);
        }
		#endregion
		
        
        
		
        #region Custom Entity Methods
		/// <summary>
		/// A target set for order lines never matches at order level.
		/// </summary>
		public virtual bool IsSatisfiedBy(PurchaseOrder purchaseOrder)
	    {
            if (TargetOrderLine)
                return false;

            // The order indexer's result for Key is what gets compared. Null makes the target
            // fail.
            string valueToTestAgainstTargetValue = purchaseOrder[Key];

            return ValueSatisfiesTarget(valueToTestAgainstTargetValue);
	    }

        /// <summary>
        /// An empty list is satisfied, because All returns true on no elements.
        /// </summary>
        public virtual bool IsSatisfiedBy(System.Collections.Generic.IList<OrderLine> orderLines)
        {
            // The method group binds to the OrderLine overload, so each line follows the line
            // rules, including the fall-back to its parent order.
            return orderLines.All(IsSatisfiedBy);
        }

        public virtual bool IsSatisfiedBy(OrderLine orderLine)
        {
            // A target set at order level is checked against the line's parent order.
            if (!TargetOrderLine)
                return IsSatisfiedBy(orderLine.PurchaseOrder);

            // The line's indexer supplies the value; a null result makes the target fail.
            string valueToTestAgainstTargetValue = orderLine[Key];

            return ValueSatisfiesTarget(valueToTestAgainstTargetValue);
        }

        /// <summary>
        /// Values are tried as decimal first, then as DateTime, and otherwise compared as exact
        /// strings. Both sides must parse for a typed comparison, so "10" against "abc" falls back
        /// to string equality.
        /// </summary>
        private bool ValueSatisfiesTarget(string valueToTestAgainstTargetValue)
        {
            if (valueToTestAgainstTargetValue == null)
                return false;
            
            // Both parses use the current culture, so decimal separators follow that culture's
            // settings.
            decimal decimalInOrder;
            decimal decimalFromConfig;

            // The order value is on the left of each comparison. For example, with GreaterThan and
            // a configured "100", an order value "150" satisfies the target.
            if (decimal.TryParse(valueToTestAgainstTargetValue, out decimalInOrder) && decimal.TryParse(this.Value, out decimalFromConfig))
                return EvalNumericValue(decimalFromConfig, decimalInOrder);
            // Reached only when either side is not a decimal. Values that both parse as dates are
            // then compared in time order rather than as text.
            DateTime dateTimeInOrder;
            DateTime dateTimeFromConfig;

            if (DateTime.TryParse(valueToTestAgainstTargetValue, out dateTimeInOrder) && DateTime.TryParse(this.Value, out dateTimeFromConfig))
                return EvalDateTimeValue(dateTimeFromConfig, dateTimeInOrder);
            // Text on either side that fits neither type ends here, including a configured Value
            // that is null.
            return EvalStringValue(valueToTestAgainstTargetValue);
        }

        private bool EvalDateTimeValue(DateTime configuredValue, DateTime orderValue)
        {
            CompareMode mode;
            // CompareMode is stored as an int. Its digits are parsed back into the enum, and a
            // value with no defined member falls to the default case and fails.
            if (!Enum.TryParse(this.CompareMode.ToString(), out mode))
                return false;

            switch (mode)
            {
                case ZenvaLix.EntitiesV2.CompareMode.Equals:
                    // DateTime comparisons use the tick count alone, so values with different Kind
                    // settings but the same ticks are equal.
                    return orderValue == configuredValue;
                case ZenvaLix.EntitiesV2.CompareMode.GreaterThan:
                    return orderValue > configuredValue;
                case ZenvaLix.EntitiesV2.CompareMode.LessThan:
                    return orderValue < configuredValue;
                case ZenvaLix.EntitiesV2.CompareMode.LessThanOrEqualTo:
                    return orderValue <= configuredValue;
                case ZenvaLix.EntitiesV2.CompareMode.GreaterThanOrEqualTo:
                    return orderValue >= configuredValue;
                default:
                    return false;
            }
        }
        private bool EvalNumericValue(decimal configuredValue, decimal orderValue)
        {
            CompareMode mode;
            // The enum is parsed the same way as in EvalDateTimeValue, so an undefined number also
            // ends in the default case here.
            if (!Enum.TryParse(this.CompareMode.ToString(), out mode))
                return false;

            switch (mode)
            {
                case ZenvaLix.EntitiesV2.CompareMode.Equals:
                    // Decimal equality ignores trailing zeros. For example, an order value "1.0"
                    // against a configured "1" is equal, whereas the string fallback would reject
                    // it.
                    return orderValue == configuredValue;
                case ZenvaLix.EntitiesV2.CompareMode.GreaterThan:
                    // For example, an order value "10" against a configured "9.5" gives true here.
                    // Compared as strings instead, "10" sorts before "9.5".
                    return orderValue > configuredValue;
                case ZenvaLix.EntitiesV2.CompareMode.LessThan:
                    return orderValue < configuredValue;
                case ZenvaLix.EntitiesV2.CompareMode.LessThanOrEqualTo:
                    return orderValue <= configuredValue;
                case ZenvaLix.EntitiesV2.CompareMode.GreaterThanOrEqualTo:
                    return orderValue >= configuredValue;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The string comparison is ordinal and case-sensitive. A null configured Value never
        /// matches, because null order values were rejected earlier.
        /// </summary>
        private bool EvalStringValue(string value)
        {
            // Reached only after both typed parses have failed for at least one side.
            return value == this.Value;
        }
        #endregion

        /// <summary>
        /// Runs the property initializers, so every instance built here has its own new Guid.
        /// </summary>
        public DynamicOrderPropertyTarget()
        {
		}
    }
}
