/*
 * Binds a TextBox to one product property's value, keeping the property and field ids in ViewState
 * so they can be found again on later requests. Property is looked up lazily among Product's
 * properties by the stored id, and Field by matching the stored id against all definition fields.
 * Product has to be assigned before Property is first read. Setting Text also writes the bound
 * property's value, and on load the property's value is copied into the text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Umbraco.Controls {
  /// <summary>
  /// An extended textbox that can bind itself against a <see cref="ProductProperty"/>
  /// </summary>
  public class ProductPropertyTextBox : TextBox, IProductPropertyEditField {
    private ProductProperty _property;
    public ProductProperty Property {
      get {
        // The lookup is cached in the field for this request only; the id in ViewState is what
        // survives postbacks.
        if (_property == null)
          _property = GetProductProperty(PropertyId);

        return _property;
      }
      set {
        ViewState["ProductPropertyId"] = value == null ? "-1" : value.ProductPropertyId.ToString();
        _property = value;
      }
    }
    private int PropertyId {
      get {
        int id = 0;
        // A stored value that isn't a number, such as "abc", gives -1.
        return int.TryParse(ViewState["ProductPropertyId"].ToString(), out id) ? id : -1;
      }
    }

    private ProductDefinitionField _field;
    public ProductDefinitionField Field {
      get {
        if (_field == null) {
          int fieldId = -1;
          int.TryParse(ViewState["FieldId"].ToString(), out fieldId);
          var query = ProductDefinitionField.All().Where(productDefinitionField => productDefinitionField.ProductDefinitionFieldId == fieldId);
          _field = query.FirstOrDefault();
        }
        return _field;
      }
      set {
        ViewState["FieldId"] = value.ProductDefinitionFieldId;
        _field = value;
      }
    }

    private Product _product;
    public Product Product { 
      get { return _product; }
      set { _product = value; }
    }

    public override string Text {
      get {
        return base.Text;
      }
      set {
        Property.Value = value;
        base.Text = value;
      }
    }

    #region Overrides
    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);
      if (Property != null) {
        Text = Property.Value;
      }
      
    }
    #endregion

    #region Methods
    private ProductProperty GetProductProperty(int propertyId) {
      // With no properties at all, a new property tied to Product and Field is the only candidate;
      // SingleOrDefault throws if more than one property shares the id.
      return Product.ProductProperties.DefaultIfEmpty(GetNewProductProperty()).SingleOrDefault(prop => prop.ProductPropertyId == propertyId);
    }

    private ProductProperty GetNewProductProperty() {
      var property = new ProductProperty() {
        Product = Product,
        ProductDefinitionField = Field
      };
      return property;
    }
    #endregion
  }
}
