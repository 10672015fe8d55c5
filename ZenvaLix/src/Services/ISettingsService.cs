namespace ZenvaLix.Services
{
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Settings.Models;

    /// <summary>
    /// A store's API access settings: its client secret and the redirect URLs allowed for it.
    /// </summary>
    public interface ISettingsService
    {
        GetApiAccessResponse GetApiAccesInformation(GetApiAccessRequest request);

        GetRedirectUrlsResponse GetRedirectUrls(GetRedirectUrlsRequest request);

        DeleteRedirectUrlResponse DeleteRedirectUrl(DeleteRedirectUrlRequest request);

        void CreateRedirectUrl(CreateRedirectUrlRequest request);

        ProductCatalogGroup Update(UpdateApiAccessRequest request);
    }
}
