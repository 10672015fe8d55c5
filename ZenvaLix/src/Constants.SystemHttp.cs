namespace ZenvaLix
{
    public static partial class Constants
    {
        /// <summary>
        /// The editor names the v2 API (ZenvaLix.SystemHttp) gives its built-in fields; they match
        /// the data type names of the same editors.
        /// </summary>
        public static partial class Editors
        {
            public const string ShortTextEditor = "ShortText";

            public const string LongTextEditor = "LongText";

            public const string RichText = "RichText";

            public const string BooleanEditor = "Boolean";

            public const string NumberEditor = "Number";

            public const string PriceEditor = "Price";

            public const string DateTimeEditor = "DateTime";

            public const string Enum = "Enum";

            public const string EnumMultiSelect = "EnumMultiSelect";

            public const string MediaEditor = "Media";

            public const string PromoCodeEditor = "PromoCode";
        }

        public static partial class FieldIds
        {
            /// <summary>
            /// Built-in promotion fields that the promotion's field description and its values
            /// share.
            /// </summary>
            public static class Promotion
            {
                public const string AnyTargetAdvertises = "4DC92F26-AC1D-4103-9C36-1A42062CFC5D";

                public const string AnyTargetAppliesAwards = "DD852DEF-1580-40A0-AB52-448221F85A10";

                public const string AllowNextCampaignItems = "A8380D99-6B03-4515-8CAE-6F7DF80FD267";

                public const string Priority = "A25A0F2C-B8E8-46FF-A887-BE4C87F72CC4";
            }
        }
    }
}
