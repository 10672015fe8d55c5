/*
 * Copies zenvaLix order addresses and customers field by field into the BelvoTra service Customer
 * and Address models, building a new object on each call. The two customer converters fill
 * different fields. The address-based one fills Address through ConvertToServiceAddress but leaves
 * RetailerReference empty. The customer-based one uses the email address as RetailerReference and
 * sets no Address.
 */
using System;
using api.belvotra.com.v1.Models;
using ZenvaLix.EntitiesV2;
using Address = api.belvotra.com.v1.Models.Address;
using Customer = api.belvotra.com.v1.Models.Customer;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
    /// <summary>
    /// Maps zenvaLix addresses and customers onto the BelvoTra service customer and address models.
    /// </summary>
    public class BelvoTraCustomerHelper
    {
        internal static Customer ConvertAddressToServiceCustomer(OrderAddress address)
        {
            // A null address is rejected here, unlike ConvertToServiceAddress, which returns null
            // for it.
            if (address == null)
            {
                throw new ArgumentNullException("address", "No customer was supplied");
            }
            return new Customer
            {
                FirstName = address.FirstName,
                LastName = address.LastName,
                Address = ConvertToServiceAddress(address),
                MobilePhone = address.MobilePhoneNumber,
                HomePhone = address.PhoneNumber,
                Email = address.EmailAddress
            };
        }
        internal static Customer ConvertCustomerToServiceCustomer(ZenvaLix.EntitiesV2.Customer customer)
        {
            if (customer == null)
            {
                throw new ArgumentNullException("customer", "No customer was supplied");
            }
            // The email address is copied into both RetailerReference and Email, so a customer
            // without an email address also has no retailer reference.
            return new Customer
            {
                RetailerReference = customer.EmailAddress,
                FirstName = customer.FirstName,
                LastName = customer.LastName,
                MobilePhone = customer.MobilePhoneNumber,
                HomePhone = customer.PhoneNumber,
                Email = customer.EmailAddress,
            };
        }

        internal static Address ConvertToServiceAddress(OrderAddress address)
        {
            // Null passes through as null, so a caller gets a null Address instead of an
            // exception.
            if (address == null) { return null; }
            return new Address
            {
                CompanyName = address.CompanyName,
                Line1 = address.Line1,
                Line2 = address.Line2,
                City = address.City,
                County = address.State,
                Postcode = address.PostalCode,
                CountryCode = address.Country.TwoLetterISORegionName,
                Phone = address.PhoneNumber
            };
        }
    }
}
