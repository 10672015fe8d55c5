// Stand-in for the Umbraco 4/6 host's media (umbraco.cms.businesslogic.media.Media; a CMS host, not rebuilt): the media
// items at the root of the media tree, held in memory; a host has none after install.
using System.Collections.Generic;

namespace umbraco.cms.businesslogic.media
{
    public class Media
    {
        private static readonly List<Media> _rootMedias = new List<Media>();

        public int Id { get; private set; }

        public string Text { get; private set; }

        public static Media[] GetRootMedias()
        {
            return _rootMedias.ToArray();
        }
    }
}
