/*
 * Search result record pairing a Guid and an integer item id with a display name, icon and list of
 * type names.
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
