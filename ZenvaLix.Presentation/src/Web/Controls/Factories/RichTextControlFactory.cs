/*
 * Renders rich-text properties as a multi-line RichTextEditor and supplies the script that turns
 * every uc-rte element into a TinyMCE editor. Supports matches the name of
 * RichTextDataTypeDefinition. GetControl sets the value text and the uc-rte class that the script
 * looks for. GetScript builds the TinyMCE settings, with the script path under the ZenvaLix root.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class RichTextControlFactory : IControlFactory, IRequireScriptBlock
    {
        private readonly IDataTypeDefinitionInspector _dataTypeDefinitionInspector;

        [Mandatory]
        public ITextSanitizer TextSanitizer { get; set; }

        public RichTextControlFactory(IDataTypeDefinitionInspector dataTypeDefinitionInspector)
        {
            _dataTypeDefinitionInspector = dataTypeDefinitionInspector;
        }

        public virtual bool Supports(EntitiesV2.DataType dataType)
        {
            return _dataTypeDefinitionInspector.GetDataTypeDefintion(dataType).Equals(new RichTextDataTypeDefinition().Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public virtual Control GetControl(IProperty property)
        {
            var richTextEditor = new RichTextEditor
            {
                TextMode = TextBoxMode.MultiLine,
                ID = TextSanitizer.SanitizeOutput(property.GetDefinitionField().Name),
            };

            // A null value gives an empty editor; otherwise the value's string form is used.
            richTextEditor.Text = property.GetValue() != null ? property.GetValue().ToString() : "";
            // The uc-rte class is what GetScript's selector targets, so removing it leaves a plain
            // textarea.
            richTextEditor.CssClass = "uc-rte long-text";
            // Fixes the editor area at full width and 300 pixels high.
            richTextEditor.Attributes.Add("style", "width:100%;height:300px");

            return richTextEditor;
        }

        public virtual string GetScript()
        {
            // The root is concatenated directly before "scripts/", so GetZenvaLixRoot must end
            // with a slash. With convert_urls and relative_urls off, link URLs are kept as typed.
            return @"$(function() {
                        $('.uc-rte').tinymce({
							// Location of TinyMCE script
							script_url : '" + ZenvaLixUtility.GetZenvaLixRoot() + @"scripts/tiny_mce/tiny_mce.js',

							// General options
							theme : 'advanced',
							//plugins : 'pagebreak,style,layer,table,save,advhr,advimage,emotions,iespell,inlinepopups,insertdatetime,preview,media,searchreplace,print,contextmenu,paste,directionality,fullscreen,noneditable,visualchars,nonbreaking,xhtmlxtras,template',
							plugins : 'pagebreak,style,table,save,advhr,',

							// Theme options
							theme_advanced_buttons1 : 'bold,italic,underline,strikethrough,|,sub,sup,|,justifyleft,justifycenter,justifyright,justifyfull,formatselect,fontsizeselect,|,code,',
							theme_advanced_buttons2 : 'bullist,numlist,|,outdent,indent,blockquote,|,link,unlink,|,hr,|,forecolor,backcolor,|,table,|,visualaid',
							theme_advanced_buttons3 : '',
							theme_advanced_buttons4 : '',
							theme_advanced_toolbar_location : 'top',
							theme_advanced_toolbar_align : 'left',
							theme_advanced_statusbar_location : 'none',
							theme_advanced_resizing : true,
							convert_urls: false,
							relative_urls: false
					});
			});";
        }
    }
}
