namespace ZenvaLix
{
    public static partial class Constants
    {
        /// <summary>
        /// Fixed ids of the built-in definitions and fields the v2 API describes; clients match on
        /// them, so they must not change.
        /// </summary>
        public static partial class FieldIds
        {
            /// <summary>
            /// The definition a payment method is shown with.
            /// </summary>
            public static class PaymentMethod
            {
                public const string DefinitionGuid = "ACC54876-69C9-43CE-B1D5-017CE0D3F9E3";

                public const string DefinitionName = "PaymentMethodDefinition";
            }
        }
    }
}
