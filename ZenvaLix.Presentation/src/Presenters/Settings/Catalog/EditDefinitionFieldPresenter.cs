/*
 * Presenter that loads one definition field into the edit view and saves it when asked, working
 * only through view events. WireEvents subscribes to the view's Load and Save events and
 * UnwireEvents removes the same handlers. On Load the view gets the field to edit plus the full
 * list of data types.
 */
using System.Linq;
using System;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;

namespace ZenvaLix.Presentation.Presenters.Settings.Catalog
{
    public class EditDefinitionFieldPresenter : Presenter<IEditDefinitionFieldView>
    {
        #region IPresenter members

        public override void WireEvents()
        {
            View.Load += new EventHandler(View_Load);
            View.Save += new EventHandler<EntityCommandEventArgs<DefinitionField>>(View_Save);
        }

        public override void UnwireEvents()
        {
            View.Load -= new EventHandler(View_Load);
            View.Save -= new EventHandler<EntityCommandEventArgs<DefinitionField>>(View_Save);
        }

        #endregion

        #region Event handlers

        private void View_Load(object sender, EventArgs e)
        {
            BindView();
        }

        private void View_Save(object sender, EntityCommandEventArgs<DefinitionField> e)
        {
            // The entity from the view is saved as given, with no validity check and no view
            // refresh afterwards.
            e.Entity.Save();
        }

        #endregion

        #region Data binding

        private void BindView()
        {
            DefinitionField definition;

            if (View.IsNew)
            {
                // For a new field, View.DefinitionField must already be set before Load, because
                // its Definition is copied into the fresh entity.
                definition = new DefinitionField { Name = View.DefinitionFieldName, Definition = View.DefinitionField.Definition };
            }
            else
            {
                definition = DefinitionField.SingleOrDefault(f => f.DefinitionFieldId == View.DefinitionFieldId);
            }

            View.DefinitionField = definition;

            View.DataTypes = DataType.All().ToList();
        }

        #endregion
    }
}
