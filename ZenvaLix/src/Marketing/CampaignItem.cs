/*
 * Campaign item holding a settable list of targets, each an AbstractTarget.
 */
using System.Collections.Generic;
using ZenvaLix.Marketing.Target;

namespace ZenvaLix.Marketing
{
	public class CampaignItem
	{
		public IList<AbstractTarget> Targets { get; set; }

	}
}
