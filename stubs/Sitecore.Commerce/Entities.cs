// Stands in for Commerce Connect's entities (Sitecore.Commerce.Entities, .Carts, .Prices): carts with their lines,
// products and parties.
using System.Collections.Generic;

namespace Sitecore.Commerce.Entities
{
    /// <summary>What the commerce system behind Commerce Connect knows the entity by.</summary>
    public class Entity
    {
        public string ExternalId { get; set; }
    }
}

namespace Sitecore.Commerce.Entities.Prices
{
    public class Price
    {
        public decimal Amount { get; set; }

        public string CurrencyCode { get; set; }
    }
}

namespace Sitecore.Commerce.Entities.Carts
{
    public class CartBase : Entity
    {
        public string ShopName { get; set; }

        public string UserId { get; set; }
    }

    public class Cart : CartBase
    {
        public IList<CartLine> Lines { get; set; } = new List<CartLine>();

        public IList<CartParty> Parties { get; set; } = new List<CartParty>();
    }

    public class CartLine : Entity
    {
        public CartProduct Product { get; set; }

        public int Quantity { get; set; }
    }

    public class CartProduct : Entity
    {
        public string ProductId { get; set; }

        public Prices.Price Price { get; set; }
    }

    /// <summary>A buyer of the cart.</summary>
    public class CartParty : Entity
    {
        public string PartyID { get; set; }

        public string Name { get; set; }
    }
}
