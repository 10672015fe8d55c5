namespace ZenvaLix
{
    public static partial class Constants
    {
        /// <summary>
        /// Editor names a data type can carry (its DefinitionName, or its "Editor" property), and
        /// the groups the v2 API treats alike.
        /// </summary>
        public static partial class Editors
        {
            public const string DefinitionPickerEditor = "DefinitionPicker";

            public const string DefinitionTypePickerEditor = "DefinitionTypePicker";

            /// <summary>
            /// Editors whose value is a pipe-separated list of options of the data type.
            /// </summary>
            public static readonly string[] SelectorEditors = { "Enum", "EnumMultiSelect" };

            /// <summary>
            /// Editors whose value is a list of media ids.
            /// </summary>
            public static readonly string[] MediaEditors = { "Media", "ImagePickerMultiSelect" };

            /// <summary>
            /// Editors whose value is a list of content ids.
            /// </summary>
            public static readonly string[] ContentEditors = { "Content", "EmailContent" };
        }

        /// <summary>
        /// Media node types the image picker tells apart, and the icons shown for nodes that are no
        /// image.
        /// </summary>
        public static class ImagePicker
        {
            public const string Folder = "Folder";

            public const string Image = "Image";

            public const string File = "File";

            public const string FolderIconUrl = "/umbraco/images/umbraco/mediaFolder.gif";

            public const string FileIconUrl = "/umbraco/images/umbraco/mediaFile.gif";
        }
    }
}
