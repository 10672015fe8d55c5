/*
 * Plain catalogue category record: products are listed by string id, child categories nest in its
 * own list to form a tree, and free-form properties ride along.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents
{
	public class Category
	{
	    /// <summary>
	    /// All three collections start empty, not null, after construction.
	    /// </summary>
	    public Category()
        {
            ProductIds = new List<string>();
            Categories = new List<Category>();
            Properties = new PropertyList();
        }

		public int Id { get; set; }

		public Guid Guid { get; set; }

		public string Name { get; set; }

		public IList<string> ProductIds { get; set; }

		public bool Display { get; set; }

		public int SortOrder { get; set; }

		public IList<Category> Categories { get; set; }

		public PropertyList Properties { get; set; }
	}
}
