using System;

namespace ZenvaLix.Search.Models
{
    /// <summary>
    /// 	<para>
    /// 		The meta parameter is meant to have some global configuration options for a specific search integration.
    /// 	</para>
    /// 	<para>
    /// 		An example could be storing indexed time for the last indexation - that would allow you to know that your index is outdated and initiate reindexation.
    /// 	</para>
    /// </summary>
    public class Meta : Model
    {
        public DateTime LastIndexed { get; set; }

        /// <summary>
        /// 	Which side of the index to read from.
        /// </summary>
        public Side Reading { get; set; }

        /// <summary>
        /// 	Which side of the index to write to.
        /// </summary>
        public Side Writing { get; set; }
    }
}
