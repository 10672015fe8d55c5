/*
 * Edit page for one enumeration value of a data type, following the same load-then-save flow as
 * the data type editor: entities are loaded from the query string on every request, and the tab
 * view's save button raises Saving and Save, persists the value, raises Saved and shows a bubble
 * naming the value. Unlike that editor it has no built-in check, so values of built-in types can
 * be saved.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    
    using global::ZenvaLix;
    using global::ZenvaLix.Documentation;
    using global::ZenvaLix.Entities;
    using global::ZenvaLix.Extensions;    
    using global::ZenvaLix.Infrastructure;
	using global::ZenvaLix.Presentation;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Web.Umbraco;
    using global::ZenvaLix.Presentation.Views;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Catalog;
    using System.Linq;
    public class EditDataTypeEnum : UmbracoProtectedPage, IEditDataTypeEnumView, IHasTabView
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            InitializeEntities();
        }

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
            TabViewBuilder tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, enableSave: true, imageClickEventHandler: SaveButton_Clicked);
        }

        #region EventHandlers      

        #region EventHandlers        

        public event EventHandler<EntityCommandEventArgs<DataTypeEnum>> Saving;

        public event EventHandler<EntityCommandEventArgs<DataTypeEnum>> Save;

        public event EventHandler<EntityCommandEventArgs<DataTypeEnum>> Saved;

        #endregion

        #region Entities  

        public DataType DataType { get; set; }
        public DataTypeEnum DataTypeEnum { get; set; }

        #endregion

        #region Eventhandling helper

        private void InitializeEntities()
        {
            // A new value is keyed by ParentId, which names its owning data type; an existing
            // value is keyed by Id, and its data type is read back through the value.
            if (QueryString.Common.IsNew)
            {
                DataType = DataType.SingleOrDefault(d => d.DataTypeId == QueryString.Common.ParentId);
                // Linking by id here means the new value already carries its owner when the save
                // events are raised.
                DataTypeEnum = new DataTypeEnum { DataTypeId = DataType.DataTypeId };
            }
            else
            {
                DataTypeEnum = DataTypeEnum.SingleOrDefault(d => d.DataTypeEnumId == QueryString.Common.Id);
                // The first related data type is taken as the owner; any further related types are
                // ignored.
                DataType = DataTypeEnum.DataTypes.First();
            }
        }

        private void SaveButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if (!Page.IsValid)
                return;

            // The same arguments object reaches all three events, so handlers see and may alter
            // the exact entity that is saved.
            var eventArguments = new EntityCommandEventArgs<DataTypeEnum>(DataTypeEnum);
            OnSaving(eventArguments);
            OnSave(eventArguments);
            SaveDataTypeEnum();
            OnSaved(eventArguments);
            ShowSpeechBubble(umbraco.BasePages.BasePage.speechBubbleIcon.save, "DataTypeEnumSavedHeader", "DataTypeEnumSavedBody", DataTypeEnum.Value);
        }

        void OnSaving(EntityCommandEventArgs<DataTypeEnum> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        void OnSave(EntityCommandEventArgs<DataTypeEnum> e)
        {
            if (Save != null)
                Save(this, e);
        }

        void OnSaved(EntityCommandEventArgs<DataTypeEnum> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

        private void SaveDataTypeEnum()
        {
            if (Page.IsValid)
                DataTypeEnum.Save();
        }
        #endregion

        #endregion
    }
}
