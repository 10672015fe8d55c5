/*
 * Writes a culture-specific display name and description for a data type enum when the hosting
 * view saves. The description record is looked up once per control instance for CultureCode and
 * then cached. On the view's Saved event, if page validation passed, the two text boxes are copied
 * onto it, it is linked to the saved enum's id and it is saved.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.Entities;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Presenters.Settings.Catalog;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Catalog;
using ZenvaLix.Presentation.Web;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    public class EditDataTypeEnumDescription : ViewEnabledControl<IEditDataTypeEnumView>, IMultiLingual
    {
        /// <summary>
        /// Backing cache for Description, which stays null until the first read.
        /// </summary>
        private DataTypeEnumDescription _description;

        protected TextBox DisplayNameTextBox;
        protected TextBox DescriptionTextBox;

        protected DataTypeEnumDescription Description
        {
            get
            {
                // CultureCode must be set before the first read, because the lookup result is
                // cached and is not repeated if the culture changes later.
                if (_description == null)
                {
                    _description = base.View.DataTypeEnum.GetDescription(CultureCode);
                }
                return _description;
            }
        }

        public string CultureCode{ get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saved += View_Saved;
        }

        void View_Saved(object sender, EntityCommandEventArgs<DataTypeEnum> e)
        {
            if (Page.IsValid)
            {
                Description.DisplayName = DisplayNameTextBox.Text;
                Description.Description = DescriptionTextBox.Text;
                // The id comes from the entity carried by the Saved event, not from
                // View.DataTypeEnum.
                Description.DataTypeEnumId = e.Entity.DataTypeEnumId;
                Description.Save();
            }
        }
    }

}
