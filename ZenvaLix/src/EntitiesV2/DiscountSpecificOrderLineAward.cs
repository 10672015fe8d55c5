/*
 * Stores a discount aimed at order lines that match a SKU and an optional variant SKU, with an
 * amount, an amount type and a discount target held as integer codes. Apply picks the matching
 * lines, builds a concrete inner award from the two codes and applies it to each matching line on
 * its own. The static helpers and Save/Delete send every data operation through the repository
 * from GetRepo. Equality and hashing follow Id, and unsaved instances with Id 0 equal only
 * themselves.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Runtime;

using ZenvaLix.Extensions;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Status;
using ZenvaLix.Marketing;
using ZenvaLix.Pipelines;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using ZenvaLix.Security;
using ZenvaLix.Transactions;
using ZenvaLix.Transactions.Payments;
using ZenvaLix.Transactions.Shipping;


namespace ZenvaLix.EntitiesV2
{
	[Serializable]
	public partial class DiscountSpecificOrderLineAward : Award, IEntity
	{
		
		/// <summary>
		/// Holds the first computed hash, so the value stays fixed even after the Id is assigned on
		/// save.
		/// </summary>
		private int? _hashCode;
		internal static IRepository<DiscountSpecificOrderLineAward> _repo;
		
		//Properties
		
		public virtual int Id
		{ 
			get { return DiscountSpecificOrderLineAwardId; } 
		}
		
		
		#region Operator overrides
		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// check for existing hashcode and bobble it back    
			return _hashCode ?? (_hashCode = Id.GetHashCode()).Value;
		}
		
		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		public override bool Equals(object obj)
		{
			DiscountSpecificOrderLineAward compareTo = obj as DiscountSpecificOrderLineAward;
			
			if (compareTo == null) return false;
			
			if ((compareTo.Id.Equals(default(int))) && Id.Equals(default(int))) return (ReferenceEquals(this, obj));
			
			return Id.Equals(compareTo.Id);
		}
		
		public static bool operator ==(DiscountSpecificOrderLineAward x, DiscountSpecificOrderLineAward y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((object)x == null) || ((object)y == null)) return false;
			
			return x.Equals(y);
		}

		public static bool operator !=(DiscountSpecificOrderLineAward x, DiscountSpecificOrderLineAward y)
		{
			return !(x == y);
		}
		#endregion

		[ReadOnly(true)]
		public virtual int DiscountSpecificOrderLineAwardId { get; protected set; }
		
		
		public virtual decimal AmountOff { get; set; }
		
		/// <summary>
		/// Cast to AmountTypeCode in Apply. Only Percentage and FixedAmount are accepted; any other
		/// value throws there.
		/// </summary>
		public virtual int AmountType { get; set; }
		
		/// <summary>
		/// Cast to DiscountTargetCode in Apply, and read only when AmountType is FixedAmount.
		/// </summary>
		public virtual int DiscountTarget { get; set; }
		
		public virtual string Sku { get; set; }
		
		public virtual string VariantSku { get; set; }

		public virtual Guid Guid { get; set; } = Guid.NewGuid();

		#region Custom Code
		/// <summary>
		/// Returns _repo when it is set. Otherwise it resolves a repository after the licensing
		/// check, on every call, without storing it.
		/// </summary>
		internal static IRepository<DiscountSpecificOrderLineAward> GetRepo()
		{
			if(_repo != null)
				return _repo;
			
			ZenvaLix.Licensing.LicensingService.AuthenticateLicense();
			return ObjectFactory.Instance.Resolve<IRepository<DiscountSpecificOrderLineAward>>();
		}

		public static DiscountSpecificOrderLineAward Get(object id)
		{
			return GetRepo().Get(id);
		}

		public static DiscountSpecificOrderLineAward SingleOrDefault(Expression<Func<DiscountSpecificOrderLineAward, bool>> expression)
		{
			return GetRepo().SingleOrDefault(expression);
		}

		public static DiscountSpecificOrderLineAward FirstOrDefault(Expression<Func<DiscountSpecificOrderLineAward, bool>> expression)
		{
			return GetRepo().Select(expression).FirstOrDefault();
		}

		public static bool Exists(Expression<Func<DiscountSpecificOrderLineAward, bool>> expression)
		{
			return All().Any(expression);
		}

		public static IList<DiscountSpecificOrderLineAward> Find(Expression<Func<DiscountSpecificOrderLineAward, bool>> expression)
		{
			return GetRepo().Select(expression).ToList();
		}

		public static IQueryable<DiscountSpecificOrderLineAward> All()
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
		
		public static void Delete(Expression<Func<DiscountSpecificOrderLineAward, bool>> expression)
		{
			GetRepo().DeleteMany(expression);
		}

		public override void Apply(PurchaseOrder order, IList<OrderLine> orderLines)
		{
			// Blank or whitespace SKUs become null. A missing Sku turns off SKU filtering below,
			// and a missing VariantSku adds nothing to the target string.
			var skuCheck = string.IsNullOrWhiteSpace(Sku) ? null : Sku;
			var variantSkuCheck = string.IsNullOrWhiteSpace(VariantSku) ? null : VariantSku;

			// Example: Sku "ABC" with a blank VariantSku gives "ABC|"; with VariantSku "ABC-RED"
			// it gives "ABC|ABC-RED".
			var target = new ProductTarget { Skus = $"{skuCheck}{'|'}{variantSkuCheck}" };
			// Keeps lines that ProductTarget.IsSatisfiedBy accepts, or every line when Sku is
			// blank. The query is lazy and runs only in the foreach, after the inner award is
			// built, so an unsupported code throws before any line is looked at.
			var targetableOrderLines = orderLines.Where(x => target.IsSatisfiedBy(x) || skuCheck == null);

			Award award;
			// Percentage ignores DiscountTarget and always makes a percent-off award. FixedAmount
			// needs DiscountTarget to choose between a per-unit amount and a per-line-total
			// amount.
			switch ((AmountTypeCode)AmountType)
			{
				case AmountTypeCode.Percentage:
					award = new PercentOffOrderLinesAward() { PercentOff = AmountOff };
					break;
				case AmountTypeCode.FixedAmount:
					switch ((DiscountTargetCode)DiscountTarget)
					{
						case DiscountTargetCode.UnitPrice:
							award = new AmountOffUnitAward() { AmountOff = AmountOff };
							break;
						case DiscountTargetCode.OrderLineTotal:
							award = new AmountOffOrderLinesAward() { AmountOff = AmountOff };
							break;
						default:
							// The message lists the received code and each accepted code with its
							// number and name.
							throw new System.Configuration.ConfigurationErrorsException(("Discount target code {0} not supported. " +
								"Use {1} for {2} or {3} for {4}.").FormatWith(
									DiscountTarget,
									(int)DiscountTargetCode.UnitPrice, DiscountTargetCode.UnitPrice.ToString(),
									(int)DiscountTargetCode.OrderLineTotal, DiscountTargetCode.OrderLineTotal.ToString()
								));
					}
					break;
				default:
					throw new System.Configuration.ConfigurationErrorsException(("Amount type code {0} not supported. " +
						"Use {1} for {2} or {3} for {4}.").FormatWith(
							AmountType,
							(int)AmountTypeCode.FixedAmount, AmountTypeCode.FixedAmount.ToString(),
							(int)AmountTypeCode.Percentage, AmountTypeCode.Percentage.ToString()
						));
			}
			award.CampaignItem = this.CampaignItem;
			award.Name = Name;

			foreach (var orderLine in targetableOrderLines)
			{
				// Each line goes in its own one-element list, so the inner award is applied once
				// per matching line and never sees the lines together.
				award.Apply(order, new List<OrderLine> { orderLine });
			}
		}
		#endregion
	}
}
