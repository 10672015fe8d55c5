/*
 * Attaches a new target to an existing promotion. It loads the campaign item by Guid and requires
 * the current user to have access to its campaign. It then resolves a target component registered
 * under the given node type, links it to the promotion, saves it and returns the new target's
 * Guid.
 */
namespace ZenvaLix.Marketing.Impl
{
	using System;
	using ZenvaLix.Exceptions;
	using ZenvaLix.Infrastructure;
	using ZenvaLix.Infrastructure.Components.Windsor;
	using ZenvaLix.Marketing;
	using ZenvaLix.Marketing.Targets;
	using ZenvaLix.EntitiesV2;
	using ZenvaLix.Security;
	using ZenvaLix.Security.Marketing;

	public class CriteriaService : ICriteriaService
	{
		[Mandatory]
		public IRepository<CampaignItem> PromotionRepository { get; set; }

		[Mandatory]
		public ISecurityService SecurityService { get; set; }

		public Guid AddToPromotion(Guid promotionGuid, string nodeType)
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

			// The as-cast gives null when the resolved component is not a Target entity, and that
			// null leads to the exception below.
			var target = ObjectFactory.Instance.Resolve<ITarget>(nodeType) as ZenvaLix.EntitiesV2.Target;
			if (target == null)
			{
				throw new ArgumentNullException("Component not found nodeType");
			}
			target.CampaignItem = promotion;
			target.Save();

			return target.Guid;
		}
	}
}
