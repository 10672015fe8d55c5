/*
 * Builds ASP.NET input controls for product definition fields, choosing each control from the
 * field's data type definition, and reads the entered values back out of them. Each created
 * control takes the field name as its ID and the stored string as its starting content. Date and
 * rich text controls also register client scripts and stylesheets on the page given to the
 * constructor. Keys and a per-instance set keep each of these to one registration per page,
 * however many fields are built. GetValueFromControl reverses the mapping by control type.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Web.Controls;

namespace ZenvaLix.Presentation.Web.Controls
{
    public class DataTypeControlFactory
    {
        /// <summary>
        /// Page whose ClientScript manager and header receive the scripts and stylesheets that the
        /// controls need.
        /// </summary>
        private readonly Page _page;
        /// <summary>
        /// Type passed to every ClientScript registration here; together with the key, it decides
        /// whether a script counts as already registered.
        /// </summary>
        private readonly Type _type = typeof(Page);
        /// <summary>
        /// Stylesheet URLs this instance has already added to the header; a second factory on the
        /// same page starts empty and would add its own link.
        /// </summary>
        private readonly HashSet<string> _styleSheetAdded = new HashSet<string>();

        public DataTypeControlFactory(Page page)
        {
            _page = page;
        }

        public Control CreateControl(IProductProperty productProperty)
        {
            if (productProperty == null)
                throw new ArgumentNullException("productProperty");

            return CreateControl(productProperty.ProductDefinitionField, productProperty.Value);
        }

        /// <summary>
        /// Adds a script include only once per key, so building many date fields still emits one
        /// include tag.
        /// </summary>
        private void RegisterClientInclude(string key, string path)
        {
            if (!_page.ClientScript.IsClientScriptIncludeRegistered(_type, key))
                _page.ClientScript.RegisterClientScriptInclude(_type, key, path);
        }

        private void RegisterClientIncludeJQueryUserInterface()
        {
            RegisterClientInclude("JQueryUI", "https://ajax.googleapis.com/ajax/libs/jqueryui/1.8.6/jquery-ui.min.js");
        }

        private void RegisterStyleSheetJQueryUserInterface()
        {
            RegisterStyleSheet("https://ajax.googleapis.com/ajax/libs/jqueryui/1.8.6/themes/base/jquery-ui.css");
        }

        /// <summary>
        /// Writes a link element into Page.Header, so the page needs a server-side head element.
        /// </summary>
        private void RegisterStyleSheet(string styleSheet)
        {
            if (!_styleSheetAdded.Contains(styleSheet))
            {
                LiteralControl literalControl = new LiteralControl(string.Format(@"<link rel=""stylesheet"" href=""{0}"" type=""text/css"" />", styleSheet));
                _page.Header.Controls.Add(literalControl);
                _styleSheetAdded.Add(styleSheet);
            }
        }

        private void RegisterClientScriptBlock(DataTypeDefinition typeDefinition, string script)
        {
            // The key is the enum name with a prefix, so DateTime gives "definition-DateTime" and
            // each data type's script is registered once per page.
            string scriptBlock = string.Concat("definition-", typeDefinition);
            RegisterClientScriptBlock(scriptBlock, script);
        }

        private void RegisterClientScriptBlock(string key, string script)
        {
            if (!_page.ClientScript.IsClientScriptBlockRegistered(_type, key))
            {
                _page.ClientScript.RegisterClientScriptBlock(_type, key, script, true);
            }
        }

        public Control CreateControl(ProductDefinitionField productDefinitionField, string value)
        {
            // The data type's definition alone chooses the control; a definition not listed below
            // reaches the default branch and throws.
            DataTypeDefinition dataTypeDefinition = productDefinitionField.DataType.Definition;

            switch (dataTypeDefinition)
            {
                case DataTypeDefinition.Text:
                    var textBox = new TextBox { ID = productDefinitionField.Name, Text = value, CssClass = "propertyText uc-text" };

                    // A text field whose type name is exactly "Number" swaps the uc-text class for
                    // uc-number, but the control stays a plain TextBox.
                    if (productDefinitionField.DataType.TypeName == "Number")
                        textBox.CssClass = "propertyText uc-number";

                    return textBox;
                case DataTypeDefinition.TextArea:

                    var textArea = new TextBox { ID = productDefinitionField.Name, Text = value, TextMode = TextBoxMode.MultiLine, CssClass = "uc-long-text" };

                    return textArea;

                case DataTypeDefinition.CheckBox:
                    var checkBox = new CheckBox { ID = productDefinitionField.Name };

                    bool isChecked;

                    // A null or unparseable value leaves isChecked false, so the box starts
                    // unchecked; "true" in any letter case checks it.
                    bool.TryParse(value, out isChecked);

                    checkBox.Checked = isChecked;
                    checkBox.CssClass = "uc-check-box";

                    return checkBox;

                case DataTypeDefinition.DropDown:
                    var dropDown = new DropDownList
                    {
                        ID = productDefinitionField.Name
                    };

                    foreach (DataTypeEnum dataTypeEnum in productDefinitionField.DataType.DataTypeEnums)
                    {
                        // Each enum value serves as both display text and submitted value, and the
                        // submitted value is what GetValueFromControl returns for the list.
                        var listItem = new ListItem(dataTypeEnum.Value, dataTypeEnum.Value);
                        dropDown.Items.Add(listItem);
                    }

                    // The selection is set after the items are added, so the value is matched
                    // against them.
                    dropDown.SelectedValue = value;
                    dropDown.CssClass = "uc-drop-down-list";

                    return dropDown;

                case DataTypeDefinition.Picker:
                    // Picker on the media tree; its text holds the chosen item id, which
                    // GetContentPickerValue parses.
                    var picker = new umbraco.controls.ContentPicker { TreeAlias = "media", AppAlias = "media" };
                    picker.ID = productDefinitionField.Name;

                    picker.Text = value;
                    return picker;

                case DataTypeDefinition.DateTime:
                    var dateTextBox = new TextBox { ID = productDefinitionField.Name, Text = value, CssClass = "propertyText uc-date-picker" };

                    // Registers the jQuery UI script and theme, then a block that targets the
                    // uc-date-picker class, so one registration turns every date box on the page
                    // into a year/month/day picker.
                    RegisterClientIncludeJQueryUserInterface();
                    RegisterStyleSheetJQueryUserInterface();

                    RegisterClientScriptBlock(dataTypeDefinition,
                        @"$(document).ready(
function(){{
$('.uc-date-picker').datepicker({ dateFormat: 'yy/mm/dd' });
}});");
                    return dateTextBox;

                case DataTypeDefinition.Editor:
                    return CreateRichText(productDefinitionField.Name, value);

                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        public Control CreateRichText(string name, string value)
        {
            // A multiline TextBox that the TinyMCE script finds by its uc-rte class and turns into
            // an editor.
            TextBox textBox = new TextBox { TextMode = TextBoxMode.MultiLine, ID = name, Text = value, CssClass = "uc-rte" };
            textBox.Attributes.Add("style", "width:100%;height:300px");

            RegisterClientInclude("tinymce_uc", "/umbraco/zenvalix/scripts/tiny_mce/jquery.tinymce.js");

            // Keyed by the Editor definition, so this block is shared by every editor built on the
            // page and is registered once.
            RegisterClientScriptBlock(DataTypeDefinition.Editor,
@"$(document).ready(
		function() {
			$('.uc-rte').tinymce({
						// Location of TinyMCE script
                        script_url : '/umbraco/zenvalix/scripts/tiny_mce/tiny_mce.js',

                        // General options
                        theme : 'advanced',
                        plugins : 'pagebreak,style,layer,table,save,advhr,advimage,emotions,iespell,inlinepopups,insertdatetime,preview,media,searchreplace,print,contextmenu,paste,directionality,fullscreen,noneditable,visualchars,nonbreaking,xhtmlxtras,template',

                        // Theme options
                        theme_advanced_buttons1 : 'bold,italic,underline,strikethrough,|,sub,sup,|,justifyleft,justifycenter,justifyright,justifyfull,formatselect,fontsizeselect,|,code,',
                        theme_advanced_buttons2 : 'bullist,numlist,|,outdent,indent,blockquote,|,link,unlink,|,hr,|,forecolor,backcolor,|,table,|,visualaid',
                        theme_advanced_buttons3 : '',
                        theme_advanced_buttons4 : '',
                        theme_advanced_toolbar_location : 'top',
                        theme_advanced_toolbar_align : 'left',
                        theme_advanced_statusbar_location : 'none',
                        theme_advanced_resizing : true,
						relative_urls: false
                });
        });");

            return textBox;
        }

        /// <summary>
        /// Chooses by runtime type: a TextBox (text, text area, date or rich text) gives its
        /// string, a CheckBox its bool, a DropDownList its selected value and the picker an int or
        /// null; any other control throws InvalidOperationException.
        /// </summary>
        public object GetValueFromControl(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            object value = null;

            if (control is TextBox)
                value = ((TextBox)control).Text;

            else if (control is CheckBox)
                value = ((CheckBox)control).Checked;

            else if (control is DropDownList)
                value = ((DropDownList)control).SelectedValue;

            else if (control is umbraco.controls.ContentPicker)
                value = GetContentPickerValue((umbraco.controls.ContentPicker)control);

            else throw new InvalidOperationException("Could not parse content for control of type " + control.GetType().FullName);

            return value;
        }


        /// <summary>
        /// Parses the picker text as an id: "1057" gives 1057, while empty or non-numeric text
        /// gives null.
        /// </summary>
        public int? GetContentPickerValue(umbraco.controls.ContentPicker picker)
        {
            int id;
            if (Int32.TryParse(picker.Text, out id))
                return id;

            return null;
        }
    }
}
