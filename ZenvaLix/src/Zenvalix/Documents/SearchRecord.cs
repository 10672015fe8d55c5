/*
 * Holds one search result entry with its ids, name, icon and item type list; the constructor
 * starts that list empty.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents
{
    public class SearchRecord
    {
        public SearchRecord() 
        { 
            ItemTypes = new List<string>();
        }

        public Guid Id { get; set; }

        public int ItemId { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public IList<string> ItemTypes { get; set; }
    }
}
