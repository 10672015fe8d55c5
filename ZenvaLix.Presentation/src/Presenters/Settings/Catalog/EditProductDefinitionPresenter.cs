/*
 * Presenter for creating or editing a product definition. On load, the view gets either a new
 * definition named from the view or the stored one matching its id. On save, the presenter checks
 * that the view is valid, persists the entity and refreshes the view with it.
 */
using System;
using System.Linq;
using ZenvaLix.Entities;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;

namespace ZenvaLix.Presentation.Presenters.Settings.Catalog
{
    public class EditProductDefinitionPresenter : Presenter<IEditProductDefinitionView>
    {
        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Save += View_Save;
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Save -= View_Save;
        }

        private void View_Load(object sender, EventArgs e)
        {
            if (View.IsNew)
            {
                View.ProductDefinition = new ProductDefinition { Name = View.Name };
            }
            else
            {
                View.ProductDefinition = ProductDefinition.SingleOrDefault(pd => pd.ProductDefinitionId == View.ProductDefinitionId);
            }
        }

        private void View_Save(object sender, EntityCommandEventArgs<ProductDefinition> e)
        {
            // An invalid view stops the save here, so nothing is stored and the view is not
            // refreshed.
            if(!View.IsValid)
            {
                return;
            }

            var savingProductDefinition = e.Entity;
            if (View.IsNew)
            {
                // When creating, it looks for a deleted definition with the same name. If one
                // exists, the new definition takes that record's id, so the save targets the
                // deleted row instead of adding a second one with that name.
                var existingProductDefinition = ProductDefinition.Find(pd => pd.Name == savingProductDefinition.Name && pd.Deleted).SingleOrDefault();
                if (existingProductDefinition != null)
                {
                    savingProductDefinition.ProductDefinitionId = existingProductDefinition.ProductDefinitionId;
                }
            }

            savingProductDefinition.Save();
            // The refresh runs after Save, so the view gets the entity as saved, including any
            // reused id.
            View.Refresh(savingProductDefinition);
        }
    }
}
