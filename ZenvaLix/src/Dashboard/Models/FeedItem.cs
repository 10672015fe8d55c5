using System;
using System.Runtime.Serialization;

namespace ZenvaLix.Dashboard.Models
{
    /// <summary>
    /// Base class for feed item.
    /// </summary>
    [DataContract]
    public abstract partial class FeedItem
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FeedItem()
        {
            // Id and Created are read-only and set once here, so every new item gets a fresh Guid
            // and a UTC timestamp.
            Created = DateTime.UtcNow;
            Id = Guid.NewGuid();
            Priority = false;
        }

        /// <summary>
        /// Unique guid identifying the feed item.
        /// </summary>
        [DataMember(Name = "id")]
        public Guid Id { get; }

        /// <summary>
        /// Create timestamp
        /// </summary>
        [DataMember(Name = "created")]
        public DateTime Created { get; }

        /// <summary>
        /// Type of the feed item. This has to be defined in resources.
        /// </summary>
        [DataMember(Name = "type")]
        public string Type { get; set; }


        /// <summary>
        /// URL relevant for subject e.g. campaignUrl
        /// </summary>
        [DataMember(Name = "url")]
        public string Url { get; set; }

        /// <summary>
        /// RoleId of that the feed is for.
        /// </summary>
        [DataMember(Name = "roleId")]
        public int RoleId { get; set; }

        /// <summary>
        /// Priority of the feeditem. Placing at the top and styling with css are advantages should this be true.
        /// </summary>
        [DataMember(Name = "priority")]
        public bool Priority { get; set; }
    }
}
