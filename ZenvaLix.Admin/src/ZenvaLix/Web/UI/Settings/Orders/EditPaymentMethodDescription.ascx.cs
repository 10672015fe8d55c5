/*
 * A user control that edits one culture's display name, description and culture-specific
 * properties of the payment method in IEditPaymentMethodView, with the host choosing the culture
 * through CultureCode. It builds its PropertyList in Page_Init, subscribes to the view's Saving
 * and Saved events on each load, and data-binds only on the first request. On Saving it writes the
 * sanitized texts into the culture's description, hands that to the entity and updates the
 * property list; after Saved it rebuilds the list.
 */
namespace ZenvaLix.Web.UI.Settings.Orders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.EntitiesV2.Definitions;
    using global::ZenvaLix.Presentation;
    using global::ZenvaLix.Presentation.Presenters.Settings.Orders;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Orders;
    using global::ZenvaLix.Presentation.Web.Controls;
    using global::ZenvaLix.Web.UI.Controls;

    /// <summary>
    /// Edit payment method description
    /// </summary>
    public partial class EditPaymentMethodDescription : ViewEnabledControl<IEditPaymentMethodView>, IMultiLingual
    {
        private PaymentMethodDescription _description;
        protected TextBox DisplayNameTextBox;
        protected TextBox DescriptionTextBox;
        protected Panel PropertyPanel;

        protected PaymentMethodDescription Description
        {
            get
            {
                // The description is fetched on first use and cached for the rest of the request,
                // so CultureCode must be set before this property is first read.
                if (this._description == null)
                {
                    this._description = this.View.PaymentMethod.GetDescription(this.CultureCode);
                }
                return this._description;
            }
        }

        public string CultureCode { get; set; }

        protected void Page_Init(object sender, EventArgs e)
        {
            // The list is built in Init so that, on postback, the dynamic control exists before
            // its posted values are loaded.
            this.BindProperties();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handlers are subscribed on each load so that the view's Saving and Saved events
            // in this request reach this control.
            this.View.Saving += View_Saving;
            this.View.Saved += View_Saved;

            // Binding happens only on the first request; on postbacks the typed text is kept and
            // read in View_Saving.
            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        void View_Saving(object sender, EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.PaymentMethod> e)
        {
            // When the page is invalid, nothing is written to the description or the entity.
            if (Page.IsValid)
            {
                this.Description.DisplayName = this.TextSanitizer.SanitizeInput(this.DisplayNameTextBox.Text);
                this.Description.Description = this.TextSanitizer.SanitizeInput(this.DescriptionTextBox.Text);

                // The same cached description object, now carrying the sanitized texts, is added
                // to the entity.
                e.Entity.AddPaymentMethodDescription(this.Description);

                (this.FindControl("PropertyList") as PropertyList).UpdateProperties();
            }
        }

        void View_Saved(object sender, EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.PaymentMethod> e)
        {
            this.BindProperties();
        }

        private void BindProperties()
        {
            var propertyList = new PropertyList();
            // View_Saving finds this control by the ID "PropertyList", so the ID must stay fixed.
            propertyList.ID = "PropertyList";
            propertyList.Properties = this.GetProperties();
            propertyList.Visible = propertyList.Properties.Any();

            // The panel is cleared before adding so a rebuild after Saved leaves only one list.
            this.PropertyPanel.Controls.Clear();
            this.PropertyPanel.Controls.Add(propertyList);
        }

        public ICollection<IProperty> GetProperties()
        {
            // Properties for this culture are filtered by RenderInEditor only, with no exclusion
            // of multilingual fields.
            return this.View.PaymentMethod.GetProperties(this.CultureCode).Where(x => x.GetDefinitionField().RenderInEditor).ToList();
        }

        /// <summary>
        /// Sanitizes the output of the text. This method is virtual to allow 
        /// extension for this class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        protected virtual string SanitizeOutput(string text)
        {
            return this.TextSanitizer.SanitizeOutput(text);
        }
    }
}
