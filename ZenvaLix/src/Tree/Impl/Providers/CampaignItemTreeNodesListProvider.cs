/*
 * Turns a list of string ids for "campaignItem" nodes into tree nodes. The ids are parsed to
 * integers and passed to a catalog query, which runs through the campaign item repository. Each
 * returned item becomes a node with its id, its name and a fixed icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class CampaignItemTreeNodesListProvider : ITreeNodesListProvider
    {
        private readonly IRepository<CampaignItem> _campaignItemRepository;

        public CampaignItemTreeNodesListProvider(IRepository<CampaignItem> campaignItemRepository)
        {
            _campaignItemRepository = campaignItemRepository;
        }

        public bool Supports(string nodeType)
        {
            // Both sides are lowercased, so "CampaignItem" and "campaignitem" both match; a null
            // nodeType throws.
            return nodeType.ToLower() == "campaignItem".ToLower();
        }

        public IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds)
        {
            // Convert.ToInt32 turns "12" into 12, turns a null entry into 0, and throws
            // FormatException on a non-numeric id such as "abc".
            var query = new CampaignItemTreeViewByCategoryIdsQuery(nodeIds.Select(x => Convert.ToInt32(x)).ToList());

            return _campaignItemRepository.Select(query)
                             .Select(ConvertToNodeContent)
                             .ToList();
        }

        /// <summary>
        /// The node type is always "campaignItem", whatever casing the caller asked for, and the
        /// node id is the item's CampaignItemId.
        /// </summary>
        private ITreeNodeContent ConvertToNodeContent(CampaignItem campaignItem)
        {
            return new TreeNodeContent("campaignItem", campaignItem.CampaignItemId)
            {
                Name = campaignItem.Name,
                Icon = "tag_green.png"
            };
        }
    }
}
