// Stand-in for the Umbraco 4/6 host's member groups of a site member (umbraco.cms.businesslogic.member.Member; a CMS
// host, not rebuilt): the ids of the groups a member was added to, held with the member in memory.
using System.Collections.Generic;

namespace umbraco.cms.businesslogic.member
{
    public partial class Member
    {
        private readonly List<int> _groups = new List<int>();

        public void AddGroup(int groupId)
        {
            if (!_groups.Contains(groupId))
            {
                _groups.Add(groupId);
            }
        }
    }
}
