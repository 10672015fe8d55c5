/*
 * Builds the editing control for properties whose data type is defined as media: a tree picker
 * over the media source, named by the property's definition field. The image service and media
 * provider given at construction are passed to every picker it creates.
 */
using System.Web;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Content;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Security;
using System.Web.UI;

namespace ZenvaLix.Presentation.Web.Controls.Factories
{
    public class MediaControlFactory:IControlFactory
    {
        IImageService ImageService { get; set; }
        IMediaProvider MediaProvider { get; set; }
        public MediaControlFactory(IImageService imageService, IMediaProvider mediaProvider)
        {
            ImageService = imageService;
            MediaProvider = mediaProvider;
        }
        public bool Supports( DataType dataType)
        {
            return dataType.Definition == DataTypeDefinition.Media;
        }

        public System.Web.UI.Control GetControl(IProperty property)
        {
            // A null value is passed as an empty string, so ToString is never called on null.
            return new TreePicker(ImageService, property.GetDefinitionField().Name, property.GetValue() != null ? property.GetValue().ToString() : "",ContentPickerSource.Media,MediaProvider);
        }
    }

}
