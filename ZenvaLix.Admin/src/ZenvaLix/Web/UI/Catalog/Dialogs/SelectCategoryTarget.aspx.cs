using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Catalog.Dialogs
{
	/// <summary>
	/// Dialog opened from campaign item editing that stores the chosen categories on a category
	/// target as comma-separated category guids plus a display name.
	/// </summary>
	public class SelectCategoryTarget : ProtectedPage
	{
		protected System.Web.UI.WebControls.Localize Localize1;
		protected System.Web.UI.WebControls.PlaceHolder CategorySelector;
		protected System.Web.UI.WebControls.Button SaveButton;

		protected void Page_Load(object sender, EventArgs e)
		{
			// I18N ready
			SaveButton.Text = GetLocalResourceObject("SaveButton.Text").ToString();

			// THIS PAGE IS A DIALOG 
			// ITS PURPOSE IS TO ASSIGN A CATEGORY TO A CATEGORY TARGET
			// IT CAN BE ACCESSED WHEN YOU EDIT A CAMPAIGN ITEM 
			// WE TREAT IT AS A STAND-ALONE PAGE

			var targetId = 0;
			// A missing or non-numeric TargetId leaves targetId at 0, which is then passed
			// straight to CategoryTarget.Get.
			int.TryParse(Request.QueryString["TargetId"], out targetId); // This query string contains the id of the target so we can highlight correct in the dialog

			IList<string> selectedCategoryIds = new List<string>();

			IEnumerable<Guid> categoryGuids = null;

			// Find the guid assigned to the target
			CategoryTarget categoryTarget = CategoryTarget.Get(targetId);
			if (!string.IsNullOrEmpty(categoryTarget.CategoryGuids))
			{
				// Each comma-separated part must parse as a Guid, otherwise the Guid constructor
				// throws once the sequence is enumerated.
				categoryGuids = categoryTarget.CategoryGuids.Split(',').Select(x => new Guid(x));
			}

			// Fetch the categories with the assigned guids
			if (categoryGuids != null && categoryGuids.Any())
			{
				// Guids that match no existing category are dropped here, so the picker shows only
				// categories that still exist.
				selectedCategoryIds = (from c in Category.All()
									   where categoryGuids.Contains(c.Guid)
									   select c.CategoryId.ToString()).ToList();
			}

			// If more targets is assigned we need to specify it to the picker
			CategorySelector.Controls.Add(new ZenvaLixMultiPicker("selectedProducts", selectedCategoryIds, TreeSection.CatalogSearchFind, PickerType.Category));
		}

		protected void SaveButton_Clicked(object sender, EventArgs e)
		{
			// The picker is the only control added to the placeholder in Page_Load, so it is
			// always at index 0.
			var picker = CategorySelector.Controls[0] as ZenvaLixMultiPicker;
			IEnumerable<int> categoryIds = picker.GetSelectedValues().Select(x => Convert.ToInt32(x));
			// Saving with nothing picked closes the dialog and leaves the stored target unchanged
			// rather than clearing it.
			if (categoryIds == null || !categoryIds.Any())
			{
				Page.ClientScript.RegisterClientScriptBlock(GetType(), "close",
					JavaScriptFactory.CreateJavascript(JavaScriptFactory.CloseModalWindowFunction()));
				return;
			}

			// This query is deferred and is enumerated twice below, once for the names and once
			// for the guids.
			IQueryable<Category> categories = from c in Category.All()
											  where categoryIds.Contains(c.CategoryId)
											  select c;

			int targetId;
			int.TryParse(Request.QueryString["TargetId"], out targetId);

			// Set values for the page send back, so when campaign is saved it display current values 
			CategoryTarget categoryTarget = CategoryTarget.Get(targetId);
			// Names are joined with ", " for display, while guids are joined with "," to match the
			// Split(',') used when loading.
			categoryTarget.Name = String.Join(", ", categories.Select(x => TextSanitizer.SanitizeInput(x.Name)));
			categoryTarget.CategoryGuids = String.Join(",", categories.Select(x => x.Guid));
			categoryTarget.Save();

			// Refresh and close the modal window
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh",
				JavaScriptFactory.CreateJavascript(
					JavaScriptFactory.ContentFrameFunction(String.Format("/marketing/editcampaignitem.aspx?id={0}&parent={1}", QueryString.Common.Id, QueryString.Common.ParentId)),
					JavaScriptFactory.CloseModalWindowFunction()));
		}
	}
}
