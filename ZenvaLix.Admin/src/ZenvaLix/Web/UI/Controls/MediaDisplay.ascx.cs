/*
 * Shows a single image looked up by numeric media id, and hides it when no id is set. Assigning
 * MediaId at once resolves the image service and refreshes the image's URL and size. Height and
 * Width are read only during that assignment, so they must be set before MediaId to have any
 * effect.
 */
namespace ZenvaLix.Web.UI.Controls
{
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Content;

    public class MediaDisplay : UserControl
    {
        private int? _mediaId;
        protected Image image;

        public int? MediaId
        {
            get
            {
                return _mediaId;
            }
            set
            {
                _mediaId = value;
                Update();
            }
        }

        public int? Height { get; set; }
        public int? Width { get; set; }

        private void Update()
        {
            image.Visible = MediaId.HasValue;

            if (MediaId.HasValue)
            {
                var imageService = ObjectFactory.Instance.Resolve<IImageService>();
                // The id is passed to the image service as a string, and the Url of the returned
                // image becomes the image source.
                image.ImageUrl = imageService.GetImage(MediaId.Value.ToString()).Url;

                if (Height.HasValue)
                {
                    image.Height = Height.Value;
                }
                if (Width.HasValue)
                {
                    image.Width = Width.Value;
                }
            }
        }
    }    
}
