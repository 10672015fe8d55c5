/*
 * Edit view for a product with save and delete events, product definitions and a property
 * blacklist.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Presentation.Views.Catalog
{
	public interface IEditProductView : ISaveableView<Product>, IDeletableView<Product>
	{
		int ProductId { get; }
		Product Product { get; set; }
		ProductDefinition ProductDefinition { get; set; }
        IList<ProductDefinition> ProductDefinitions { get; set; }
        int ProductDefinitionId { get; }
		int ParentCategoryId { get; }
        bool IsNew { get; }

		IList<string> PropertiesToBlackList { get; set; }

		/// <summary>
		/// Deleting a variant has its own event, plus a public raise method that takes the same
		/// Product arguments.
		/// </summary>
		event EventHandler<EntityCommandEventArgs<Product>> DeleteVariant;
		void RaiseDeleteVariant(EntityCommandEventArgs<Product> e);

        void RaiseSaveEvent(EntityCommandEventArgs<Product> e);
    }
}
