/*
 * Looks up a media item by id and returns a Content record with its name, icon and URL. It starts
 * from a placeholder "not found" image and overwrites fields only as the lookup succeeds, so every
 * path returns a record. The URL comes from the umbracoFile property, which is first read as JSON
 * with a Src member and otherwise used as plain text. ArgumentException and NullReferenceException
 * are logged and the image built so far is returned.
 */
using System;
using System.Web.Script.Serialization;
using ZenvaLix.Content;
using ZenvaLix.Infrastructure.Logging;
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
            // This placeholder is what callers get for non-numeric ids, failed lookups and caught
            // exceptions.
            var image = new ZenvaLix.Content.Content
            {
                Id = id,
                Name = "image_not_found.jpg",
                Url = "/umbraco/zenvalix/images/ui/image_not_found.jpg"
            };

            int mediaId;

            // We check if this is an int, just in case someone has used a umbracoFile property that doesn't contain an image id, but e.g. a link to a vimeo video.
            if (!int.TryParse(id, out mediaId))
            {
                return image;
            }

            try
            {
                // A missing media item makes the property access below throw
                // NullReferenceException, which the second catch handles.
                var node = Umbraco.Core.ApplicationContext.Current.Services.MediaService.GetById(Convert.ToInt32(id));


                // Without an umbracoFile property, the placeholder URL stays while the real name
                // and icon are still filled in.
                if (node.Properties.Contains("umbracoFile"))
                {
                    image.Url = GetUrlFromJson(node.Properties["umbracoFile"].Value.ToString());
                    // A plain path is not valid JSON and gives empty text, so the raw property
                    // value becomes the URL.
                    if (string.IsNullOrEmpty(image.Url))
                    {
                        image.Url = node.Properties["umbracoFile"].Value.ToString();
                    }
                }

                // If ContentType is null, the next line throws after Url and Name are already set,
                // so the caught path returns a partly filled record.
                image.Name = node.Name;
                image.Icon = node.ContentType.Icon;

                return image;
            }
            catch (ArgumentException ex) // Just in case the string only contains numbers or is still otherwise not an image id.
            {
                _loggingService.Log<UmbracoImageService>(ex);
                return image;
            }
            catch (NullReferenceException ex)
            {
                _loggingService.Log<UmbracoImageService>(ex, "Retrieving image for media id " + id + " failed.");
                return image;
            }
        }

        private string GetUrlFromJson(string jsonString)
        {
            // Null or empty input never reaches the serializer.
            if(string.IsNullOrEmpty(jsonString)) { return string.Empty; }

            var serialize = new JavaScriptSerializer();

            var deserialized = new DeserializeJsonStringModel();

            try
            {
                 // JavaScriptSerializer throws ArgumentException for text that is not valid JSON,
                 // which turns into empty text here.
                 deserialized = serialize.Deserialize<DeserializeJsonStringModel>(jsonString);    
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
            

            // The JSON literal null deserializes to null.
            if (deserialized == null) return string.Empty;

            // Src is null when the JSON has no such member, and GetImage then falls back to the
            // raw value.
            return deserialized.Src;
        }

    }

    /// <summary>
    /// Only Src is kept when deserializing; other JSON members are not used.
    /// </summary>
    internal class DeserializeJsonStringModel
    {
        public string Src { get; set; }
    }
}
