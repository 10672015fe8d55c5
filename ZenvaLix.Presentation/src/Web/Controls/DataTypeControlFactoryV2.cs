/*
 * Builds ASP.NET input controls for catalog properties based on their data type definition, and
 * reads the entered values back from those controls. CreateControl picks a TextBox, CheckBox,
 * DropDownList or media-picker wrapper from the field's DataTypeDefinition. For date and rich-text
 * fields it also registers the client scripts and stylesheets they need on the page passed to the
 * constructor. Registration is de-duplicated by key, so building many fields of one kind emits
 * each include or block once. GetValueFromControl reverses the mapping and returns a string, bool
 * or nullable node id depending on the control type.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using ZenvaLix.Umbraco.Controls;

namespace ZenvaLix.Presentation.Web.Controls
{
    /// <summary>
    /// Use this class to create a dynamic control based on the provided data type.
    /// </summary>
    public class DataTypeControlFactoryV2
    {
        /// <summary>
        /// Page whose ClientScript and Header receive every registration made here, so it must be
        /// the page that will host the created controls.
        /// </summary>
        private readonly Page _page;
        /// <summary>
        /// Type passed with every script registration; together with the key string it decides
        /// whether ASP.NET treats a registration as already done.
        /// </summary>
        private readonly Type _type = typeof(Page);
        /// <summary>
        /// Stylesheet URLs this factory instance has already put into the page header; it only
        /// covers this instance, since ClientScript has no equivalent check for header links.
        /// </summary>
        readonly HashSet<string> _styleSheetAdded = new HashSet<string>();

        public DataTypeControlFactoryV2(Page page)
        {
            _page = page;
        }

        public Control CreateControl(IProperty property)
        {
            if (property == null)
                throw new ArgumentNullException("property");

            // The property's value is passed on as its string form, which then fills Text, is
            // parsed as a bool, or is matched against drop-down values.
            return CreateControl(property.GetDefinitionField(), property.GetValue().ToString());
        }

        private void RegisterClientInclude(string key, string path)
        {
            // Checking first keeps repeated calls for several fields of the same kind to a single
            // script include.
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

        private void RegisterStyleSheet(string styleSheet)
        {
            if (!_styleSheetAdded.Contains(styleSheet)) {
                LiteralControl control = new LiteralControl(string.Format("<link rel=\"stylesheet\" href=\"{0}\" type=\"text/css\" />", styleSheet));
                // Page.Header is only available when the page has a server-side head element, so
                // date fields need such a page.
                _page.Header.Controls.Add(control);
                _styleSheetAdded.Add(styleSheet);
            }
        }

        private void RegisterClientScriptBlock(DataTypeDefinition typeDefinition, string script)
        {
            // The enum's name forms the key, for example "definition-DateTime", so one block is
            // kept per definition, not per field.
            string key = "definition-" + typeDefinition;
            RegisterClientScriptBlock(key, script);
        }

        private void RegisterClientScriptBlock(string key, string script)
        {
            if (!_page.ClientScript.IsClientScriptBlockRegistered(_type, key))
            {
                // The final true makes ASP.NET wrap the script in script tags, so callers pass
                // bare JavaScript.
                _page.ClientScript.RegisterClientScriptBlock(_type, key, script, true);
            }
        }

        public Control CreateControl(IDefinitionField definitionField, string value)
        {
            // The definition alone chooses the control kind; the field's Name becomes the control
            // ID in every case.
            DataTypeDefinition dataTypeDefinition = definitionField.DataType.Definition;

            switch (dataTypeDefinition)
            {
                case DataTypeDefinition.SingleLineText:
                    var textBox = new TextBox
                    {
                        ID = definitionField.Name,
                        Text = value,
                        CssClass = "propertyText uc-text"
                    };

                    // A Number type is still a plain TextBox with the same text; only the CSS
                    // class changes, and nothing here checks that the text is numeric.
                    if (definitionField.DataType.TypeName == "Number")
                        textBox.CssClass = "propertyText uc-number";

                    return textBox;
                case DataTypeDefinition.MultipleLineText:
                    var multipleLineText = new TextBox
                    {
                        ID = definitionField.Name,
                        Text = value,
                        TextMode = TextBoxMode.MultiLine,
                        CssClass = "uc-long-text"
                    };
                    return multipleLineText;

                case DataTypeDefinition.Boolean:
                    var checkBox = new CheckBox
                    {
                        ID = definitionField.Name
                    };
                    bool ischecked;
                    // A value that does not parse leaves ischecked false, so "True" or "true"
                    // checks the box while "yes", "1" or empty leave it unchecked.
                    bool.TryParse(value, out ischecked);
                    checkBox.Checked = ischecked;
                    checkBox.CssClass = "uc-check-box";
                    return checkBox;

                case DataTypeDefinition.DropDown:

                    var dropDownList = new DropDownList
                    {
                        ID = definitionField.Name
                    };

                    foreach (DataTypeEnum dataTypeEnum in definitionField.DataType.DataTypeEnums)
                    {
                        // Each entry's Value is used as both shown text and submitted value, so
                        // the selected value read back is the same text.
                        var dropDownEnum = new ListItem(dataTypeEnum.Value, dataTypeEnum.Value);
                        dropDownList.Items.Add(dropDownEnum);
                    }

                    // Only a value that is among the items is selected; otherwise the first item
                    // stays selected, since setting SelectedValue to a missing value would throw.
                    if (dropDownList.Items.FindByValue(value) != null)
                        dropDownList.SelectedValue = value;

                    dropDownList.CssClass = "uc-drop-down-list";
                    return dropDownList;

                case DataTypeDefinition.Mediapicker:
                    var mediaPicker = new umbraco.controls.ContentPicker { TreeAlias = "media", AppAlias = "media", ID = definitionField.Name, Text = value };
                    // The picker is returned inside ContentPickerZenvaLix, which is the type
                    // GetValueFromControl recognises for media values.
                    return new ContentPickerZenvaLix(mediaPicker);

                case DataTypeDefinition.DateTime:
                    var dateTimeTextBox = new TextBox
                    {
                        ID = definitionField.Name,
                        Text = value,
                        CssClass = "propertyText uc-date-picker"
                    };

                    //Content of this script - referenced from http://jqueryui.com/demos/datepicker/#animation
                    RegisterClientIncludeJQueryUserInterface();
                    RegisterStyleSheetJQueryUserInterface();
                    // The script selects every element with class uc-date-picker, so one block
                    // registered under the DateTime key turns all date fields on the page into
                    // pickers with the yy/mm/dd format.
                    RegisterClientScriptBlock(dataTypeDefinition, "$(document).ready(\r\n" +
                                                                  "function(){{\r\n" +
                                                                  "$('.uc-date-picker').datepicker({ dateFormat: 'yy/mm/dd' });\r\n" +
                                                                  "}});");

                    return dateTimeTextBox;
                case DataTypeDefinition.Richtext:
                    return CreateRichText(definitionField.Name, value);
                default:
                    // Any other definition has no control mapping here and fails instead of
                    // returning null.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public Control CreateRichText(string name, string value)
        {
            var richTextBox = new TextBox
            {
                TextMode = TextBoxMode.MultiLine,
                ID = name,
                Text = value,
                CssClass = "uc-rte"
            };

            richTextBox.Attributes.Add("style", "width:100%;height:300px");

            RegisterClientInclude("tinymce_uc", "/umbraco/zenvalix/scripts/tiny_mce/jquery.tinymce.js");
            // Uses the same key as the DateTime case would build for Richtext, so the TinyMCE
            // set-up runs once and applies to every uc-rte text box.
            RegisterClientScriptBlock(DataTypeDefinition.Richtext,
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
            return richTextBox;

        }

        /// <summary>
        /// Returns a string for any TextBox (single-line, number, multi-line, date or rich text), a
        /// bool for CheckBox, the selected string for DropDownList and a nullable int for the media
        /// picker.
        /// </summary>
        public object GetValueFromControl(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            if (control is TextBox)
                return ((TextBox)control).Text;

            if (control is CheckBox)
            {
                var checkbox = (CheckBox)control;
                return checkbox.Checked;
            }

            if (control is DropDownList)
                return ((DropDownList)control).SelectedValue;

            if (control is ContentPickerZenvaLix)
                return GetContentPickerValue((ContentPickerZenvaLix)control);

            // Controls built by some other means cannot be read and raise this error.
            throw new InvalidOperationException("Could not parse content for control of type " + control.GetType().FullName);
        }

        public int? GetContentPickerValue(ContentPickerZenvaLix picker)
        {
            int nodeId;

            // A numeric MediaId such as "1234" gives 1234; an empty or non-numeric id gives null
            // instead of an error.
            if (int.TryParse(picker.MediaId, out nodeId))
                return nodeId;

            return null;
        }

    }
}
