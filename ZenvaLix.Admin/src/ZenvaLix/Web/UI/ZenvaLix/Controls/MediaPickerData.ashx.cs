/*
 * HTTP handler that answers with media items as a JSON array. With no id query parameter it
 * returns the root items, for a folder id it returns the folder's children, and for any other id
 * it returns that single item. Each item becomes an object with a title and a type icon under
 * data, its id under attr, and a collapsed state for folders. The JSON is built by writing strings
 * directly to the response.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Text;

    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Infrastructure;
    using global::ZenvaLix.Content;

    public class MediaPickerData : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "application/json; charset=UTF-8";
            var items = LoadMediaItems(context);

            RenderJson(context, items);

        }

        private static void RenderJson(HttpContext context, IList<MediaItem> items)
        {
            context.Response.Write("[");
            for (int i = 0; i < items.Count; i++)
            {
                MediaItem item = items[i];
                context.Response.Write("{" + GetDataElement(item) + "}");
                // A separator goes only between items, so three items give {a}, {b}, {c} and an
                // empty list gives [].
                if (i < items.Count - 1)
                {
                    context.Response.Write(", ");
                }
            }

            context.Response.Write("]");
        }

        private static string GetDataElement(MediaItem item)
        {
            StringBuilder sb = new StringBuilder();
            string type = item is MediaFolder ? "folder" : "media-item";
            // Replace is used instead of string.Format, because the literal JSON braces in the
            // template would break Format. The name is JavaScript-encoded before it is inserted.
            sb.AppendLine(@"    ""data"": { ""title"": ""{0}"", ""icon"": ""{1}""}, ".Replace("{0}", HttpUtility.JavaScriptStringEncode(item.Name)).Replace("{1}", type));
            sb.AppendLine(@"    ""attr"": { ""id"": ""{0}"" },".Replace("{0}", item.Id));
            // Only folders are marked closed, which shows them collapsed.
            if (item is MediaFolder) sb.AppendLine(@"    ""state"": ""closed"", ");
            // The top-level icon is folder for every item, while the per-type value sits inside
            // data.
            sb.AppendLine(@"    ""icon"": ""folder""");
            return sb.ToString();
        }

        private static IList<MediaItem> LoadMediaItems(HttpContext context)
        {
            var mediaProvider = ObjectFactory.Instance.Resolve<IMediaProvider>();
            string id = context.Request.QueryString["id"];
            IList<MediaItem> items;
            if (string.IsNullOrEmpty(id))
            {
                items = mediaProvider.GetRoot();
            }
            else
            {
                var item = mediaProvider.Get(id);
                if (item is MediaFolder)
                {
                    items = ((MediaFolder)item).Children;
                }
                else
                {
                    // A non-folder id yields a list holding just that item.
                    items = new[] { item };
                }
            }
            return items;
        }

        public bool IsReusable
        {
            get
            {
                // Because the handler is not reusable, a new instance serves each request.
                return false;
            }
        }
    }
}
