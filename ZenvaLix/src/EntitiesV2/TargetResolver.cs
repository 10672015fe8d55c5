/*
 * Combines several target resolvers into one, asking each for a campaign item's display or apply
 * targets and joining the results into a new list. Order follows the supplied collection, and
 * duplicates across resolvers are kept.
 */
using System.Collections.Generic;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.Marketing.Targets.TargetResolvers;

namespace ZenvaLix.EntitiesV2
{
	public class TargetResolver : ITargetResolver
	{
		public ICollection<ITargetResolver> TargetResolvers
		{
			get { return _targetResolvers; }
			set { _targetResolvers = value; }
		}

		private ICollection<ITargetResolver> _targetResolvers = new List<ITargetResolver>();

		public TargetResolver(ICollection<ITargetResolver> targetResolvers)
		{
			TargetResolvers = targetResolvers;
		}

		/// <summary>
		/// Each resolver adds its targets for the item, and an empty resolver set yields an empty
		/// list.
		/// </summary>
		public ICollection<ITarget> GetDisplayTargets(CampaignItem campaignItem)
		{
			ICollection<ITarget> displayTargets = new List<ITarget>();

			foreach (ITargetResolver targetResolver in TargetResolvers)
			{
				foreach (ITarget displayTarget in targetResolver.GetDisplayTargets(campaignItem))
				{
					displayTargets.Add(displayTarget);
				}
			}

			return displayTargets;
		}

		/// <summary>
		/// Same aggregation as GetDisplayTargets, but over each resolver's apply targets.
		/// </summary>
		public ICollection<ITarget> GetApplyTargets(CampaignItem campaignItem)
		{
			ICollection<ITarget> applyTargets = new List<ITarget>();

			foreach (ITargetResolver targetResolver in TargetResolvers)
			{
				foreach (ITarget applyTarget in targetResolver.GetApplyTargets(campaignItem))
				{
					applyTargets.Add(applyTarget);
				}
			}

			return applyTargets;
		}
	}
}
