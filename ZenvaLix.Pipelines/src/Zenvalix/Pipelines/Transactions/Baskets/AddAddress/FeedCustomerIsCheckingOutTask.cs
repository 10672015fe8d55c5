/*
 * Pipeline step that posts a customer-is-checking-out feed item to a sales role when a billing
 * address is added with new contact data. Its four services are properties marked Mandatory.
 * Execute first looks up a PurchaseOrderRole that allows the order. It returns early for a
 * non-billing address, unchanged contact data or no matching role. Otherwise it builds a link to
 * the order's edit page and sends the customer's name, phone and email to the feed. Every return
 * is success.
 */
using System;
using System.Linq;
using static ZenvaLix.Constants;
using ZenvaLix.Dashboard;
using ZenvaLix.Dashboard.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Runtime;
using ZenvaLix.Pipelines.AddAddress;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddAddress
{
    public class FeedCustomerIsCheckingOutTask : IPipelineTask<IPipelineArgs<AddAddressRequest, AddAddressResult>>
    {
        [Mandatory]
        public virtual IFeedService FeedService { get; set; }
        
        [Mandatory]
        public virtual IRepository<Role> RoleRepository { get; set; }
        
        [Mandatory]
        public virtual IPathService PathService { get; set; }
    
        [Mandatory]
        public virtual IResourceManager ResourceManager { get; set; }

        public virtual PipelineExecutionResult Execute(IPipelineArgs<AddAddressRequest, AddAddressResult> subject)
        {
            // Loads roles whose RoleType is 30, keeps those that are PurchaseOrderRole, and takes
            // the first whose Allows accepts this order; the result is null when none does.
            var cofSalesDepartmentRole = RoleRepository
                .Select(x => x.RoleType == 30)
                .ToList()
                .OfType<PurchaseOrderRole>() 
                .FirstOrDefault(x => x.Allows(subject.Request.PurchaseOrder)); 

            // we only create a feed item for CoF users if this is a billing address. 
            if (subject.Request.AddressName != "Billing")
            {
                return PipelineExecutionResult.Success;
            }  

            if (!FeedDataChanged(subject))
            {
                return PipelineExecutionResult.Success;
            }

            if (cofSalesDepartmentRole == null)
            {
                return PipelineExecutionResult.Success;
            }
        
            // Substring(1) drops the first character of the path before it is put in front of the
            // order URL; an empty path would make this throw.
            var path = PathService.GetPath().Substring(1);
            var url = string.Format("{0}orders/EditOrder.aspx?id={1}", path, subject.Request.PurchaseOrder.OrderId);
            // Uses the mobile number and falls back to the phone number only when mobile is null,
            // not when it is empty.
            var phoneNumber = subject.Request.MobilePhoneNumber ?? subject.Request.PhoneNumber;

            FeedService.AddFeedItem(new CustomerNearCheckoutFeedItem
            {
                Type = Feed.CustomerIsCheckingOut,
                Url = url,
                RoleId = cofSalesDepartmentRole.RoleId,
                CustomerName = subject.Request.FirstName + " " + subject.Request.LastName,
                CustomerPhone = phoneNumber,
                Email = subject.Request.EmailAddress,
                Priority = false
            });

            return PipelineExecutionResult.Success;
        }

        protected virtual bool FeedDataChanged(IPipelineArgs<AddAddressRequest, AddAddressResult> subject)
        {
            // A missing existing address, or one without a first name, counts as changed data and
            // always leads to a feed item.
            if (subject.Request.ExistingOrderAddress == null || string.IsNullOrEmpty(subject.Request.ExistingOrderAddress.FirstName))
            {
                return true;
            }

            // Otherwise this reports a change only if all four fields are non-null and each
            // differs from the stored value; for example, a new first name with the same last name
            // yields false.
            return subject.Request.FirstName != null && !subject.Request.FirstName.Equals(subject.Request.ExistingOrderAddress.FirstName) &&
                   subject.Request.LastName != null && !subject.Request.LastName.Equals(subject.Request.ExistingOrderAddress.LastName) &&
                   subject.Request.PhoneNumber != null && !subject.Request.PhoneNumber.Equals(subject.Request.ExistingOrderAddress.PhoneNumber)  &&
                   subject.Request.MobilePhoneNumber != null && !subject.Request.MobilePhoneNumber.Equals(subject.Request.ExistingOrderAddress.MobilePhoneNumber);
        }
    }
}
