/*
 * Edits or creates a currency. Page_Load rebuilds Currency from the query string on every request.
 * For a new entry it is an unsaved Currency whose ISOCode is the query name; otherwise it is the
 * stored one with the query id. The tab view builder wires the save button to SaveButton_Clicked.
 * On a valid page that handler raises Saving and Save, persists the currency, raises Saved, then
 * renames the tree node and shows a bubble. Handlers of the first two events can change the entity
 * before it is written.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using umbraco.uicontrols;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Orders
{
	public partial class EditCurrency : UmbracoProtectedPage, IEditCurrencyView
	{
		#region Events

		public event EventHandler<EntityCommandEventArgs<Currency>> Saving;
		public event EventHandler<EntityCommandEventArgs<Currency>> Save;
		public event EventHandler<EntityCommandEventArgs<Currency>> Saved;

		#endregion

		#region Public properties
		public Currency Currency { get; set; }
		#endregion

		#region Protected methods

		protected void Page_Load(object sender, EventArgs e)
		{
			InitializeView();
		}

		private void SaveButton_Clicked(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (Page.IsValid)
			{
				// One args object goes through all three events, so every handler sees the same
				// Currency instance.
				var args = new EntityCommandEventArgs<Currency>(Currency);

				OnSaving(args);
				OnSave(args);
				// Persisting sits between Save and Saved, so Saved handlers see the written state.
				Currency.Save();
				OnSaved(args);

				// The tree node takes the ISO code as its name.
				Refresh(entity: Currency);
				ShowSpeechBubble(speechBubbleIcon.save, "SavedHeader", string.Empty);
			}
		}

		private void OnSaving(EntityCommandEventArgs<Currency> e)
		{
			// With no subscribers the event is null, so it is checked before raising.
			if (Saving != null)
				Saving(this, e);
		}

		private void OnSave(EntityCommandEventArgs<Currency> e)
		{
			if (Save != null)
				Save(this, e);
		}

		private void OnSaved(EntityCommandEventArgs<Currency> e)
		{
			if (Saved != null)
				Saved(this, e);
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

		private void InitializeView()
		{
			if (QueryString.Common.IsNew)
				Currency = new Currency { ISOCode = QueryString.Common.Name };
			else
				Currency = Currency.SingleOrDefault(c => c.CurrencyId == QueryString.Common.Id);
		}

		#endregion

		#region IRefreshableView implementation

		public void Refresh(Currency entity)
		{
			RefreshTreeNode(nodeName: entity.ISOCode);
		}

		#endregion
	}
}
