using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.Marketing.TargetingContextAggregators;
using ZenvaLix.Marketing.Targets.TargetResolvers;
using ZenvaLix.Marketing.Awards.AwardResolvers;
using ZenvaLix.Infrastructure;
using ZenvaLix.Extensions;
using System.Linq.Expressions;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Marketing.Awards;
using System.Runtime.CompilerServices;

namespace ZenvaLix.Marketing
{
	/// <summary>
	/// Finds campaign items that target the current context and applies their awards to purchase
	/// orders. The three caches below are keyed by campaign item and never cleared, so targets and
	/// awards are read once per service instance; changes to a campaign are not seen until a new
	/// instance is created.
	/// </summary>
	public class MarketingService : ITargetingService, IDiscountService
	{
		private readonly IDictionary<CampaignItem, IEnumerable<ITarget>> _applyTargets = new Dictionary<CampaignItem, IEnumerable<ITarget>>();
		private readonly IDictionary<CampaignItem, IEnumerable<ITarget>> _displayTargets = new Dictionary<CampaignItem, IEnumerable<ITarget>>();
		private readonly IDictionary<CampaignItem, IEnumerable<IAward>> _awards = new Dictionary<CampaignItem, IEnumerable<IAward>>();

		public MarketingService(IRepository<CampaignItem> campaignItemRepository, ITargetingContextAggregator targetingContextAggregator, ITargetAggregator targetAggregator, IAwardAggregator awardAggregator)
		{
			CampaignItemRepository = campaignItemRepository;
			TargetingContextAggregator = targetingContextAggregator;
			TargetAggregator = targetAggregator;
			AwardAggregator = awardAggregator;
		}

		private IRepository<CampaignItem> CampaignItemRepository { get; set; }
		private ITargetingContextAggregator TargetingContextAggregator { get; set; }
		private ITargetAggregator TargetAggregator { get; set; }
		private IAwardAggregator AwardAggregator { get; set; }

		public virtual IList<CampaignItem> GetActiveCampaignItems()
		{
			return CampaignItemRepository.Select(new ActiveCampaignItemsQuery()).ToList();
		}

		/// <summary>
		/// Gets the campaign items that is targeted within the given targeting context
		/// </summary>
		/// <returns></returns>
		public virtual IList<CampaignItem> GetTargetedCampaignItems()
		{
			var targetingContext = TargetingContextAggregator.Populate();

			return GetTargetedCampaignItems(targetingContext);
		}

		public virtual IList<CampaignItem> GetTargetedCampaignItems(TargetingContext targetingContext)
		{
			// A campaign with no catalog groups applies to every catalog. Otherwise it must share
			// at least one group with the context.
			return GetActiveCampaignItems()
				.Where(x => !x.Campaign.ProductCatalogGroups.Any() ||
					targetingContext.ProductCatalogGroups.Any(y => x.Campaign.ProductCatalogGroups.Contains(y)))
				.Where(x => IsSatisfiedBy(targetingContext, x))
				.ToList();
		}

		/// <summary>
		/// Gets the campaign items targeted when the given product is the only product in the targeting context
		/// </summary>
		/// <param name="product"></param>
		/// <returns></returns>
		public virtual IList<CampaignItem> GetTargetedCampaignItems(Product product)
		{
			var targetingContext = TargetingContextAggregator.Populate();
			// Populate's products are replaced, so only this product is judged.
			targetingContext.Products.Clear();
			targetingContext.Products.Add(product);
			return GetTargetedCampaignItems(targetingContext);
		}

		/// <summary>
		/// Get targeted campaign items for a list of products
		/// </summary>
		/// <param name="products"></param>
		/// <returns>a  list for each product</returns>
		public virtual IList<IList<CampaignItem>> GetTargetedCampaignItemsForIndividualProducts(IEnumerable<Product> products)
		{
			var targetingContext = TargetingContextAggregator.Populate();
			var result = new List<IList<CampaignItem>>();
			foreach (var product in products)
			{
				var campaignItemsForProduct = new List<CampaignItem>();
				// The one context is reused and its product list is reset for each product. Each
				// inner list therefore reflects a single product, and result keeps the input
				// order.
				targetingContext.Products.Clear();
				targetingContext.Products.Add(product);
				campaignItemsForProduct.AddRange(GetTargetedCampaignItems(targetingContext));
				result.Add(campaignItemsForProduct);
			}

			return result;
		}



		/// <summary>
		/// Gets the targets tagged for display
		/// </summary>
		/// <param name="campaignItem">The campaign item.</param>
		/// <returns></returns>
		public virtual IList<ITarget> GetDisplayTargets(CampaignItem campaignItem)
		{
			if (!_displayTargets.ContainsKey(campaignItem))
			{
				_displayTargets.Add(campaignItem, TargetAggregator.GetDisplayTargets(campaignItem));
			}
			return _displayTargets[campaignItem].ToList();
		}

		/// <summary>
		/// Gets the targets tagged for apply.
		/// </summary>
		/// <param name="campaignItem">The campaign item.</param>
		/// <returns></returns>
		public virtual IList<ITarget> GetApplyTargets(CampaignItem campaignItem)
		{
			if (!_applyTargets.ContainsKey(campaignItem))
			{
				_applyTargets.Add(campaignItem, TargetAggregator.GetApplyTargets(campaignItem));
			}
			return _applyTargets[campaignItem].ToList();
		}

		/// <summary>
		/// Gets the awards.
		/// </summary>
		/// <param name="campaignItem">The campaign item.</param>
		/// <returns></returns>
		public virtual IList<IAward> GetAwards(CampaignItem campaignItem)
		{
			if (!_awards.ContainsKey(campaignItem))
			{
				_awards.Add(campaignItem, AwardAggregator.GetAwards(campaignItem));
			}
			return _awards[campaignItem].ToList();
		}

		/// <summary>
		/// Tells if it is qualified for display
		/// </summary>
		/// <param name="targetingContext">The targeting context.</param>
		/// <param name="campaignItem">The campaign item.</param>
		/// <returns></returns>
		public virtual bool IsSatisfiedBy(TargetingContext targetingContext, CampaignItem campaignItem)
		{
			// AnyTargetAdvertises switches between OR (any display target) and AND (all display
			// targets). A campaign with no display targets is never shown.
			var aggregate = !campaignItem.AnyTargetAdvertises;

			var targets = GetDisplayTargets(campaignItem);
			if (!targets.Any()) return false;

			return aggregate ? targets.Cast<IDisplayTarget>().All(target => target.IsSatisfiedBy(targetingContext)) : targets.Cast<IDisplayTarget>().Any(target => target.IsSatisfiedBy(targetingContext));
		}

		/// <summary>
		/// Tells if it is qualified for apply
		/// </summary>
		/// <param name="purchaseOrder">the purchase order</param>
		/// <param name="campaignItem"></param>
		/// <returns></returns>
		public virtual bool IsSatisfiedBy(PurchaseOrder purchaseOrder, CampaignItem campaignItem)
		{
			// Only enabled purchase-order targets count. With AnyTargetAppliesAwards the first
			// satisfied target wins (OR); otherwise the first unsatisfied target fails (AND). With
			// no such targets, the result is true in AND mode and false in OR mode.
			foreach (var applyTarget in GetApplyTargets(campaignItem).Where(x => x is IPurchaseOrderTarget && x.EnabledForApply).ToList())
			{
				bool targetIsSatisfiedByOrder = ((IPurchaseOrderTarget)applyTarget).IsSatisfiedBy(purchaseOrder);

				if (targetIsSatisfiedByOrder && campaignItem.AnyTargetAppliesAwards)
				{
					return true;
				}
				if (!targetIsSatisfiedByOrder && !campaignItem.AnyTargetAppliesAwards)
				{
					return false;
				}
			}
			// Reached only when no target decided early: every target passed in AND mode, or none
			// passed in OR mode.
			return !campaignItem.AnyTargetAppliesAwards;
		}

		/// <summary>
		/// Tells if the collection of order lines is qualified for apply, only campaign might raise awards but then it wont recognize the combination of the two specific targets which lasts across lines
		/// </summary>
		/// <param name="orderLines">a list of ordelrlines</param>
		/// <param name="campaignItem"></param>
		/// <returns></returns>
		public virtual bool IsSatisfiedBy(IEnumerable<OrderLine> orderLines, CampaignItem campaignItem)
		{
			// An empty set of lines never qualifies, even in AND mode where the loop alone would
			// return true.
			if (!orderLines.Any()) return false;

			var lineTargets = GetApplyTargets(campaignItem).Where(x => x is IOrderLineTarget && x.EnabledForApply).ToList();

			// A campaign without enabled line targets cannot qualify lines, so this returns false
			// rather than the AND-mode default of true.
			if (!lineTargets.Any()) return false;

			bool anyTargetAppliesLines = campaignItem.AnyTargetAppliesAwards;

			foreach (IOrderLineTarget orderLineAwardTarget in lineTargets)
			{
				// A target holds only if every line satisfies it. Example: for lines A and B where
				// only A matches, this target fails.
				bool targetIsSatisfiedByLine = !orderLines.Any(x => !orderLineAwardTarget.IsSatisfiedBy(x));

				if (targetIsSatisfiedByLine && anyTargetAppliesLines)
				{
					return true;
				}
				if (!targetIsSatisfiedByLine && !anyTargetAppliesLines)
				{
					return false;
				}
			}
			return !anyTargetAppliesLines;
		}

		/// <summary>
		/// Removes the existing discounts and applies the awards of the active campaign items to the purchase order.
		/// </summary>
		/// <param name="purchaseOrder"></param>
		/// <returns></returns>
		public virtual PurchaseOrder ApplyAwards(PurchaseOrder purchaseOrder)
		{
			// All existing discounts are cleared first, so awards from an earlier run are not
			// stacked. Removal takes the first item each time instead of enumerating, because
			// RemoveDiscount changes the collection.
			while (purchaseOrder.Discounts.Count > 0)
			{
				var discount = purchaseOrder.Discounts.First();
				purchaseOrder.RemoveDiscount(discount);
			}

			var campaignItems = GetActiveCampaignItems();
			// When the order has no catalog group, every active campaign item is kept.
			if (purchaseOrder.ProductCatalogGroup != null)
			{
				campaignItems = campaignItems
					.Where(x => x.Campaign.ProductCatalogGroups.Contains(purchaseOrder.ProductCatalogGroup) || !x.Campaign.ProductCatalogGroups.Any())
					.ToList();
			}

			// Items are processed in repository order. A campaign item that applied and forbids
			// further items stops the loop; one that did not apply never stops it.
			foreach (var campaignItem in campaignItems)
			{
				if (Apply(purchaseOrder, campaignItem) && !campaignItem.AllowNextCampaignItems)
					break;
			}

			return purchaseOrder;
		}

		/// <summary>
		/// Checks if the purchase order target is satisfied. It will apply all the awards connected to the campaign if that is the case
		/// Used by the CampaignPipeline for instance
		/// </summary>
		/// <param name="campaignItem"></param>
		/// <param name="purchaseOrder"></param>
		/// <returns></returns>
		public virtual bool Apply(PurchaseOrder purchaseOrder, CampaignItem campaignItem)
		{
			bool anyTargetAppliesAwards = campaignItem.AnyTargetAppliesAwards;

			// first build list of targets that is applyTargets. This list is the amount of targets that can raise any awards
			purchaseOrder["_validCodesForDiscounts"] = "";
			var applyTargets = GetApplyTargets(campaignItem);

			// Build the list of awards. This list is the list of any awards that can be raised by this campaign item, 
			// should this target be satisfied
			var awards = GetAwards(campaignItem);

			var pureOrderTargets = GetPureOrderTargets(applyTargets);

			// This is the fast path in OR mode: one satisfied purchase-order target grants every
			// award on all non-generated lines.
			if (anyTargetAppliesAwards &&
				applyTargets.OfType<IPurchaseOrderTarget>().Any(x => x.IsSatisfiedBy(purchaseOrder)))
			{
				foreach (var award in awards)
				{
					award.Apply(purchaseOrder, IgnoreGeneratedOrderLines(purchaseOrder.OrderLines));
				}

				return true;
			}

			#region orderLineQualifierLogic

			var lineQualifiers = applyTargets.OfType<IOrderLineQualifier>().ToList();

			if (lineQualifiers.Any())
			{
				if (applyTargets.Any(x => x is IOrderLinesTarget))
				{
					var targets = applyTargets.OfType<IOrderLinesTarget>();
					var qualifiedAwardLines = new List<OrderLine>();


					if (anyTargetAppliesAwards)
					{
						var qualifiedOrderLines =
							purchaseOrder.OrderLines.Where(x => lineQualifiers.Any(y => y.IsSatisfiedBy(x))).ToList();

						if (pureOrderTargets.Any(x => x.IsSatisfiedBy(purchaseOrder)) || targets.Any(x => x.IsSatisfiedBy(qualifiedOrderLines)))
						{
							qualifiedAwardLines.AddRange(qualifiedOrderLines);
						}
					}
					else //[ALL X WITH Y] all the qualifying orderlines must satisfy all the targets, otherwise all the qualifiers orderlines is using up on matching a single target.
					{
						// This returns an empty list when any qualifier matches no line. The
						// target checks below then run against no lines.
						var qualifiedOrderLines = GetQualifiedOrderLinesFromLineQualifiersWhenAllTargetMustBeSatisfied(purchaseOrder.OrderLines.ToList(), lineQualifiers);

						if (pureOrderTargets.All(x => x.IsSatisfiedBy(purchaseOrder)) &&
							targets.All(x => x.IsSatisfiedBy(qualifiedOrderLines)))
						{
							var orderLineTargets =
								applyTargets.OfType<IOrderLineTarget>().Where(
									x => (!(x is IOrderLinesTarget)) || !(x as IOrderLineQualifier != null)).ToList();

							foreach (var qualifiedOrderLine in qualifiedOrderLines)
							{
								if (orderLineTargets.All(x => x.IsSatisfiedBy(qualifiedOrderLine)))
								{
									qualifiedAwardLines.Add(qualifiedOrderLine);
								}
							}
							// Fallback: when no line passed the broader set, a stricter set is
							// tried that excludes every lines target and every qualifier.
							if (!qualifiedAwardLines.Any())
							{
								orderLineTargets =
									applyTargets.OfType<IOrderLineTarget>().Where(
										x => (!(x is IOrderLinesTarget)) && !(x as IOrderLineQualifier != null)).ToList();

								foreach (var qualifiedOrderLine in qualifiedOrderLines)
								{
									if (orderLineTargets.All(x => x.IsSatisfiedBy(qualifiedOrderLine)))
									{
										qualifiedAwardLines.Add(qualifiedOrderLine);
									}
								}
							}
						}
						else
						{
							// These are the lines targets that none of the qualified lines
							// satisfies on its own. The query is lazy and is re-evaluated by each
							// Any and All call below.
							var unqualifedOrderlineTargets =
								targets.Where(x => x is ITarget)
									.Where(x => qualifiedOrderLines.Any(o => ((IOrderLineTarget)x).IsSatisfiedBy(o)) == false);

							if (pureOrderTargets.All(x => x.IsSatisfiedBy(purchaseOrder)) &&
								unqualifedOrderlineTargets.Any() &&
								unqualifedOrderlineTargets.All(x => x.IsSatisfiedBy(qualifiedOrderLines)))
							{
								foreach (var award in awards)
								{
									award.Apply(purchaseOrder, IgnoreGeneratedOrderLines(purchaseOrder.OrderLines));
								}

								return true;
							}
						}
					}

					if (qualifiedAwardLines.Any())
					{
						foreach (var award in awards)
						{
							// Here the awards are restricted to the qualified lines, not the whole
							// order.
							award.Apply(purchaseOrder, IgnoreGeneratedOrderLines(qualifiedAwardLines));
						}

						return true;
					}
				}

				// Non-short-circuit | is used, so IsSatisfiedBy(purchaseOrder, campaignItem) is
				// evaluated even when anyTargetAppliesAwards is already true. When awards apply on
				// any target, this branch is always entered.
				if (IsSatisfiedBy(purchaseOrder, campaignItem) | anyTargetAppliesAwards)
				{
					var satisfiedLines = GetSatisfiedOrderLines(purchaseOrder, campaignItem);
					if (IsSatisfiedBy(satisfiedLines, campaignItem))
					{
						foreach (var award in awards)
						{
							award.Apply(purchaseOrder, IgnoreGeneratedOrderLines(satisfiedLines));
						}

						return true;
					}


					// otherwise, gather the qualified lines. Then verify if these lines can yield any awards
					var lineTargets =
						applyTargets.Where(x => x is IOrderLineTarget && !(x is IOrderLineQualifier)).Cast<IOrderLineTarget>().ToList();

					var orderLinesFromQualifierLines = new Dictionary<IOrderLineQualifier, IList<OrderLine>>();

					var qualifiedQualifierCounter = 0;

					foreach (var qualifier in lineQualifiers)
					{
						var noLinesSatisfied = true;
						orderLinesFromQualifierLines.Add(qualifier, new List<OrderLine>());

						var qualifyingOrderLines =
							purchaseOrder.OrderLines.Where(x => qualifier.IsSatisfiedBy(x)).ToList();

						foreach (var orderLine in qualifyingOrderLines)
						{
							// make a test on the qualified order lines, so that only the matching line target is used up.
							var amountOfTargetsSatisfied = lineTargets.Count(x => x.IsSatisfiedBy(orderLine));

							// In OR mode one matching line target is enough. In AND mode the line
							// must match every non-qualifier line target, and when there are none,
							// every qualifying line counts.
							if (anyTargetAppliesAwards && amountOfTargetsSatisfied > 0)
							{
								orderLinesFromQualifierLines[qualifier].Add(orderLine);
								noLinesSatisfied = false;
							}

							else if (amountOfTargetsSatisfied == lineTargets.Count)
							{
								orderLinesFromQualifierLines[qualifier].Add(orderLine);
								noLinesSatisfied = false;
							}
						}

						if (!noLinesSatisfied)
						{
							qualifiedQualifierCounter++;
						}
					}

					if (lineQualifiers.Any())
					{
						// were any line qualified?
						if (qualifiedQualifierCounter == lineQualifiers.Count || (qualifiedQualifierCounter > 0 && anyTargetAppliesAwards))
						{
							foreach (var award in awards)
							{
								award.Apply(purchaseOrder, IgnoreGeneratedOrderLines(orderLinesFromQualifierLines.SelectMany(x => x.Value).Distinct().ToList()));
							}
							return true;
						}
					}
				}
			}

			#endregion


			#region orderlineTargetLogic
			// When dealing with orderlines and purchaseorder targets that go hand-in-hand, find the orderlines that satisfy the purchaseorder target. 
			if (SatisfiedPurchaseOrderTargetThereAreNotOrderLineTarget(purchaseOrder, campaignItem) | anyTargetAppliesAwards)
			{
				var qualifingOrderLine = GetSatisfiedOrderLines(purchaseOrder, campaignItem);
				if (IsSatisfiedBy(qualifingOrderLine, campaignItem))
				{
					foreach (var award in awards)
					{
						award.Apply(purchaseOrder, IgnoreGeneratedOrderLines(qualifingOrderLine));
					}

					return true;
				}
			}

			if (applyTargets.Any() &&
				applyTargets.All(x => x is IOrderLineTarget))
			{
				var satisfied = false;

				var orderLineTarget = applyTargets.OfType<IOrderLineTarget>().ToList();

				// Each line is judged on its own, and awards are applied once per matching line.
				// Several lines can therefore each receive the awards.
				foreach (var orderLine in IgnoreGeneratedOrderLines(purchaseOrder.OrderLines))
				{
					// Example: targets T1 and T2 with a line that matches only T1. The line
					// qualifies in OR mode but not in AND mode.
					if (orderLineTarget.Any() &&
						(orderLineTarget.All(x => x.IsSatisfiedBy(orderLine)) ||
						 (anyTargetAppliesAwards && orderLineTarget.Any(x => x.IsSatisfiedBy(orderLine)))))
					{
						foreach (var award in awards)
						{
							award.Apply(purchaseOrder, new List<OrderLine> { orderLine });
						}

						satisfied = true;
					}
				}

				if (satisfied)
					return satisfied;
			}

			// Operator precedence groups this as (OrderLevelTargetsOnly | anyTargetAppliesAwards)
			// && IsSatisfiedBy(...). The order must therefore always satisfy its apply targets,
			// and that is required in both modes.
			if (OrderLevelTargetsOnly(applyTargets) | anyTargetAppliesAwards && IsSatisfiedBy(purchaseOrder, campaignItem))
			{
				foreach (var award in awards)
				{
					award.Apply(purchaseOrder, IgnoreGeneratedOrderLines(purchaseOrder.OrderLines));
				}

				return true;
			}

			if (applyTargets.Any(x => x is IPurchaseOrderTarget && x is IOrderLineTarget))
			{
				if (!applyTargets.Any(x => x is IOrderLineQualifier))
				{
					// This keeps the line targets that no order line satisfies. The campaign then
					// succeeds only if each of them also passes as a purchase-order target.
					var orderLineTargets = applyTargets.Where(x => x is IOrderLineTarget)
						.Where(
							x => purchaseOrder.OrderLines.Any(o => ((IOrderLineTarget)x).IsSatisfiedBy(o)) == false);

					if (pureOrderTargets.All(x => x.IsSatisfiedBy(purchaseOrder)) &&
						orderLineTargets.Any() &&
						orderLineTargets.All(x => x is IPurchaseOrderTarget && ((IPurchaseOrderTarget)x).IsSatisfiedBy(purchaseOrder)))
					{
						foreach (var award in awards)
						{
							award.Apply(purchaseOrder, IgnoreGeneratedOrderLines(purchaseOrder.OrderLines));
						}

						return true;
					}
				}
			}

			#endregion

			return false;
		}

		/// <summary>
		/// Every qualifier must match at least one line, or the result is empty. The returned lines
		/// are the union of each qualifier's matches, without duplicates.
		/// </summary>
		protected virtual List<OrderLine> GetQualifiedOrderLinesFromLineQualifiersWhenAllTargetMustBeSatisfied(IList<OrderLine> orderLines, IEnumerable<IOrderLineQualifier> lineQualifiers)
		{
			List<OrderLine> orderLinesToReturn = new List<OrderLine>();
			foreach (var orderLineQualifier in lineQualifiers)
			{
				bool found = false;
				foreach (var orderLine in orderLines)
				{
					if (orderLineQualifier.IsSatisfiedBy(orderLine))
					{
						orderLinesToReturn.Add(orderLine);
						found = true;
					}
				}

				if (!found)
				{
					return new List<OrderLine>();
				}
			}
			return orderLinesToReturn.Distinct().ToList();
		}

		/// <summary>
		/// Looks at the purchase order targets that are not order line targets, and tells if the purchase order satisfies them,
		/// while the campaign item (basket) may also hold order line targets.
		/// </summary>
		/// <param name="purchaseOrder"></param>
		/// <param name="campaignItem"></param>
		/// <returns></returns>
		public virtual bool SatisfiedPurchaseOrderTargetThereAreNotOrderLineTarget(PurchaseOrder purchaseOrder, CampaignItem campaignItem)
		{
			// This uses the same AND/OR rule as IsSatisfiedBy(purchaseOrder, ...), but ignores
			// targets that are also order-line targets. With none left, it returns true in AND
			// mode.
			var applyTargets = GetApplyTargets(campaignItem).Where(x => x is IPurchaseOrderTarget && x.EnabledForApply && !(x is IOrderLineTarget)).ToList();
			bool anyTargetAppliesAwards = campaignItem.AnyTargetAppliesAwards;

			foreach (IPurchaseOrderTarget applyTarget in applyTargets)
			{
				bool targetIsSatisfiedByOrder = applyTarget.IsSatisfiedBy(purchaseOrder);

				if (targetIsSatisfiedByOrder && anyTargetAppliesAwards)
				{
					return true;
				}
				if (!targetIsSatisfiedByOrder && !anyTargetAppliesAwards)
				{
					return false;
				}
			}
			return !anyTargetAppliesAwards;
		}

		/// <summary>
		/// These are enabled targets that judge only the whole order: not line, lines or qualifier
		/// targets. All() over an empty list is true.
		/// </summary>
		private IList<IPurchaseOrderTarget> GetPureOrderTargets(IEnumerable<ITarget> applyTargets)
		{
			return
				applyTargets.Where(
					x =>
					x is IPurchaseOrderTarget && !(x is IOrderLinesTarget) && !(x is IOrderLineTarget) &&
					!(x is IOrderLineQualifier) && x.EnabledForApply).Cast<IPurchaseOrderTarget>().ToList();
		}

		private bool OrderLevelTargetsOnly(IEnumerable<ITarget> applyTargets)
		{
			Guard.Against.NullArgument(applyTargets);

			// Disabled targets make this false, because the count includes every target.
			return applyTargets.Count(x => x is IPurchaseOrderTarget && x.EnabledForApply) == applyTargets.Count();
		}

		/// <summary>
		/// A line is kept if it satisfies any enabled line target (OR mode) or all of them (AND
		/// mode). With no line targets, every line is kept.
		/// </summary>
		private IList<OrderLine> GetSatisfiedOrderLines(PurchaseOrder purchaseOrder, CampaignItem campaignItem)
		{
			var orderLineTargets = GetApplyTargets(campaignItem).OfType<IOrderLineTarget>().Where(x => x.EnabledForApply).ToList();

			var satisfiedLines = new List<OrderLine>();

			var anyTargetAppliesAwards = campaignItem.AnyTargetAppliesAwards;

			foreach (var orderLine in purchaseOrder.OrderLines)
			{
				var lineSatisfiesAllTargets = true;

				foreach (var orderLineTarget in orderLineTargets)
				{
					var targetSatisfied = orderLineTarget.IsSatisfiedBy(orderLine);

					if (targetSatisfied && anyTargetAppliesAwards)
					{
						lineSatisfiesAllTargets = true;
						break;
					}
					if (!targetSatisfied && !anyTargetAppliesAwards)
					{
						lineSatisfiesAllTargets = false;
						break;
					}
					// This sets the default in case the loop ends without a break: in OR mode no
					// target matched, and in AND mode all of them did.
					lineSatisfiesAllTargets = (!anyTargetAppliesAwards);
				}

				if (lineSatisfiesAllTargets)
					satisfiedLines.Add(orderLine);
			}

			return satisfiedLines.Distinct().ToList();
		}

		/// <summary>
		/// Generated lines are excluded, so awards never apply to lines produced by other awards.
		/// </summary>
		private IList<OrderLine> IgnoreGeneratedOrderLines(ICollection<OrderLine> orderLines)
		{
			return orderLines.Where(x => !x.IsGenerated()).ToList();
		}
	}
}
