/*
 * A user control that edits the non-multilingual base settings of the payment method held by the
 * hosting IEditPaymentMethodView. During Page_Init it builds a PropertyList from the method's
 * editable properties. On every load it subscribes to the view's Saving and Saved events, resolves
 * a property control factory and rebuilds the image picker. Only on the first request does it bind
 * the service and pipeline drop-downs and the two fixed panels. On Saving it copies the chosen
 * definition, image, enabled flag, service name and pipeline into the entity, and after Saved it
 * rebuilds the picker and property list from the stored method.
 */
namespace ZenvaLix.Web.UI.Settings.Orders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2.Definitions;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Pipelines;
    using global::ZenvaLix.Presentation.Presenters.Settings.Orders;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Orders;
    using global::ZenvaLix.Presentation.Web.Controls;
    using global::ZenvaLix.Presentation.Web.Controls.Extensions;
    using global::ZenvaLix.Web.UI.Controls;

    public partial class EditPaymentMethodBaseProperties : ViewEnabledControl<IEditPaymentMethodView>
    {
        protected Panel FixedPropertyPanel;
        protected Localize Localize6;
        protected DropDownList PaymentMethodServiceDropDownList;
        protected Localize Localize7;
        protected DropDownList PipelineDropDownList;
        protected Localize Localize1;
        protected PlaceHolder ImagePicker;
        protected Localize Localize2;
        protected CheckBox EnabledCheckBox;
        protected Panel PropertyPanel;
        protected Panel AuditPropertyPanel;
        protected Localize Localize3;
        protected Localize Localize4;

        /// <summary>
        /// Gets or sets the control factory.
        /// </summary>
        /// <value>The control factory.</value>
        IPropertyControlFactory ControlFactory { get; set; }


        protected void Page_Init(object sender, EventArgs e)
        {
            // The list is added during Init so that, on postback, the dynamically created control
            // exists before view state and posted values are loaded into it.
            this.BindProperties();
        }
 
        private void BindProperties()
        {
            var propertyList = new PropertyList();
            // View_Saving finds this control again by the fixed ID "PropertyList", so changing the
            // ID breaks saving.
            propertyList.ID = "PropertyList";
            propertyList.Properties = this.GetProperties();
            // When no property qualifies, the list is hidden rather than rendered empty.
            propertyList.Visible = propertyList.Properties.Any();

            // The panel is cleared first because View_Saved calls this again, and a second control
            // with the same ID must not pile up.
            this.PropertyPanel.Controls.Clear();
            this.PropertyPanel.Controls.Add(propertyList);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handlers are subscribed on every load, postbacks included, so that Saving and
            // Saved raised later in this request reach this control.
            this.View.Saving += View_Saving;
            this.View.Saved += View_Saved;
            // The factory has to be resolved and given the page before Update, which uses it to
            // create the image picker.
            this.ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            this.ControlFactory.Page = this.Page;
            
            // The picker is rebuilt on every request so that the "PaymentImage" control exists
            // when View_Saving reads its value.
            this.Update(this.View.PaymentMethod.ImageMediaId);

            // Selections and panel bindings are set only on the first request; on postbacks the
            // user's choices are kept.
            if (!this.View.IsPostBack)
            {
                string paymentMethodService = this.View.PaymentMethod.PaymentMethodServiceName;                
                this.SetSelectedPaymentMethod(paymentMethodService);
                this.SetSelectedPipeline(this.View.PaymentMethod.Pipeline);

                this.AuditPropertyPanel.DataBind();
                this.FixedPropertyPanel.DataBind();
            }
        }
        public ICollection<IProperty> GetProperties()
        {
            // Only properties whose definition field has RenderInEditor set and is not
            // multilingual are kept; multilingual ones are left out of this control.
            return this.View.PaymentMethod.GetProperties().Where(x => x.GetDefinitionField().RenderInEditor && !x.GetDefinitionField().Multilingual).ToList();
        }

        void SetSelectedPipeline(string pipeline)
        {
            // The list is bound first so its items exist before a selection is applied; a blank or
            // whitespace pipeline keeps the default item.
            this.PipelineDropDownList.DataBind();

            if (!string.IsNullOrWhiteSpace(pipeline))
            {
                this.PipelineDropDownList.SelectedValue = pipeline;
            }
        }

        void SetSelectedPaymentMethod(string serviceName)
        {
            this.PaymentMethodServiceDropDownList.DataBind();

            // The stored service name is applied only when it is non-blank and present among the
            // bound items, so an unknown name leaves the default selection instead of failing.
            if (!string.IsNullOrWhiteSpace(serviceName) && this.PaymentMethodServiceDropDownList.Items.FindByValue(serviceName) != null)
            {
                this.PaymentMethodServiceDropDownList.SelectedValue = serviceName;
            }
        }

        void Update(string paymentImage)
        {
            ImagePicker.Controls.Clear();
            // The control is named "PaymentImage", built from a media data type definition and
            // seeded with the current image id; View_Saving looks it up by that name.
            ImagePicker.Controls.Add(ControlFactory.GetControl(new MediaDataTypeDefinition(), "PaymentImage", paymentImage));
        }

        protected IList<ListItem> Pipelines
        {
            get
            {
                var pipelines = PipelineFactory.AvailablePipelinesFor<global::ZenvaLix.EntitiesV2.PurchaseOrder>();
                var list = new List<ListItem>();
                // The first item is a localized "None" entry whose value is empty. For example,
                // one available pipeline "Checkout" yields [None:"", Checkout:"Checkout"], and
                // choosing None stores an empty pipeline.
                list.Add(new ListItem(GetLocalResourceObject("None.Text").ToString(), ""));

                foreach (var pipeline in pipelines)
                {
                    list.Add(new ListItem(pipeline, pipeline));
                }
                return list;
            }
        }

        void View_Saving(object sender, EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.PaymentMethod> e)
        {
            // On an invalid page nothing is copied, so the entity keeps its previous values.
            if (!Page.IsValid)
            {
                return;
            }

            // The definition whose Name matches the selected service is used. If none matches, the
            // result is null; if several match, SingleOrDefault throws.
            e.Entity.Definition = this.View.PaymentMethodDefinitions.SingleOrDefault(x => x.Name == this.PaymentMethodServiceDropDownList.SelectedValue);
            // The factory is cast to IControlAdapter so it can read the picker's value back as the
            // image media id.
            e.Entity.ImageMediaId = (string)((IControlAdapter)this.ControlFactory).GetValue(this.FindControl("PaymentImage"));
            e.Entity.Enabled = this.EnabledCheckBox.Checked;

            // The service name and pipeline are both passed through SanitizeInput before being
            // stored on the entity.
            e.Entity.PaymentMethodServiceName = this.TextSanitizer.SanitizeInput(this.PaymentMethodServiceDropDownList.SelectedValue);
            e.Entity.Pipeline = this.TextSanitizer.SanitizeInput(this.PipelineDropDownList.SelectedValue);

            (this.FindControl("PropertyList") as PropertyList).UpdateProperties();
        }

        void View_Saved(object sender, EntityCommandEventArgs<global::ZenvaLix.EntitiesV2.PaymentMethod> e)
        {
            // After saving, the picker and the property list are rebuilt from the stored payment
            // method so they show the saved state.
            this.Update(this.View.PaymentMethod.ImageMediaId);
            this.BindProperties();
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
