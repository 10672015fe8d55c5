/*
 * Supplies the nodes of the marketing section of a tree, one level per node type accepted by
 * Supports. The root yields a marketing node only when the user has marketing access to some
 * product catalog group. The marketing node yields one node per catalog group, or the campaigns
 * directly when there is at most one group. A catalog group yields its campaigns, and a campaign
 * yields its items. Campaign lists come from the security service, and option labels use the
 * user's culture, which is read when the instance is built.
 */
namespace ZenvaLix.Tree.Impl.Providers
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using ZenvaLix.EntitiesV2;
	using ZenvaLix.Security;
	using ZenvaLix.Security.Marketing;

	internal class MarketingSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
	{
		readonly IUserService _userService;
		readonly ISecurityService _securityService;
		/// <summary>
		/// Held per instance; each instance keeps the culture of the user it was constructed for.
		/// </summary>
		CultureInfo _userCulture;

		/// <summary>
		/// Lazy fallback: the constructor already fills the field, so the user service is asked
		/// again here only if it returned null.
		/// </summary>
		CultureInfo UserCulture
		{
			get
			{
				if (_userCulture == null)
				{
					_userCulture = _userService.GetCurrentUserCulture();
				}
				return _userCulture;
			}
		}

		public MarketingSectionProvider(IUserService userService, ISecurityService securityService)
		{
			_userService = userService;
			_securityService = securityService;
			_userCulture = _userService.GetCurrentUserCulture();
		}

		public bool Supports(string nodeType)
		{
			return nodeType == "root"
				|| nodeType == "marketing"
				|| nodeType == "marketingProductCatalogGroup"
				|| nodeType == "campaign";
		}

		/// <summary>
		/// The id is a catalog group id for marketingProductCatalogGroup and a campaign id for
		/// campaign. int.Parse throws on a non-numeric campaign id, and any other node type throws
		/// NotSupportedException.
		/// </summary>
		public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
		{
			switch (nodeType)
			{
				case "root":
					return BuildMarketingRootItem();
				case "marketing":
					return BuildStoreLevelNodesForMarketing();
				case "marketingProductCatalogGroup":
					return BuildMarketingItems(id);
				case "campaign":
					return BuildCampaignItems(int.Parse(id));
				default:
					throw new NotSupportedException(nodeType);
			}
		}

		private IList<ITreeNodeContent> BuildMarketingRootItem()
		{
			// Without marketing access the root gets no marketing child at all.
			if (!_securityService.HasMarketingAccessForAnyProductCatalogGroup())
			{
				return new List<ITreeNodeContent>();
			}

			return new List<ITreeNodeContent> { BuildMarketingNode() };
		}

		private TreeNodeContent BuildMarketingNode()
		{
			// The node name uses a freshly read culture, while the option labels use the cached
			// UserCulture.
			var culture = _userService.GetCurrentUserCulture();
			return new TreeNodeContent("marketing", -3)
			{
				Name = GetLocalizedResourceText("menu_marketing_root", culture),
				Icon = "marketing",
				Options =
					{
						new TreeNodeOption
							{
								DisplayName = GetLocalizedResourceText("create_campaign", UserCulture),
								OptionType = "createcampaign"
							},
						new TreeNodeOptionSeperator(),
						new TreeNodeOption
						{
							OptionType = "prioritizecampaigns", 
							DisplayName = GetLocalizedResourceText("prioritize_campaigns", UserCulture),
						},
						new TreeNodeOptionSeperator(),
						new TreeNodeOptionRefresh
							{
								DisplayName = GetLocalizedResourceText("refresh_campaigns", UserCulture)
							}
					}
			};
		}

		private IList<ITreeNodeContent> BuildStoreLevelNodesForMarketing()
		{
			var campaigns = _securityService.GetCampaigns();
			var productCatalogGroups = _securityService.GetProductCatalogGroups();
			// With zero or one catalog group the store level is skipped, and all of the user's
			// campaigns are listed directly under marketing.
			if (productCatalogGroups.Count <= 1)
			{
				return BuildMarketingItems("-1"); // -1: productCatalogGroupId
			}

			IList<ITreeNodeContent> treeNodeContents = new List<ITreeNodeContent>();
			foreach (var productCatalogGroup in productCatalogGroups)
			{
				treeNodeContents.Add(new TreeNodeContent("marketingProductCatalogGroup", productCatalogGroup.ProductCatalogGroupId)
				{
					Name = productCatalogGroup.Name,
					Icon = "store",
					HasChildren = GlobalCampaignExistsOrAnyCampaignTargetsStore(campaigns, productCatalogGroup),
					AutoLoad = false,
					DimNode = false,
					Options = new List<ITreeNodeOption>
					{
						new TreeNodeOptionRefresh
						{
							DisplayName = GetLocalizedResourceText("refresh_campaigns", UserCulture),
						},
					}
				});
			}
			return treeNodeContents;
		}

		static bool GlobalCampaignExistsOrAnyCampaignTargetsStore(
			IList<Campaign> campaigns, ProductCatalogGroup productCatalogGroup)
		{
			// Example: with groups A and B, campaign X with no groups and campaign Y targeting B,
			// both A and B give true because of X. Without X, only B would give true.
			return campaigns.Any(x => x.ProductCatalogGroups.Count == 0) ||
				campaigns.Any(x => x.ProductCatalogGroups.Contains(productCatalogGroup));
		}

		private IList<ITreeNodeContent> BuildMarketingItems(string storeId)
		{
			IList<Campaign> campaigns;
			// The -1 sentinel means no store filter, so every campaign the security service
			// returns is listed.
			if (storeId != "-1") // -1: productCatalogGroupId
			{
				campaigns = GetCampaignsTargetedForStoreId(Convert.ToInt32(storeId));
			}
			else
			{
				campaigns = _securityService.GetCampaigns();
			}

			return campaigns
				.Select(x => new TreeNodeContent("campaign", x.CampaignId)
				{
					Name = x.Name,
					Icon = "marketing-campaign",
					HasChildren = x.CampaignItems.Count > 0,
					DimNode = !x.Enabled || !x.IsWithinTimeRange(),
					Options = new List<ITreeNodeOption>
					{
						new TreeNodeOption
						{
							DisplayName = GetLocalizedResourceText("create_campaign_item", UserCulture),
							OptionType = "createcampaignitem",
						},
						new TreeNodeOptionSeperator(),
						new TreeNodeOption
						{
							DisplayName = GetLocalizedResourceText("prioritize_campaign_items", UserCulture),
							OptionType = "prioritizecampaignitems"
						},
						new TreeNodeOptionSeperator(),
						new TreeNodeOption
						{
							OptionType = "deletecampaign",
							DisplayName = GetLocalizedResourceText("delete_campaign", UserCulture),
						},
						new TreeNodeOptionSeperator(),
						new TreeNodeOptionRefresh
						{
							DisplayName = GetLocalizedResourceText("refresh_campaign_items", UserCulture)
						},
					}
				})
				.ToList<ITreeNodeContent>();
		}

		private IList<Campaign> GetCampaignsTargetedForStoreId(int productCatalogGroupId)
		{
			return _securityService
				.GetCampaigns()
				.Where(x => x.ProductCatalogGroups.Count == 0 ||
				            x.ProductCatalogGroups.Any(y => y.ProductCatalogGroupId == productCatalogGroupId))
				.ToList();
		}

		private IList<ITreeNodeContent> BuildCampaignItems(int id)
		{
			var campaign = Campaign.SingleOrDefault(x => x.CampaignId == id);

			// When the user cannot access the campaign, an empty list is returned instead of
			// throwing, so the node shows no children.
			if (campaign != null && !_securityService.CanAccessCampaign(campaign))
			{
				return new List<ITreeNodeContent>();
			}

			return campaign
				.CampaignItems
				.Where(x => !x.Deleted)
				.OrderBy(x => x.Priority)
				.Select(x => new TreeNodeContent("campaignItem", x.CampaignItemId, x.Campaign.CampaignId)
					{
						Name = x.Name,
						Icon = CampaignItemIsNotActive(x) ? "marketing-campaign-inactive" : "marketing-campaign-active",
						HasChildren = false,
						DimNode = CampaignItemIsNotActive(x),
						Options = new List<ITreeNodeOption>
						{
							new TreeNodeOption
							{
								OptionType = "deletecampaignitem",
								DisplayName = GetLocalizedResourceText("delete_campaign_item", UserCulture),
							}
						}
					})
				.ToList<ITreeNodeContent>();
		}

		bool CampaignItemIsNotActive(CampaignItem item)
		{
			// An item counts as inactive when its campaign is disabled or out of its time range,
			// or when the item itself is disabled. The result picks both the icon and the dimming.
			return !item.Campaign.Enabled || !item.Campaign.IsWithinTimeRange() || !item.Enabled;
		}
	}
}
