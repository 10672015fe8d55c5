/*
 * Gathers what a page needs to know about the current visitor into one object: the current catalog
 * group, the basket, login state, member identity, client IP address and the matching customer
 * record. The site, catalog and member services come in through the constructor and are only read
 * after that. TryGetCustomer finds the customer by member id when someone is logged in, and
 * otherwise from the customer already set on the basket's purchase order.
 */
namespace ZenvaLix.Xslt
{
    using System.Linq;
    using System.Linq.Expressions;
    using System.Web;
    using ZenvaLix.Api;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Runtime;
    using ZenvaLix.Security;

    public class ClientContext : IClientContext
    {
        private ISiteContext SiteContext { get; set; }
        private ICatalogContext CatalogContext { get; set; }
        private IMemberService MemberService { get; set; }

        public ProductCatalogGroup CurrentProductCatalogGroup
        {
            get { return CatalogContext.CurrentCatalogGroup; }
        }

        public ClientContext(ISiteContext siteContext, ICatalogContext catalogContext, IMemberService memberService)
        {
            SiteContext = siteContext;
            CatalogContext = catalogContext;
            MemberService = memberService;
        }

        public Basket GetBasket(bool create)
        {
            return SiteContext.OrderContext.GetBasket(create);
        }

        public bool IsLoggedIn
        {
            get { return MemberService.IsLoggedIn(); }
        }

        public string CurrentMemberId
        {
            get
            {
                // Returns null both for anonymous visitors and when a login is reported but the
                // member service has no current member.
                if (!IsLoggedIn)
                    return null;

                if (MemberService.GetCurrentMember() == null)
                    return null;

                return MemberService.GetCurrentMember().MemberId;
            }
        }
        
        public string CurrentMemberName
        {
            get
            {
                if (!IsLoggedIn)
                    return null;

                if (MemberService.GetCurrentMember() == null)
                    return null;

                return MemberService.GetCurrentMember().LoginName;
            }
        }

        public string IpAddress
        {
            get
            {
                // Reads HttpContext.Current, so this needs an active web request.
                return System.Web.HttpContext.Current.Request.UserHostAddress;
            }
        }

        public Customer TryGetCustomer()
        {
            Customer customer = null;

            if (IsLoggedIn)
            {
                // Returns the first customer whose MemberId matches, or null if none does.
                customer = Customer.FirstOrDefault(x => x.MemberId == CurrentMemberId);
            }
            else
            {
                //check if the user has bastket and order has customer assigned to it.
                
                if (!Library.HasBasket()) return customer;

                if (GetBasket(false).PurchaseOrder.Customer != null)
                {
                    var customerId = GetBasket(false).PurchaseOrder.Customer.CustomerId;
                    // Returns null when no customer matches, and throws if more than one shares
                    // the id.
                    customer = Customer.SingleOrDefault(x => x.CustomerId == customerId);
                }
            }

            return customer;
         }
    }
}
