using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Tree.Impl.Converters
{
    internal class TreeNodeActionToUrlConverter : ITreeNodeTypeToUrlConverter
    {
        public bool TryConvert(ITreeNodeContent treeNodeContent, out string url)
        {
            url = string.Empty;

            // Only app-relative actions starting with "~/" are handled here. The "/apps" test can
            // never be true for those, and "/apps" actions belong to
            // TreeNodeAppActionToUrlConverter.
            if (!string.IsNullOrEmpty(treeNodeContent.Action) && !treeNodeContent.Action.ToLower().StartsWith("/apps") && treeNodeContent.Action.ToLower().StartsWith("~/"))
            {
                // Empty segments and the "~" segment are dropped. For example,
                // "~/Settings/Orders/" gives ["Settings", "Orders"].
                var rootNodes = treeNodeContent.Action.Split('/').Where(x => x != "" && x.ToLower() != "~").ToList();

                for (int i = 0; i < rootNodes.Count(); i++)
                {
                    url = string.Format("{0}{1}/", url, rootNodes[i]);
                }

                // The trailing slash from the loop is removed before escaping. "Settings/Orders/"
                // becomes "/root?action=settings%2forders"; calling ToLower after escaping also
                // lowercases the hex digits. An action of just "~/" leaves url empty, which
                // gives "/root?action=".
                url = string.Format("/root?action={0}", Uri.EscapeDataString(url.TrimEnd('/')).ToLower());

                return true;
            }

            return false;
        }
    }
}
