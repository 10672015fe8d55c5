/*
 * Edits one category target inside the campaign item editor, with the target held in DataSource.
 * The host sets the display and apply flags and then either assigns an existing CategoryTarget or
 * calls New, which creates one for the view's campaign item and saves it. Page_Load shows the
 * names of the categories listed in the target's comma-separated CategoryGuids. It also sets the
 * select button to open a dialog for this TargetId and adds a confirmation to the delete button.
 * Deleting removes the target and redirects to the same URL, so the page is rebuilt without it.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Presentation.Views.Marketing;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Marketing;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
	public class CategoryUi : ViewEnabledControl<IEditCampaignItemView>, ITargetUi, IConfigurable
	{
		protected PlaceHolder NoCategorySelectedPlaceHolder;
		protected Localize NoCategorySelectedLabel;
		protected PlaceHolder CategoryInfoPlaceHolder;
		protected Localize NameLabel;
		protected Label CategoryNameLabel;
		protected ImageButton SelectCategoryButton;
		protected ImageButton DeleteTargetButton;

		public int TargetId
		{
			get
			{
				// Returns 0 when no target is bound; the delete handler uses that to skip
				// deletion.
				return DataSource == null ? 0 : ((Target) DataSource).TargetId;
			}
		}

		public int CampaignItemId 
		{
			get
			{
				return View.CampaignItem.CampaignItemId;
			}
		}

		public object DataSource { get; set; }

		public object New()
		{
			// The flags read here must already be set by the host, as AddControl does before
			// calling New.
			DataSource = new CategoryTarget
			{
				EnabledForDisplay = EnabledForDisplay,
				EnabledForApply = EnabledForApply,
				CampaignItem = View.CampaignItem
			};
			if (string.IsNullOrEmpty(((CategoryTarget)DataSource).Name))
				((CategoryTarget)DataSource).Name = "";
			((CategoryTarget)DataSource).Save();

			return DataSource;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			var target = (CategoryTarget)DataSource;

			// For example, "guidA,guidB" becomes two Guids; the parse runs lazily, so a malformed
			// entry throws when the sequence is first enumerated.
			var categoryGuids = target == null || target.CategoryGuids == null ? null : target.CategoryGuids.Split(',').Select(x => new Guid(x));

			if (categoryGuids != null)
			{
				var categories = Category.All().Where(x => categoryGuids.Contains(x.Guid));
				// MoveNext checks for at least one matching category; with none, the placeholders
				// keep their markup visibility.
				if (categories != null && categories.GetEnumerator().MoveNext())
				{
					NoCategorySelectedPlaceHolder.Visible = false;
					CategoryInfoPlaceHolder.Visible = true;
					CategoryNameLabel.Text = TextSanitizer.SanitizeOutput(string.Join(", ", categories.Select(x => x.Name)));
				}
			}

			// The dialog receives the current item id, the parent and this TargetId, opening at
			// 800 by 800.
			SelectCategoryButton.OnClientClick = JavaScriptFactory.OpenModalFunction(string.Format("/catalog/dialogs/SelectCategoryTarget.aspx?id={0}&parent={1}&TargetId={2}", QueryString.Common.Id, QueryString.Common.ParentId, TargetId), GetLocalResourceObject("SelectCategory.Text").ToString(), 800, 800);

			DeleteTargetButton.OnClientClick = string.Format(
				"return confirm('{0}');",
				GetLocalResourceObject("AreYouSureDeleteTarget.Text"));

		}

		protected void DeleteTargetButton_Click(object sender, EventArgs e)
		{
			if (TargetId != 0)
				Target.Get(TargetId).Delete();

			// Passing true ends the current response after the redirect, so the page is reloaded
			// without the deleted target.
			Page.Response.Redirect(Page.Request.Url.ToString(), true);
		}

		public bool EnabledForDisplay { get; set; }
		public bool EnabledForApply { get; set; }
    }
}
