namespace ZenvaLix.BelvoTra.Reporting.Constants
{
    /// <summary>
    /// A container class for the keys of all the values that needs to be inserted into the web config
    /// </summary>
    public class WebConfigKeys
    {
        /// <summary>
        /// The web config key for the BelvoTra account url
        /// </summary>
        public const string AccountUrl = "BelvoTra.AccountUrl";
        /// <summary>
        /// The web config key for the value indicating the number of orders to send at a time in batch
        /// </summary>
        public const string NumberOfOrdersToSend = "BelvoTra.BatchSize";
        /// <summary>
        /// The web config key for the account api key
        /// </summary>
        public const string AccountKey = "BelvoTra.ApiKey.Account";
        /// <summary>
        /// The web config key for the retailer api key
        /// </summary>
        public const string RetailerKey = "BelvoTra.ApiKey.Retailer";
    }
}
