/*
 * Adds a discount award to an existing promotion in the same steps as the criteria path. It finds
 * the campaign item by Guid, checks campaign access and resolves an award component keyed by the
 * node type. It then attaches the award to the promotion, saves it and returns the award's Guid.
 */
namespace ZenvaLix.Marketing.SpecificServices
{
	using System;

	using ZenvaLix.Exceptions;
	using ZenvaLix.Infrastructure;
	using ZenvaLix.Infrastructure.Components.Windsor;

	using ZenvaLix.Marketing.Awards;
	using ZenvaLix.EntitiesV2;

	using ZenvaLix.Security;
	using ZenvaLix.Security.Marketing;

	public class AddDiscountToPromotionService : IAddDiscountToPromotionService
	{
		[Mandatory]
		public IRepository<CampaignItem> PromotionRepository { get; set; }

		[Mandatory]
		public ISecurityService SecurityService { get; set; }

		public Guid Serve(Guid promotionGuid, string nodeType)
		{
			var promotion = PromotionRepository.SingleOrDefault(p => p.Guid == promotionGuid);

			if (promotion == null)
			{
				throw new NotFoundException("The promotion does not exist.");
			}

			if (!SecurityService.CanAccessCampaign(promotion.Campaign))
			{
				throw new UnauthorizedException(string.Format("User does not have access to promotion: {0}", promotion.Guid));
			}

			// A resolved component that is not an Award entity becomes null here and is rejected
			// below.
			var award = ObjectFactory.Instance.Resolve<IAward>(nodeType) as ZenvaLix.EntitiesV2.Award;
			if (award == null)
			{
				throw new ArgumentNullException("Component not found nodeType");
			}
			award.CampaignItem = promotion;
			award.Save();

			return award.Guid;
		}
	}
}
