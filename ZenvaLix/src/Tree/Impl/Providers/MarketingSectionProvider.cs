/*
 * Builds the marketing part of the navigation tree: GetChildren dispatches on a node type to
 * builders for the marketing root, the catalog group level, campaigns, and campaign items. A
 * campaign whose ProductCatalogGroups list is empty counts as global and is shown under every
 * catalog group. With at most one catalog group, the group level is skipped and all campaigns are
 * listed directly under the marketing node. Campaigns and campaign items are dimmed when disabled
 * or outside their time range. Labels are localized with the user culture captured at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Security.Marketing;
using ZenvaLix.Tree.Impl.Providers;
using ZenvaLix.EntitiesV2.Queries.Marketing;
using ZenvaLix.EntitiesV2.Queries;

namespace ZenvaLix.Tree.Impl.Providers
{
	internal class MarketingSectionProvider : WithLocalizedNames, ITreeContentProvider, ITreeChildProvider
	{
		readonly IUserService _userService;
		readonly ISecurityService _securityService;

		/// <summary>
		/// Held per instance; each instance keeps the culture of the user it was constructed for.
		/// </summary>
		System.Globalization.CultureInfo _userCulture;

		System.Globalization.CultureInfo UserCulture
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

			// Read eagerly, so the lazy branch in UserCulture runs only if this returned null.
			_userCulture = _userService.GetCurrentUserCulture();
		}

		public bool Supports(string nodeType)
		{
			return (
				nodeType == "root" ||
				nodeType == "marketing" ||
				nodeType == "marketingProductCatalogGroup" ||
				nodeType == "campaign"
			);
		}

		public IList<ITreeNodeContent> GetChildren(string nodeType, string id)
		{
			switch (nodeType)
			{
				case "root":
					return BuildMarketingRootItem();
				case "marketing":
					return BuildStoreLevelNodesForMarketing();
				case "marketingProductCatalogGroup":
					// The id stays a string because "-1" means all campaigns rather than one
					// catalog group.
					return BuildMarketingItems(id);
				case "campaign":
					return BuildCampaignItems(int.Parse(id));

				default:
					throw new System.NotSupportedException(nodeType);
			}
		}

		IList<ITreeNodeContent> BuildMarketingRootItem()
		{
			var marketingRootItems = new List<ITreeNodeContent>();
			// The marketing node appears only if the user has marketing access for at least one
			// catalog group; otherwise root gets an empty list.
			var hasAccessToMarketing = _securityService.HasMarketingAccessForAnyProductCatalogGroup();

			if (hasAccessToMarketing)
			{
				marketingRootItems.Add(BuildMarketingNode());
			}

			return marketingRootItems;
		}

		TreeNodeContent BuildMarketingNode()
		{
			var userCulture = _userService.GetCurrentUserCulture();

			// -3 is a fixed id; GetChildren ignores the id for "marketing".
			return new TreeNodeContent("marketing", -3)
			{
				Name = GetLocalizedResourceText("menu_marketing_root", userCulture),
				Icon = "chart_pie.png",
				Options =
				{
					new TreeNodeOption { DisplayName = GetLocalizedResourceText("create_campaign", UserCulture), OptionType = "createcampaign"},
					new TreeNodeOptionSeperator(),
					new TreeNodeOption
					{
						OptionType = "prioritizecampaigns",
						DisplayName = GetLocalizedResourceText("prioritize_campaigns", UserCulture)
					},
					new TreeNodeOptionSeperator(),
					new TreeNodeOptionRefresh{ DisplayName = GetLocalizedResourceText("refresh_campaigns", UserCulture)}
				}
			};
		}

		IList<ITreeNodeContent> BuildStoreLevelNodesForMarketing()
		{
			// Campaigns are fetched before the early return but only used to set HasChildren on
			// the group nodes.
			var campaigns = _securityService.GetCampaigns();
			var productCatalogGroups = _securityService.GetProductCatalogGroups();
			// With zero or one catalog group, campaigns go straight under the marketing node: "-1"
			// makes BuildMarketingItems list every campaign.
			if (productCatalogGroups.Count <= 1)
			{
				return BuildMarketingItems("-1");
			}

			IList<ITreeNodeContent> treeNodeContentChildren = new List<ITreeNodeContent>();
			foreach (ProductCatalogGroup productCatalogGroup in productCatalogGroups)
			{
				treeNodeContentChildren.Add(new TreeNodeContent("marketingProductCatalogGroup", productCatalogGroup.ProductCatalogGroupId)
				{

					Name = productCatalogGroup.Name,
					Icon = "cart.png",
					HasChildren = GlobalCampaignExistsOrAnyCampaignTargetsStore(campaigns, productCatalogGroup),
					AutoLoad = false,
					DimNode = false,
					Options = new List<ITreeNodeOption>
					{
						new TreeNodeOptionRefresh{ DisplayName = GetLocalizedResourceText("refresh_campaigns", UserCulture)}
					}
				});
			}
			return treeNodeContentChildren;
		}

		/// <summary>
		/// True for every group once any campaign is global; for example, one campaign with no
		/// groups makes all group nodes expandable.
		/// </summary>
		static bool GlobalCampaignExistsOrAnyCampaignTargetsStore(IList<Campaign> campaigns, ProductCatalogGroup productCatalogGroup)
		{
			return campaigns.Any(x => x.ProductCatalogGroups.Count == 0) ||
				campaigns.Any(x => x.ProductCatalogGroups.Contains(productCatalogGroup));
		}

		IList<ITreeNodeContent> BuildMarketingItems(string storeId)
		{
			IList<Campaign> campaigns;
			if (storeId != "-1")
			{
				// Convert.ToInt32 throws FormatException for a non-numeric id.
				campaigns = GetCampaignsTargetedForStoreId(Convert.ToInt32(storeId));
			}
			else
			{
				campaigns = _securityService.GetCampaigns();
			}

			return campaigns.Select(x => new TreeNodeContent("campaign", x.CampaignId)
			{
				Name = x.Name,
				Icon = "newspaper.png",
				HasChildren = x.CampaignItems.Count > 0,
				DimNode = !x.Enabled || !x.IsWithinTimeRange(),
				Options = new List<ITreeNodeOption>
				{
					new TreeNodeOption{ DisplayName = GetLocalizedResourceText("create_campaign_item", UserCulture), OptionType = "createcampaignitem"},
					new TreeNodeOptionSeperator(),
					new TreeNodeOption
					{
						DisplayName = GetLocalizedResourceText("prioritize_campaign_items", UserCulture),
						OptionType = "prioritizecampaignitems"
					},
					new TreeNodeOptionSeperator(),
					new TreeNodeOption {OptionType = "deletecampaign", DisplayName = GetLocalizedResourceText("delete_campaign", UserCulture)},
					new TreeNodeOptionSeperator(),
					new TreeNodeOptionRefresh{DisplayName = GetLocalizedResourceText("refresh_campaign_items", UserCulture)}
				}
			}).ToList<ITreeNodeContent>();


		}

		IList<Campaign> GetCampaignsTargetedForStoreId(int productCatalogGroupId)
		{
			var campaigns = _securityService.GetCampaigns();

			return (from x in campaigns where x.ProductCatalogGroups.Count == 0 || x.ProductCatalogGroups.Any(y => y.ProductCatalogGroupId == productCatalogGroupId) select x).ToList();
		}

		IList<ITreeNodeContent> BuildCampaignItems(int id)
		{
			// An unknown id makes SingleOrDefault yield null, and the member access that follows
			// then throws NullReferenceException; deleted items are skipped and the rest sorted by
			// ascending Priority.
			return Campaign.SingleOrDefault(x => x.CampaignId == id)
					.CampaignItems.Where(x => !x.Deleted).
					OrderBy(x => x.Priority).
					Select(x => new TreeNodeContent("campaignItem", x.CampaignItemId, x.Campaign.CampaignId)
					{
						Name = x.Name,
						Icon = CampaignItemIsNotActive(x) ? "tag_red.png" : "tag_green.png",
						HasChildren = false,
						DimNode = CampaignItemIsNotActive(x),
						Options = new List<ITreeNodeOption> { new TreeNodeOption { OptionType = "deletecampaignitem", DisplayName = GetLocalizedResourceText("delete_campaign_item", UserCulture) } }
					}).ToList<ITreeNodeContent>();
		}

		/// <summary>
		/// An item counts as inactive if its campaign is disabled, its campaign is outside its time
		/// range, or the item itself is disabled; an enabled item in a disabled campaign gets the
		/// red tag.
		/// </summary>
		bool CampaignItemIsNotActive(CampaignItem item)
		{
			return !item.Campaign.Enabled || !item.Campaign.IsWithinTimeRange() || !item.Enabled;
		}
	}
}
