/*
 * Presenter for editing one product definition field. When the view loads, it gives the view a
 * field to edit and the data types to pick from. When the view saves, it persists the entity the
 * view hands back. It never validates the field itself.
 */
using System;
using System.Linq;
using ZenvaLix.Entities;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Extensions;

namespace ZenvaLix.Presentation.Presenters.Settings.Catalog
{
    public class EditProductDefinitionFieldPresenter : Presenter<IEditProductDefinitionFieldView>
    {
        public override void WireEvents()
        {
            View.Load += View_Load;
            // UnwireEvents must remove the same two handlers, or a re-wired view would raise each
            // event twice.
            View.Save += View_Save;
        }

        public override void UnwireEvents()
        {
            View.Load -= View_Load;
            View.Save -= View_Save;
        }

        private void View_Load(object sender, EventArgs e)
        {
            BindView();
        }

        private void View_Save(object sender, EntityCommandEventArgs<ProductDefinitionField> e)
        {
            e.Entity.Save();
        }

        private void BindView()
        {
            ProductDefinitionField rVal;

            // A new field is built only in memory from the view's name and parent definition id;
            // it is stored only when Save fires.
            if (View.IsNew)
            {
                rVal = new ProductDefinitionField
                {
                    Name = View.ProductDefinitionFieldName,
                    ProductDefinitionId = View.ProductDefinitionId

                };
            }
            else
            {
                rVal = ProductDefinitionField.SingleOrDefault(f => f.ProductDefinitionFieldId == View.ProductDefinitionFieldId);
            }

            View.ProductDefinitionField = rVal;
            // Only data types whose Deleted flag is false are offered.
            View.DataTypes = DataType.All().Where(x => x.Deleted == false).ToList();
        }
    }
}
