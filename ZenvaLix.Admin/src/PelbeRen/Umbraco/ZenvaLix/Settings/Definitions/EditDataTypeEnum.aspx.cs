/*
 * Edits one value of an enumerated data type, either creating a new one under a parent data type
 * or loading an existing one, as the query string says. The page acts as its own view. On save it
 * raises Saving and Save, then calls DataTypeEnum.Save(), then raises Saved, so subscribers see
 * the entity before and after it is stored. Afterwards the tree node is refreshed and a speech
 * bubble shows the value.
 */
using System;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using umbraco.BasePages;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public class EditDataTypeEnum :
        UmbracoProtectedPage,
        IEditDataTypeEnumView, IHasTabView
    {
        public event EventHandler<EntityCommandEventArgs<DataTypeEnum>> Saving;

        public event EventHandler<EntityCommandEventArgs<DataTypeEnum>> Save;

        public event EventHandler<EntityCommandEventArgs<DataTypeEnum>> Saved;

        private DataType _dataType;
        private DataTypeEnum _dataTypeEnum;

        public DataType DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        public DataTypeEnum DataTypeEnum
        {
            get { return _dataTypeEnum; }
            set { _dataTypeEnum = value; }
        }

        /// <summary>
        /// Runs on every request, postbacks included, so DataTypeEnum is loaded before the save
        /// click handler uses it, since ASP.NET raises that handler after Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeEntities();
        }

        public override void InitializeTabView(TabView tabView)
        {
            new TabViewBuilder().BuildTabView(tabView, this, true,
                                              SaveButton_Clicked);
        }

        private void InitializeEntities()
        {
            // A new value is attached to the parent data type named by ParentId. An existing one
            // is looked up by Id and brings its own data type.
            if (QueryString.Common.IsNew)
            {
                DataType = DataType.SingleOrDefault(d => d.DataTypeId == QueryString.Common.ParentId);
                DataTypeEnum = new DataTypeEnum { DataType = DataType };
            }
            else
            {
                DataTypeEnum = DataTypeEnum.SingleOrDefault(d => d.DataTypeEnumId == QueryString.Common.Id);
                DataType = DataTypeEnum.DataType;
            }
        }

        private void SaveButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Invalid input stops here before any event is raised, so no subscriber sees an
            // unvalidated entity.
            if (!Page.IsValid) return;

            var args = new EntityCommandEventArgs<DataTypeEnum>(DataTypeEnum);

            OnSaving(args);
            OnSave(args);
            SaveDataTypeEnum();
            OnSaved(args);

            Refresh(DataTypeEnum);

            ShowSpeechBubble(BasePage.speechBubbleIcon.save, "DataTypeEnumSavedHeader",
                "DataTypeEnumSavedBody", DataTypeEnum.Value);
        }

        private void OnSaving(EntityCommandEventArgs<DataTypeEnum> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<DataTypeEnum> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<DataTypeEnum> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

        private void SaveDataTypeEnum()
        {
            if (Page.IsValid)
                DataTypeEnum.Save();
        }

        /// <summary>
        /// Because of the cast, any entity other than a DataTypeEnum throws InvalidCastException.
        /// </summary>
        void global::ZenvaLix.Presentation.Views.IRefreshableView.Refresh(INamedEntity entity) { Refresh((DataTypeEnum)entity); }

        public void Refresh(DataTypeEnum entity)
        {
            RefreshTreeNode(entity.Value);
        }

    }
}
