/*
 * Order property operations on a basket, each scoped by basket, store Guid, legacy store id and a
 * nullable lineId. Get takes no culture or price group. Update and Delete select the property by
 * orderPropertyId and take culture as a string. Add identifies the property by key and value and
 * takes a CultureInfo instead.
 */
using System;
using System.Globalization;
using System.Threading;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Application.Services
{
    public interface IOrderPropertyService
    {
        GetOrderPropertiesOutput GetBasketOrderProperties(
            Guid basketId,
            Guid storeId,
            Guid? lineId,
            int legacyStoreId,
            CancellationToken token
        );

        UpdateBasketPropertiesOutput UpdateBasketOrderProperty(
            string culture,
            string newValue,
            Guid basketId,
            Guid storeId,
            Guid? lineId,
            int legacyStoreId,
            Guid orderPropertyId,
            Guid priceGroupId,
            CancellationToken token
        );

        DeleteBasketPropertiesOutput DeleteBasketOrderProperty(
            string culture,
            Guid basketId,
            Guid storeId,
            Guid? lineId,
            int legacyStoreId,
            Guid orderPropertyId,
            Guid priceGroupId,
            CancellationToken token
        );

        /// <summary>
        /// Unlike the update and delete methods, Add receives culture as CultureInfo rather than a
        /// string.
        /// </summary>
        AddBasketOrderPropertyOutput AddBasketOrderProperty(
            CultureInfo culture,
            string key,
            string value,
            Guid basketId,
            Guid storeId,
            Guid? lineId,
            int legacyStoreId,
            Guid priceGroupId,
            CancellationToken token);
    }
}
