using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents
{
  /// <summary>
  /// Represents a ProductCatalog in zenvaLix.
  /// One of the most notable difference is the Guid field, so when you synchronizing data always use the Guid for making the right CRUD decision in your custom implementation.
  /// </summary>
  public class ProductCatalog
    {
      /// <summary>
      /// Default constructor
      /// </summary>
	  public ProductCatalog()
      {
          // Categories and Properties start empty, but Definition stays null until it is set.
          Categories = new List<Category>();
          Properties = new PropertyList();
      }

      /// <summary>
      /// Id
      /// </summary>
      public int Id { get; set; }

      /// <summary>
      /// Guid
      /// </summary>
      public Guid Guid { get; set; }
      /// <summary>
      /// Name
      /// </summary>
      public string Name { get; set; }
      /// <summary>
      /// List of categories
      /// </summary>
      public IList<Category> Categories { get; set; }
      /// <summary>
      /// Used for specifying properties on the catalog.
      /// </summary>
      public PropertyList Properties { get; set; }

      /// <summary>
      /// DEFINTION
      /// </summary>
      public string Definition { get; set; }
  }
}
