/*
 * Web control for choosing a media item. It keeps the chosen id in a hidden field and renders a
 * block with the item's name, a Delete link, a Choose link that opens a picker dialog aimed at the
 * block, and a preview image. The name comes from MediaProvider and the image URL from
 * ImageService.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Content;

namespace ZenvaLix.Presentation.Web.Controls
{
	public class TreePicker : WebControl
	{
        /// <summary>
        /// Filled lazily by MediaIdHiddenField and stays null until that property is first read.
        /// </summary>
        private HiddenField _mediaIdHiddenField;
        
        public IImageService ImageService { get; set; }

        public string MediaId
        {
            get { return MediaIdHiddenField.Value; }
            set { MediaIdHiddenField.Value = value; }
        }

        public ContentPickerSource Source { get; set; }

        public IMediaProvider MediaProvider { get; set; }

		public TreePicker(IImageService imageService, string id, string mediaId, ContentPickerSource source, IMediaProvider mediaProvider)          
		{
		    // ID is set before MediaId because setting MediaId creates the hidden field, whose ID
		    // is built from ClientID.
		    ID = id;
		    ImageService = imageService;
		    MediaId = mediaId;
		    Source = source;
		    MediaProvider = mediaProvider;
		}

		protected override void OnLoad(System.EventArgs e)
		{
            // Adds the hidden field to the child controls so it joins the control tree beside this
            // control.
            this.Controls.Add(MediaIdHiddenField);
            base.OnLoad(e);
		}

        private HiddenField MediaIdHiddenField
        {
            get
            {
                if (_mediaIdHiddenField == null)
                {
                    // Reuses a child that already has the expected ID and otherwise creates one;
                    // e.g. ClientID "logo" gives "hdnmedialogo".
                    _mediaIdHiddenField = FindControl("hdnmedia" + this.ClientID) as HiddenField ?? new HiddenField { ID = "hdnmedia" + this.ClientID };
                }

                return _mediaIdHiddenField;
            }
        }

		protected override void Render(HtmlTextWriter writer)
		{

            // With ClientID "logo" this is "medialogo", which the Choose link passes as target.
            var divid = "media" + this.ClientID;

			writer.WriteLine("<div id=\"" + divid + "\">");

            MediaIdHiddenField.RenderControl(writer);

            var mediaUrl = ImageService.GetImage(MediaId).Url;
            var mediaName = GetMediaName(MediaId);
            string visibility;
            // The Delete link is hidden when no name resolves, as with an empty id or one the
            // provider does not find.
            if(!string.IsNullOrEmpty(mediaName))
            {
                visibility = "display: inline-block;";
            }else
            {
                visibility = "display: none;";
            }

            writer.Write("<span class=\"image-title\">{0}</span>".FormatWith(HttpUtility.HtmlEncode(mediaName)));
            writer.Write("<a class=\"media-link clear-media\" style=\"{0}\" onclick=\"ZenvaLixMediaPicker.clearSelection(this);\">Delete</a>".FormatWith(visibility));

            writer.Write("<a class=\"media-link\" onclick=\"ZenvaLixClientMgr.openModal('{0}controls/mediapicker.aspx?target={1}', 'Select Media', 500,320); return false;\">Choose...</a>".FormatWith(ZenvaLixUtility.GetZenvaLixRoot(), divid));
            writer.WriteLine("<br /><br />");

			// The preview is written only when the image service returns a non-empty URL.
			if (!string.IsNullOrEmpty(mediaUrl))
				writer.WriteLine("<img src=\"" + HttpUtility.HtmlAttributeEncode(mediaUrl) + "\" class=\"tree-picker-image\" style=\"max-width:500px\" />");

			writer.WriteLine("</div>");
		}

        private string GetMediaName(string mediaId)
        {
            // An empty or null id skips the provider lookup.
            if (string.IsNullOrEmpty(mediaId))
            {
                return string.Empty;
            }

            MediaItem item = MediaProvider.Get(mediaId);

            return item != null ? item.Name : string.Empty;
        }

	}

	public enum ContentPickerSource
	{
		Content,
		Media
	}
}
