/*
 * Edits the shared properties of a payment method: name, enabled flag, image, payment service and
 * pipeline. On each load it subscribes to the view's Saving event, which copies the form into the
 * entity before the save. It also subscribes to Saved, which rebinds the image picker afterwards.
 * The service selection is set on the first load and the pipeline selection in DataBind, and a
 * server validator keeps names unique among payment methods.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Transactions.Payments;
using ZenvaLix.Presentation.Views.Catalog;
using PelbeRen.Umbraco.ZenvaLix.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    public class EditPaymentMethodBaseProperties : ViewEnabledControl<IEditPaymentMethodView>
    {
        protected TextBox NameTextBox;
        protected DropDownList PaymentMethodServiceDropDownList;
        protected DropDownList PipelineDropDownList;
        protected Localize Localize1;
        protected UmbracoTreePicker ImageSelector;
        protected CheckBox EnabledCheckBox;

        #region Page methods
        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            if (!View.IsPostBack)
            {
                // Runs only on the first request, so a service the user picks is not overwritten
                // on postback; when no service is found, the list keeps its default selection.
                var paymentMethodService = base.View.PaymentMethod.GetPaymentMethodService();

                if (paymentMethodService != null)
                    PaymentMethodServiceDropDownList.SelectedValue = paymentMethodService.Name;
            }
        }

        public override void DataBind()
        {
            base.DataBind();
            // Runs after base.DataBind so the lookup sees the bound items; if the stored pipeline
            // is not among them, no item is marked selected.
            ListItem selectedPipelineListItem = PipelineDropDownList.Items.FindByValue(base.View.PaymentMethod.Pipeline);
            if (selectedPipelineListItem != null)
                selectedPipelineListItem.Selected = true;
        }
        #endregion

        #region Properties
        protected IList<ListItem> Pipelines
        {
            get
            {
                IList<string> pipelines = PipelineFactory.GetPipelines();
                List<ListItem> items = new List<ListItem>();
                // The first entry is a None choice with an empty value, so for pipelines A and B
                // the list holds None, A and B, and picking None saves an empty Pipeline.
                items.Add(new ListItem(GetLocalResourceObject("None.Text").ToString(), ""));
                foreach(string pipelineName in pipelines)
                {
                    items.Add(new ListItem(pipelineName, pipelineName));
                }
                return items;
            }
        }
        #endregion

        #region View events
        private void View_Saving(object sender, EntityCommandEventArgs<PaymentMethod> e)
        {
            if (!Page.IsValid)
                return;

            e.Entity.Name = NameTextBox.Text;
            e.Entity.Enabled = EnabledCheckBox.Checked;
            e.Entity.ImageMediaId = ImageSelector.SelectedValue;
            e.Entity.PaymentMethodServiceName = PaymentMethodServiceDropDownList.SelectedValue;
            e.Entity.Pipeline = PipelineDropDownList.SelectedValue;
        }

        private void View_Saved(object sender, EntityCommandEventArgs<PaymentMethod> e)
        {
            ImageSelector.DataBind();
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // The method being edited is excluded by id, so saving it under its own name passes.
            args.IsValid = !PaymentMethod.Exists(p => p.Name.Equals(NameTextBox.Text) && p.PaymentMethodId != View.PaymentMethodId);
        }
        #endregion
    }
}
