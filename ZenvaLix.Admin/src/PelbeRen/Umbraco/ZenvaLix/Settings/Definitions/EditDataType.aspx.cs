/*
 * Loads or creates one data type from the query string on every request and lets the user save it
 * from the tab view's save button. A save raises Saving and Save, stores the entity itself through
 * DataType.Save, raises Saved, then refreshes the tree node named after the type and shows a
 * confirmation bubble. Built-in types are turned away before any event is raised.
 */
using System;
using System.Web.UI;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Web;
using umbraco.BasePages;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class EditDataType : UmbracoProtectedPage, IHasTabView, IEditDataTypeView
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeDataType();
        }

        public override void InitializeTabView(TabView tabView)
        {
            TabViewBuilder builder = new TabViewBuilder();
            builder.BuildTabView(tabView, this as IView, true, SaveButton_Clicked);
        }

        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check even when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<DataType>> Saving = delegate { };
        public event EventHandler<EntityCommandEventArgs<DataType>> Save = delegate { };
        public event EventHandler<EntityCommandEventArgs<DataType>> Saved = delegate { };

        private void OnSaving(EntityCommandEventArgs<DataType> e)
        {
            Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<DataType> e)
        {
            Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<DataType> e)
        {
            Saved(this, e);
        }

        public DataType DataType { get; set; }

        private void InitializeDataType()
        {
            // This runs on every load, postbacks included, so DataType is rebuilt from the query
            // string before the save handler reads it; a new type takes its name from the query
            // string and is never marked built-in.
            if (QueryString.Common.IsNew)
            {
                DataType = new DataType()
                {
                    TypeName = QueryString.Common.Name, BuiltIn = false
                };
            }
            else
            {
                DataType = DataType.SingleOrDefault(d => d.DataTypeId == QueryString.Common.Id);
            }
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // A built-in type only gets an error bubble naming it; no event fires and nothing is
            // saved.
            if (DataType.BuiltIn)
            {
                ShowSpeechBubble(speechBubbleIcon.error, "DataTypeBuiltInHeader", "DataTypeBuiltInBody", DataType.TypeName);
            }
            else
            {
                if (Page.IsValid)
                {
                    var args = new EntityCommandEventArgs<DataType>(DataType);
                    OnSaving(args);
                    OnSave(args);
                    // Storing happens between Save and Saved, so Saved handlers run only after
                    // DataType.Save has returned.
                    SaveDataType();
                    OnSaved(args);
                    Refresh(DataType);
                    ShowSpeechBubble(speechBubbleIcon.save, "DataTypeSavedHeader", "DataTypeSavedBody", DataType.TypeName);
                }

            }
        }

        public void SaveDataType()
        {
            if(Page.IsValid)
            {
                DataType.Save();
            }
        }

        public void Refresh(DataType entity)
        {
            RefreshTreeNode(entity.TypeName);
        }
    }
}
