/*
 * Edit page for one data type: each request loads the entity from the query string, and the tab
 * view's save button runs a pipeline that refuses built-in types, raises Saving and Save, persists
 * the type, raises Saved and shows a confirmation bubble. The three public events let other code
 * attached to the view act on the same entity around the database write.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    using System;
    using umbraco.uicontrols;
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

    public class EditDataType : UmbracoProtectedPage, IHasTabView, IEditDataTypeView
    {        
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Page_Load runs on every request, postbacks included, and before click handlers, so
            // the save handler works on a freshly loaded DataType.
            InitializeDataType();
        }

        public override void InitializeTabView(TabView tabView)
        {
            TabViewBuilder tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, enableSave: true, imageClickEventHandler: SaveButton_Clicked);
        }

        #region EventHandlers        

        public event EventHandler<EntityCommandEventArgs<DataType>> Saving;

        public event EventHandler<EntityCommandEventArgs<DataType>> Save;

        public event EventHandler<EntityCommandEventArgs<DataType>> Saved;

        private void OnSaving(EntityCommandEventArgs<DataType> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        void OnSave(EntityCommandEventArgs<DataType> e)
        {
            if (Save != null)
                Save(this, e);
        }

        void OnSaved(EntityCommandEventArgs<DataType> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

        #endregion        

        #region Entities
                
        public DataType DataType { get; set; }

        #endregion

        #region Eventhandling helper

        private void InitializeDataType()        
        {            
            // For a new type only the name comes from the query string, and BuiltIn is forced to
            // false so the save check below lets it through.
            if (QueryString.Common.IsNew)
                DataType = new DataType { TypeName = QueryString.Common.Name, BuiltIn = false };
            else
                DataType = DataType.SingleOrDefault(d => d.DataTypeId == QueryString.Common.Id);
        }

        private void SaveButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Built-in types are read-only here: the error bubble is shown even when the page is
            // invalid, and no events are raised.
            if (DataType.BuiltIn)
            {
                ShowSpeechBubble(umbraco.BasePages.BasePage.speechBubbleIcon.error, "DataTypeBuiltInHeader", "DataTypeBuiltInBody", DataType.TypeName);
                return;
            }

            if (!Page.IsValid) 
                return;

            // One argument object is shared by all three events, so a change a Saving handler
            // makes to the entity is what gets saved.
            var eventArguments = new EntityCommandEventArgs<DataType>(DataType);
            OnSaving(eventArguments);
            OnSave(eventArguments);
            SaveDataType();
            OnSaved(eventArguments);
            ShowSpeechBubble(umbraco.BasePages.BasePage.speechBubbleIcon.save, "DataTypeSavedHeader", "DataTypeSavedBody", DataType.TypeName);
        }

        public void SaveDataType()
        {
            if (Page.IsValid)
                DataType.Save();
        }
        #endregion
    }
}
