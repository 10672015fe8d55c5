/*
 * Edits one product description property, chosen by a product definition field, in an ASP.NET Web
 * Forms text box. The field survives postbacks as an id in ViewState and is reloaded from
 * ProductDefinitionField.All(). The property is matched from ProductDescription's properties
 * during OnLoad, or created on first access of Property. Setting Text writes through to
 * Property.Value, so the bound property holds the typed text. Field and ProductDescription must be
 * assigned before OnLoad for matching to work.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Runtime;

namespace ZenvaLix.Umbraco.Controls
{
    public class MultilingualProductPropertyTextBox : TextBox
    {
        private ProductDescriptionProperty _property;
        private Product _product;
        private ProductDescription _productDescription;
        private int _productId;
        private ProductDefinitionField _field;
        private string _cultureCode;

        public ProductDescriptionProperty Property
        {
            // When nothing was assigned or matched, a new property linked to ProductDescription
            // and Field is built, so callers always get an object to write into.
            get { 
                if (_property == null)
                {
                    _property = GetNewProductProperty();
                }
                return _property;
            }
            set { _property = value; }
        }

        public ProductDefinitionField Field
        {
            get {
                if (_field == null) {
                    // On postback _field is empty, so the field is found again from the id the
                    // setter stored; this throws if FieldId was never stored or no single field
                    // matches.
                    _field = ProductDefinitionField.All().Single(field => field.ProductDefinitionFieldId == Int32.Parse(ViewState["FieldId"].ToString()));
                }
                return _field; 
            }
            set { 
                ViewState["FieldId"] = value.ProductDefinitionFieldId;
                _field = value;
            }
        }

        public Product Product
        {
            get { return _product; }
            set { _product = value; }
        }

        public ProductDescription ProductDescription
        {
            get { return _productDescription; }
            set { _productDescription = value; }
        }

        public int ProductId
        {
            protected get { return _productId; }
            set { _productId = value; }
        }

        public string CultureCode
        {
            get { return _cultureCode; }
            set { _cultureCode = value; }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set {
                // Property is set first so the value lands on the bound property; if none was
                // matched, this access creates one.
                Property.Value = value;
                base.Text = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            SetProductProperty();
            if (Property != null && Property.ProductDefinitionField.DataType.TypeName.Equals("LongText"))
            {
                TextMode = TextBoxMode.MultiLine;   
            }

            // Only the first request seeds the box from the stored value; on postback the posted
            // text is kept.
            if (!Page.IsPostBack && Property != null)
            {
                Text = Property.Value;
            }
            base.OnLoad(e);
        }

        protected virtual void SetProductProperty()
        {
            if (Product != null && Field != null)
            {
                foreach (ProductDescriptionProperty property in ProductDescription.ProductDescriptionProperties)
                {
                    // If several properties match, the last one wins.
                    if (property.ProductDefinitionField == this.Field)
                    {
                        this.Property = property;
                    }
                }
            }
        }

        private ProductDescriptionProperty GetNewProductProperty()
        {
            return new ProductDescriptionProperty()
            {
                ProductDescription = ProductDescription,
                ProductDefinitionField = Field
            };
        }  
    }
}
