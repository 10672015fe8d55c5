/*
 * Holds fixed aliases for the Umbraco integration: the section and dashboard names, and the three
 * node types the image tree uses to classify media.
 */
namespace ZenvaLix.Umbraco8
{
    public static class Constants
    {
        public static class Sections
        {
            public static readonly string ZenvalixSectionAlias = "Zenvalix";
        }

        public static class Dashboards
        {
            public static readonly string ZenvalixDashboardAlias = "ZenvalixDashboard";
        }

        public static class ImagePicker
        {
            public static readonly string Folder = "Folder";
            public static readonly string Image = "Image";
            /// <summary>
            /// File is the fallback node type for media whose alias is neither Folder nor Image.
            /// </summary>
            public static readonly string File = "File";
        }
    }
}
