/*
 * Saves the per-culture display name and description of a data type enum after the hosting view
 * reports that the enum was saved. Description is looked up for CultureCode on first access and
 * then cached. Page_Load subscribes View_Saved, so the text box values are copied into that
 * description only after the enum is saved, and only when page validation passed.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class EditDataTypeEnumDescription : ViewEnabledControl<IEditDataTypeEnumView>, IMultiLingual
    {
        protected TextBox DisplayNameTextBox;
        protected TextBox DescriptionTextBox;

        private DataTypeEnumDescription _description;

        protected DataTypeEnumDescription Description
        {
            get
            {
                // The value is cached after the first read, so CultureCode must be set before
                // Description is first used; later changes to CultureCode are not picked up.
                if (_description == null)
                    _description = View.DataTypeEnum.GetDescription(CultureCode);

                return _description;
            }
        }

        public string CultureCode { get; set; }
        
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
                // Links the description to the entity carried by the Saved event, so it refers to
                // the enum that was just saved.
                Description.DataTypeEnum = e.Entity;
                Description.Save();
            }
        }
    }
}
