/*
 * Renders a tabbed editor for the Umbraco 8 back office. The output is a hidden container with a
 * header, one tab link per section, the child section controls, a footer with Delete and Save
 * buttons, and a hidden input that carries the active tab back on postback. The speak notification
 * bar and the back button are suppressed by empty overrides. InitScript registers jQuery UI code
 * that builds the tabs, keeps the hidden input in step with the chosen tab and then reveals the
 * container. HasSaveButton and HasDeleteButton, set by SectionGroupFactory, decide which footer
 * buttons show.
 */
using System.Linq;
using System.Web.UI;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Umbraco8.Web
{
    public class SectionGroup : ZenvaLix.Presentation.UI.SectionGroup
    {
        public bool HasSaveButton { get; set; }
        public bool HasDeleteButton { get; set; }

        protected override void GetSpeakNotificationBar(HtmlTextWriter writer)
        {

        }

        protected override string GetBackButton()
        {
            return string.Empty;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var cssClass = "";

            // Zero or one section adds the singleTab class. The "hide" class keeps the container
            // invisible until the startup script removes it once the tabs exist.
            if (_sections.Count <= 1)
            {
                cssClass = "singleTab";
            }

            writer.WriteLine(string.Format("<div id=\"sectionGroup\" class=\"{0} hide\">", cssClass));

            writer.WriteLine("<div class='sectionGroupHeader'>");
            writer.WriteLine(this.GetHeader());
            writer.WriteLine(this.GetBackButton());
            writer.WriteLine("</div>");

            GetSpeakNotificationBar(writer);

            writer.WriteLine("<ul id=\"sectionGroupTabs\">");
            foreach (Section section in _sections)
            {                
                // data-tab-index holds the section's position in Sections, which the activate
                // handler copies into the activetab input. The link targets "#section-" followed
                // by the section ID.
                writer.WriteLine("<li data-tab-index={0}><a href=\"#section-{1}\">{2}</a></li>", Sections.IndexOf(section), section.ID, section.Name);
            }
            writer.WriteLine("</ul>");

            this.RenderChildren(writer);

            // The whole footer is hidden only when neither button is wanted. Each button below is
            // shown or hidden on its own flag.
            writer.WriteLine("<div id=\"editor-footer\" class=\"editor-footer\" style=\"{0}\">", GetDisplayStyleForEditorBar());
            // The buttons call hitDeleteButton and hitSaveButton from InitScript, and "return
            // false" keeps the button from submitting the form itself.
            writer.WriteLine("<button class=\"delete-button\" onclick=\"hitDeleteButton(); return false;\" style=\"{0}\">{1}</button>", GetDeleteButtonDisplayStyle(), GetDeleteButtonText());
            writer.WriteLine("<button class=\"save-button\" onclick=\"hitSaveButton(); return false;\" style=\"{0}\">{1}</button>", GetSaveButtonDisplayStyle(), GetSaveButtonText());
            writer.WriteLine("</div>");

            writer.WriteLine("</div>");


            // The hidden activetab field posts the selected tab index back. It is seeded with
            // ActiveTabId so the same tab opens after a postback.
            string scriptString = "<input type=\"hidden\" id=\"activetab\" name=\"activetab\" value=\"" + this.ActiveTabId + "\" />";
            writer.WriteLine(scriptString);
        }

        private string GetDeleteButtonText()
        {
            // ILocalizationContext is resolved from ObjectFactory on each call, and the "Delete"
            // resource text is read for its current culture.
            ILocalizationContext localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();
            return GetLocalizedResourceText("Delete", localizationContext.CurrentCulture);
        }

        private string GetSaveButtonText()
        {
            // Resolved the same way as for Delete, reading the "Save" resource text for the
            // current culture.
            ILocalizationContext localizationContext = ObjectFactory.Instance.Resolve<ILocalizationContext>();
            return GetLocalizedResourceText("Save", localizationContext.CurrentCulture);
        }
          
        private string GetSaveButtonDisplayStyle()
        {
            if (!HasSaveButton)
            {
                return "display: none;";
            }
            return string.Empty;
        }

        private string GetDeleteButtonDisplayStyle()
        {
            if (!HasDeleteButton)
            {
                return "display: none;";
            }
            return string.Empty;
        }

        private string GetDisplayStyleForEditorBar()
        {
            if (!HasSaveButton && !HasDeleteButton)
            {
                return "display: none;";
            }
            return string.Empty;
        }

        protected override void InitScript()
        {
            // Registered once per page under this type and the key "SectionGroupInitialize".
            // ActiveTabId is written into both the selected/select and the active/activate
            // options, so either tabs API opens the start tab and updates activetab. hitSaveButton
            // clicks the first input inside .save-button-wrapper, and hitDeleteButton clicks
            // inputs marked data-command-name="delete".
            this.Page.ClientScript.RegisterClientScriptBlock(
                this.GetType(), 
                "SectionGroupInitialize", 
                @"
				<script type=""text/javascript"">
					$(function() {
						$('#sectionGroup').tabs({
							selected: " + ActiveTabId + @",
							select: function(event, ui) {
								$('#activetab').val(ui.index);
							},
                            //Signatur was change in jquery 2.?.?, which is used in Umbraco
                            active: " + ActiveTabId + @",
							activate: function(event, ui) {
								$('#activetab').val(ui.newTab[0].dataset.tabIndex);
							}
						});
						$('.section').removeClass('ui-corner-bottom');
						
						$('#sectionGroup').removeClass('hide');

						$('#uc-headline').focus(function (event) {
						  $(this).select().one('mouseup', function (e) {
							$(this).unbind('keydown');
							e.preventDefault();
						  }).one('keydown', function () {
							$(this).select().unbind('mouseup');
						  });
						});
					});

                    function hitSaveButton() 
                    {
                        $('.save-button-wrapper input').first().click();
                    }

                    function hitDeleteButton() 
                    {
                        $('input[data-command-name=""delete""]').click()
                    }

                    $(window).load(function()
                    {
                    });				
				</script>");
        }
    }
}
