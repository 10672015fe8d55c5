/*
 * Holds the content of one feed entry. The constructor sets the date, title, full and summary
 * descriptions, link and author once, and afterwards only HasRead can be changed from outside.
 */
using System;

namespace ZenvaLix.Dashboard.Models
{
    /// <summary>
    /// Immutable feed entry; only HasRead can be changed after construction.
    /// </summary>
    public partial class FeedItem
    {
        public DateTime Date { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public string DescriptionSummary { get; private set; }
        public string Link { get; private set; }
        public string Author { get; private set; }
        public bool HasRead { get; set; }

        /// <summary>
        /// FeedItem is abstract, so this runs only through a derived class. It does not chain to
        /// the parameterless constructor, so Id, Created and Priority keep their default values.
        /// </summary>
        public FeedItem(DateTime date, string title, string description, string descriptionSummary, string link, string author)
        {
            Date = date;
            Title = title;
            Description = description;
            DescriptionSummary = descriptionSummary;
            Link = link;
            Author = author;
        }
    }
}
