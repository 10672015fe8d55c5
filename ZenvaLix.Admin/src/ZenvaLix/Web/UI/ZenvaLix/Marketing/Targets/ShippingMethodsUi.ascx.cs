/*
 * Edits one shipping-methods target of a campaign item and stores the chosen shipping methods as a
 * semicolon-separated id string on the ShippingMethodsTarget held in DataSource.
 * GetShippingMethods loads the non-deleted methods into a field. The data-bound handler and the
 * save handler both read that field to map check-box values, which are method names, to ids and
 * back. After the list binds, saved ids are ticked and summarised in a label; edit swaps the label
 * for the list, and save writes the ticked ids and reloads the page.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Web;
    using global::ZenvaLix.Presentation.Views.Marketing;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::ZenvaLix.Infrastructure;
    using System.Globalization;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Presentation.Web.Controls;
    using Presentation.Web.Marketing;

    public partial class ShippingMethodsUI : ViewEnabledControl<IEditCampaignItemView>, ITargetUi, IConfigurable
    {
        /// <summary>
        /// Filled only by GetShippingMethods; SetSelectedShippingMethods and BuildListOfSelectedIds
        /// read it, so that method has to run earlier in the same request.
        /// </summary>
        private IList<ShippingMethod> _shippingMethods;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        public object DataSource { get; set; }

        public object New()
        {
            // New targets start with an empty id list, which SetSelectedShippingMethods shows as
            // no selection.
            var shippingMethodsTarget = new ShippingMethodsTarget()
            {
                EnabledForApply = EnabledForApply,
                EnabledForDisplay = EnabledForDisplay,
                CampaignItem = View.CampaignItem,
                ShippingMethodsIdsList = string.Empty
            };
            shippingMethodsTarget.Save();
            DataSource = shippingMethodsTarget;
            return DataSource;
        }

        protected IList<ShippingMethod> GetShippingMethods()
        {
           var repository = ObjectFactory.Instance.Resolve<IRepository<ShippingMethod>>();
            // Each call reloads the methods whose Deleted flag is false and replaces the cached
            // list.
            _shippingMethods =  repository.Select(x=>x.Deleted==false).ToList();

            return _shippingMethods;
        }

        public bool EnabledForDisplay { get; set; }

        public bool EnabledForApply { get; set; }

        protected void DeleteTargetButton_Click(object sender, ImageClickEventArgs e)
        {
            // The as-cast lets a missing or differently typed DataSource skip the delete and just
            // reload the page.
            var shippingMethodsTarget = DataSource as ShippingMethodsTarget;
            if (shippingMethodsTarget != null)
            {
                shippingMethodsTarget.Delete();
            }
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void SaveButton_Click(object sender, ImageClickEventArgs e)
        {
            var shippingMethodsTarget = (DataSource as ShippingMethodsTarget);
            // Overwrites the stored list with exactly the methods ticked now; unticking everything
            // stores an empty string.
            shippingMethodsTarget.ShippingMethodsIdsList = BuildListOfSelectedIds();
            shippingMethodsTarget.Save();

            EditButton.Visible = true;
            SaveButton.Visible = false;
            SelectedShippingMethodsPlaceHolder.Visible = true;
            SelectShippingMethodsPlaceHolder.Visible = false;

            // The redirect ends this request and reloads the page, so the next render starts from
            // the saved ids.
            Page.Response.Redirect(Page.Request.Url.ToString(), true);
        }

        protected void EditButton_Click(object sender, ImageClickEventArgs e)
        {
            // Shows the check-box list and save button in place of the read-only summary; nothing
            // is saved until SaveButton_Click runs.
            SaveButton.Visible = true;
            EditButton.Visible = false;
            SelectedShippingMethodsPlaceHolder.Visible=false;
            SelectShippingMethodsPlaceHolder.Visible = true;
        }

        /// <summary>
        /// Runs after the check-box list has its items, so the saved selection can be applied to
        /// them.
        /// </summary>
        protected void ShippingMethods_DataBound(object sender, EventArgs e)
        {
            var shippingMethodsTarget = DataSource as ShippingMethodsTarget;
            if (shippingMethodsTarget != null)
            {
                SetSelectedShippingMethods(shippingMethodsTarget.ShippingMethodsIdsList);
            }
        }

        private void SetSelectedShippingMethods(string listOfIds)
        {
            if (string.IsNullOrEmpty(listOfIds))
            {
                SelectedShippingMethodsLabel.Text = TextNoSelection();
                return;
            }

            IList<int> shippingMethodIds = GetListOfShippingMethodIds(listOfIds);
            string selectedMethods = string.Empty;
            
            // Each item's Value is a method name, matched to the first loaded method with that
            // name; the item is ticked and added to the summary when that method's id is in the
            // saved list. With saved "3;7" and methods Air (3), Ground (7) and Sea (9), Air and
            // Ground are ticked and the summary lists "Air, Ground".
            for (int i = 0; i < ShippingMethodsCheckBoxList.Items.Count; i++)
            {
                var shippingMethodName = ShippingMethodsCheckBoxList.Items[i].Value;
                var shippingMethod = _shippingMethods.FirstOrDefault(x => x.Name == shippingMethodName);
                if (shippingMethod != null && shippingMethodIds.Contains(shippingMethod.ShippingMethodId))
                {
                    ShippingMethodsCheckBoxList.Items[i].Selected = true;
                    if (selectedMethods != string.Empty)
                    {
                        selectedMethods += ", ";
                    }
                    selectedMethods += shippingMethodName;
                }
            }

            SelectedShippingMethodsLabel.Text = TextSanitizer.SanitizeOutput(
                    TextSelectionPrefix() + " " + selectedMethods
                );
        }

        private string TextNoSelection()
        {
            var text = "Nothing selected";
            // GetLocalResourceObject returns null when the key is missing, and the built-in
            // English text is used instead.
            var resourceText = GetLocalResourceObject("NoSelection");
            if(resourceText != null)
            {
                text = resourceText.ToString();
            }
            return text;
        }

        private string TextSelectionPrefix()
        {
            var text = "Selected: ";
            var resourceText = GetLocalResourceObject("SelectionPrefix");
            if(resourceText != null)
            {
                text = resourceText.ToString();
            }
            return text;
        }

        private IList<int> GetListOfShippingMethodIds(string input)
        {
            // Empty pieces are dropped, so "3;;7;" gives 3 and 7; a non-numeric piece makes
            // int.Parse throw.
            string[] parsedIds = input.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<int> shippingMethodIds = new List<int>();
            shippingMethodIds.AddRange(parsedIds.Select(int.Parse));
            return shippingMethodIds;
        }

        private string BuildListOfSelectedIds()
        {
            List<int> shippingMethodIds = new List<int>();

            for (int i = 0; i < ShippingMethodsCheckBoxList.Items.Count; i++)
            {
                if (ShippingMethodsCheckBoxList.Items[i].Selected)
                {
                    var shippingMethodName = ShippingMethodsCheckBoxList.Items[i].Value;
                    var shippingMethod = _shippingMethods.FirstOrDefault(x => x.Name == shippingMethodName);
                    if (shippingMethod != null)
                    {
                        shippingMethodIds.Add(shippingMethod.ShippingMethodId);
                    }
                }
            }

            // Ids are written with the invariant culture and joined with ';', the format
            // GetListOfShippingMethodIds reads back; ticked items whose name matches no loaded
            // method are left out.
            return string.Join(";", shippingMethodIds.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
