/*
 * Builds the platform Content model for an Umbraco media item used by the image picker. GetImage
 * parses the id and loads the media through the media service. The URL is read from the
 * umbracoFile property, either as JSON with a src field or as a plain path. An unparseable id or
 * missing media yields a fixed image-not-found entry. Argument and null-reference failures are
 * logged and return whatever fields were filled before the failure.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Logging;
using Umbraco.Core;
using Umbraco.Core.Models;

namespace ZenvaLix.Umbraco7.Content
{
    public class UmbracoImageService : IImageService
    {
        private readonly ILoggingService _loggingService;

        public UmbracoImageService(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public ZenvaLix.Content.Content GetImage(string id)
        {
            int mediaId;

            if (!Int32.TryParse(id, out mediaId))
                return ImageNotFound(id);

            // media id only supports ints,
            var image = new ZenvaLix.Content.Content();
            try
            {
                var media = ApplicationContext.Current.Services.MediaService.GetById(Convert.ToInt32(id));

                if (media == null)
                    return ImageNotFound(id);

                
                // Without an umbracoFile property the URL stays null, while the id, name, icon and
                // node type are still set.
                if(media.Properties.Contains("umbracoFile"))
                {
                    image.Url = GetUrlFromJson(media.Properties["umbracoFile"].Value.ToString());
                    // When the value is not JSON or has no src, the raw property value is used as
                    // the URL.
                    if (string.IsNullOrEmpty(image.Url))
                    {
                        image.Url = media.Properties["umbracoFile"].Value.ToString();
                    }
                }
                
                image.Id = media.Id.ToString();
                image.Name = media.Name;
                image.Icon = media.ContentType.Icon;
                image.NodeType = GetNodeType(media);

                return image;
            }
            catch (ArgumentException ex)
            {
                // The partly filled image is returned rather than the not-found entry, so fields
                // set before the exception are kept.
                _loggingService.Log<UmbracoImageService>(ex);

                return image;
            }
            catch (NullReferenceException nullRefException)
            {
                _loggingService.Error<UmbracoImageService>(nullRefException, "Retrieving image for media id {Id} failed.", id);
                
                return image;
            }
        }

        /// <summary>
        /// Returns an empty string for empty input, for a null deserialization result, or when the
        /// serializer throws ArgumentException. That empty result makes GetImage fall back to the
        /// raw property value.
        /// </summary>
        string GetUrlFromJson(string jsonString)
        {
          if(string.IsNullOrEmpty(jsonString))
          {
            return string.Empty;
          }

            var javaScriptSerializer = new JavaScriptSerializer();
          try
          {
            var result = javaScriptSerializer.Deserialize<DeserializeJsonStringModel>(jsonString);
            if (result == null)
            {
              return string.Empty;
            }
            return result.Src;
          }
          catch (ArgumentException)
          {
            return string.Empty;
          }
        }

        private string GetNodeType(IMedia media)
        {
            var alias = media.ContentType.Alias;

            // Only the folder and image aliases pass through unchanged, and every other media type
            // is reported as a file.
            if (alias == Constants.ImagePicker.Folder || alias == Constants.ImagePicker.Image)
                return alias;

            return Constants.ImagePicker.File;
        }

        /// <summary>
        /// Points at the not-found picture under the application root and marks it as an image
        /// node, keeping the requested id.
        /// </summary>
        ZenvaLix.Content.Content ImageNotFound(string id){
            return new ZenvaLix.Content.Content{
                Id = id,
                Name = "image_not_found.jpg",
                Url = VirtualPathUtility.ToAbsolute("~/umbraco/Zenvalix/images/ui/image-not-found.png"),
                NodeType = Constants.ImagePicker.Image
            };
        }
    }

    /// <summary>
    /// Shape of the JSON stored in umbracoFile, of which only the src value is read.
    /// </summary>
    class DeserializeJsonStringModel
    {
        public string Src { get; set; }
    }
}
