namespace ZenvaLix.Settings.Models
{
    /// <summary>
    /// A page of redirect URLs; TotalCount counts every redirect URL of the store.
    /// </summary>
    public class GetRedirectUrlsResponse
    {
        public RedirectUrlDTO[] RedirectUrls { get; set; }

        public int TotalCount { get; set; }
    }
}
