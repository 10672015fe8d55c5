using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Tree.Impl.Converters
{
    internal class TreeNodeAppActionToUrlConverter : ITreeNodeTypeToUrlConverter
    {
        public bool TryConvert(ITreeNodeContent treeNodeContent, out string url)
        {
            url = string.Empty;

            // Handles actions starting with "/apps", in any case. Any "apps" segment is dropped,
            // not only the first one.
            if (!string.IsNullOrEmpty(treeNodeContent.Action) && treeNodeContent.Action.ToLower().StartsWith("/apps"))
            {
                var rootNodes = treeNodeContent.Action.Split('/').Where(x => x != "" && x.ToLower() != "apps").ToList();

                for (int i = 0; i < rootNodes.Count(); i++)
                {
                    url = string.Format("{0}{1}/", url, rootNodes[i]);
                }

                // For example, "/apps/Shop/Edit" gives "zenvalix/apps?action=shop%2fedit". The
                // result has no leading slash, unlike the "/root" URL, and "/apps" alone gives
                // an empty action.
                url = string.Format("zenvalix/apps?action={0}", Uri.EscapeDataString(url.TrimEnd('/')).ToLower());

                return true;
            }

            return false;
        }
    }
}
