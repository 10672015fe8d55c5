using System;
using Sitecore.Commerce.Entities.Carts;
using ZenvaLix.Infrastructure;
using ZenvaLix.Sitecore.CommerceConnect.Models;

namespace ZenvaLix.Sitecore.CommerceConnect.Mapping.GuardExtensions
{
      public static class CartProductGuardExtensions
    {
        /// <summary>
        /// Requires the exact runtime type, so a subclass of ZenvaLixCartProduct is rejected as
        /// well as a plain CartProduct.
        /// </summary>
        public static void NotZenvaLixCartProduct(this Guard guard, CartProduct cartProduct)
        {
            if (cartProduct.GetType() != typeof (ZenvaLixCartProduct))
            {
                throw new InvalidOperationException("CartProduct must be of type 'ZenvaLix.Sitecore.CommerceConnect.Models.ZenvaLixCartProduct, ZenvaLix.Sitecore.CommerceConnect'.");
            }
        }
    }
}
