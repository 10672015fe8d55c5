/*
 * Page for a product definition field, built on a presented page base typed with its presenter. It
 * serves as its own view: query string values give the definition id, field id, name and new flag,
 * while DataTypes and ProductDefinitionField are set from outside. The tab view builder wires the
 * save button to SaveButton_Clicked. On a valid page that handler raises Saving, Save and Saved
 * with one shared args object and then shows a bubble. Unlike EditCurrency, the page makes no save
 * call of its own between the events.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Presenters.Settings.Definitions;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Definitions;
using ZenvaLix.EntitiesV2;
using umbraco;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
	public partial class EditProductDefinitionField : UmbracoEnsuredPresentedPage<EditProductDefinitionFieldPresenter, IEditProductDefinitionFieldView>, IEditProductDefinitionFieldView
	{
		#region Events

		public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Saving;
		public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Save;
		public event EventHandler<EntityCommandEventArgs<ProductDefinitionField>> Saved;

		#endregion

		#region Public properties

		/// <summary>
		/// Each read goes to the query string; nothing is stored on the page.
		/// </summary>
		public int ProductDefinitionId
		{
			get { return QueryString.Catalog.ProductDefinitionId; }
		}

		public int ProductDefinitionFieldId
		{
			get { return QueryString.Common.Id; }
		}

		public string ProductDefinitionFieldName
		{
			get { return QueryString.Common.Name; }
		}

		public bool IsNew
		{
			get { return QueryString.Common.IsNew; }
		}

		/// <summary>
		/// Nothing in this page assigns these two properties.
		/// </summary>
		public IList<DataType> DataTypes { get; set; }

		public ProductDefinitionField ProductDefinitionField { get; set; }

		#endregion

		#region Protected properties

		/// <summary>
		/// Hands the base page this instance as the view.
		/// </summary>
		protected override IEditProductDefinitionFieldView ViewToInject
		{
			get { return this; }
		}

		#endregion

		#region Protected methods

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		#endregion

		#region Public methods

		public override void InitializeTabView(TabView tabView)
		{
			TabViewBuilder tabViewBuilder = new TabViewBuilder();
			tabViewBuilder.BuildTabView(tabView, this, saveButton: true, saveButtonClickedEventHandler: this.SaveButton_Clicked);
		}

		#endregion

		#region Private methods

		private void SaveButton_Clicked(object sender, EventArgs e)
		{
			if (Page.IsValid)
			{
				// The same args object is passed to all three events, so a change made by one
				// handler is seen by the later ones.
				var args = new EntityCommandEventArgs<ProductDefinitionField>(ProductDefinitionField);

				OnSaving(args);
				OnSave(args);
				OnSaved(args);

				// The name is read after all events have run, so a name set by a handler is the
				// one shown.
				ShowSpeechBubble(speechBubbleIcon.error, "ProductDefinitionFieldSavedHeader", "ProductDefinitionFieldSavedBody", args.Entity.Name);
			}
		}

		private void OnSaving(EntityCommandEventArgs<ProductDefinitionField> args)
		{
			// A null event means no subscribers, so raising is skipped.
			if (Saving != null)
				Saving(this, args);
		}

		private void OnSave(EntityCommandEventArgs<ProductDefinitionField> args)
		{
			if (Save != null)
				Save(this, args);
		}

		private void OnSaved(EntityCommandEventArgs<ProductDefinitionField> args)
		{
			if (Saved != null)
				Saved(this, args);
		}

		#endregion


		#region IRefreshableView<ProductDefinitionField> Members

		public void Refresh(ProductDefinitionField entity)
		{
			// The tree node takes the field's Name.
			RefreshTreeNode(nodeName: entity.Name);
		}

		#endregion
	}
}
