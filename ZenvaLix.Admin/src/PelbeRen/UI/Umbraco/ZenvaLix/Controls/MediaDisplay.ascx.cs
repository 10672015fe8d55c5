/*
 * Shows an image from the content service. Setting MediaId hides the image when the id is null.
 * Otherwise it asks the service for the URL and applies any Height and Width already set.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Controls
{
    public class MediaDisplay : UserControl
    {
        private int? _mediaId;

        protected Image image;

        public int? MediaId
        {
            get { return _mediaId; }
            set
            {
                _mediaId = value;
                // Update runs at the moment MediaId is assigned, so Height and Width only take
                // effect if they are set before it. The image control must already exist.
                Update();
            }
        }

        public int? Height { get; set; }
        public int? Width { get; set; }

        private void Update()
        {
            image.Visible = MediaId != null;

            if (MediaId != null)
            {
                IContentService service = ObjectFactory.Instance.Resolve<IContentService>();

                image.ImageUrl = service.GetImageUrl(MediaId.Value.ToString());


                if (Height != null) image.Height = Height.Value;
                if (Width != null) image.Width = Width.Value;

            }
        }
    }
}
