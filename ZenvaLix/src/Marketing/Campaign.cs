/*
 * A named campaign with a settable list of CampaignItem entries that is null until assigned.
 */
using System.Collections.Generic;

namespace ZenvaLix.Marketing
{
	public class Campaign 
	{
        public string Name { get; set; }
        public IList<CampaignItem> CampaignItems { get; set; }
	}
}
