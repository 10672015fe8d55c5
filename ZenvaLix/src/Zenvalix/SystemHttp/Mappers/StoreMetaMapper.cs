/*
 * Builds the editor field definitions for a store on top of the shared entity fields, and fills
 * several choice fields with options read from repositories and services at mapping time.
 * MapDefinition takes the base dictionary and sets each store field by key, so these entries
 * replace any base entry of the same name, then returns it. The services come from
 * ObjectFactory-backed properties. Domain options come from GetAvailableDomains, which puts a
 * Default entry first. Where the source entities have a Deleted flag, only those with it false are
 * listed.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing.Models;
using ZenvaLix.Security;

namespace ZenvaLix.SystemHttp.Mappers
{
    public class StoreMetaMapper : EntityMetaMapper
    {
        /// <summary>
        /// Each property calls ObjectFactory.Instance.Resolve on every access rather than caching,
        /// so MemberService is resolved once for MemberGroup and again for MemberType.
        /// </summary>
        public IMemberService MemberService => ObjectFactory.Instance.Resolve<IMemberService>();
        public IRepository<EmailProfile> EmailProfileRepository => ObjectFactory.Instance.Resolve<IRepository<EmailProfile>>();
        public IRepository<Currency> CurrencyRepository => ObjectFactory.Instance.Resolve<IRepository<Currency>>();
        public IRepository<OrderNumberSerie> OrderNumberSeriesRepository => ObjectFactory.Instance.Resolve<IRepository<OrderNumberSerie>>();
        public IDomainService DomainService => ObjectFactory.Instance.Resolve<IDomainService>();

        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            // Base mapping comes first so the keyed assignments below override its entries of the
            // same name; the result list is only handed on to the base.
            var inheritedFields = base.MapDefinition(definition, result);

            // Guid is written as System.Guid because this file has no using System; on the left of
            // each initializer, the bare name Guid is the DefinitionField member.
            inheritedFields["Name"] = new DefinitionField
            {
                Editor = "ShortText",
                Label = "Name",
                Multilingual = false,
                Validation = new Validation {Required = true},
                Guid = System.Guid.Parse("DC7C08A0-15F2-41EE-9C17-49E231685098")
            };

            inheritedFields["Description"] = new DefinitionField
            {
                Editor = "LongText",
                Label = "Description",
                Multilingual = false,
                Validation = new Validation(),
                Guid = System.Guid.Parse("8A237772-F384-40F6-B7DF-E63238456390")
            };

            // The audit fields set no Required flag; the By fields use ShortText and the On fields
            // use DateTime.
            inheritedFields["CreatedBy"] = new DefinitionField
            {
                Label = "Created By",
                Placeholder = "Created By",
                Validation = new Validation(),
                Guid = new System.Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D"),
                Editor = "ShortText"
            };

            inheritedFields["ModifiedBy"] = new DefinitionField
            {
                Label = "Modified By",
                Placeholder = "Modified By",
                Validation = new Validation(),
                Guid = new System.Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D"),
                Editor = "ShortText"
            };

            inheritedFields["CreatedOn"] = new DefinitionField
            {
                Label = "Created On",
                Placeholder = "Created On",
                Validation = new Validation(),
                Guid = new System.Guid("F85B428B-6604-47E1-8934-0EFF4C560423"),
                Editor = "DateTime"
            };

            inheritedFields["ModifiedOn"] = new DefinitionField
            {
                Label = "Modified On",
                Placeholder = "Modified On",
                Validation = new Validation(),
                Guid = new System.Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B"),
                Editor = "DateTime"
            };

            // The repository's Select takes a predicate that drops deleted profiles, and the LINQ
            // Select projects each profile into an Option with its Guid and Name. That projection
            // is deferred, so Option objects are created when Options is enumerated.
            inheritedFields["EmailProfile"] = new DefinitionField
            {
                Editor = "Enum",
                Label = "EmailProfile",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = System.Guid.Parse("5962B141-C5F9-49F6-928A-7A509414EB9D"),
                Options = EmailProfileRepository.Select(x=> !x.Deleted).Select(x => new Option { Guid = x.Guid, Label = x.Name})
            };

            // Currencies are offered by ISO code rather than by name, again excluding deleted
            // ones.
            inheritedFields["Currency"] = new DefinitionField
            {
                Editor = "Enum",
                Label = "Currency",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = System.Guid.Parse("D98F25C7-B227-4573-918E-E7FD3B9ED605"),
                Options = CurrencyRepository.Select(x=> !x.Deleted).Select(x => new Option { Guid = x.Guid, Label = x.ISOCode })
            };

            // Domain options are built eagerly by GetAvailableDomains, so this list is already
            // complete when MapDefinition returns.
            inheritedFields["Domain"] = new DefinitionField
            {
                Editor = "Enum",
                Label = "Domain",
                Multilingual = false,
                Guid = System.Guid.Parse("07567A5B-4B93-4CCF-A413-87FD86F17609"),                
                Validation = new Validation { Required = true },
                Options = GetAvailableDomains()
            };

            // OrderNumberSeries is the only Enum field here with Required false; its options are
            // labelled by OrderNumberName.
            inheritedFields["OrderNumberSeries"] = new DefinitionField
            {
                Editor = "Enum",
                Label = "OrderNumberSeries",
                Multilingual = false,
                Validation = new Validation { Required = false },
                Guid = System.Guid.Parse("02488ED4-D8EE-4F68-B48F-28250D60FF90"),
                Options = OrderNumberSeriesRepository.Select(x=> !x.Deleted).Select(x => new Option { Guid = x.Guid, Label = x.OrderNumberName })
            };


            // MemberGroup and MemberType below are marked required whatever this flag holds, since
            // nothing in this method ties them to it.
            inheritedFields["CreateCustomersAsMembers"] = new DefinitionField
            {
                Editor = "Boolean",
                Label = "CreateCustomersAsMembers",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = System.Guid.Parse("36DAEFC1-BC8E-4C6F-B78F-AB84D5CBEEEF")
            };

            // Member groups are not filtered: every group returned by GetMemberGroups becomes an
            // option keyed by MemberGroupId.
            inheritedFields["MemberGroup"] = new DefinitionField
            {
                Editor = "Enum",
                Label = "MemberGroup",
                Multilingual = false,
                Guid = System.Guid.Parse("73023A74-5821-4DF6-858E-BA35853D1C41"),                
                Validation = new Validation { Required = true },
                Options = MemberService.GetMemberGroups().Select(x => new Option { Guid = x.MemberGroupId, Label = x.Name})
            };

            // Member types are listed the same way, keyed by MemberTypeId, with no Deleted filter.
            inheritedFields["MemberType"] = new DefinitionField
            {
                Editor = "Enum",
                Label = "MemberType",
                Multilingual = false,
                Guid = System.Guid.Parse("8AC81E37-13AC-45A0-B09B-B3B944331654"),                
                Validation = new Validation { Required = true },
                Options = MemberService.GetMemberTypes().Select(x => new Option { Guid = x.MemberTypeId, Label = x.Name })
            };

            // Returns the base dictionary with the store fields added or replaced.
            return inheritedFields;
        }


        /// <summary>
        /// Returns the domain choices, with a Default entry ahead of all domains from
        /// DomainService.
        /// </summary>
        private IEnumerable<Option> GetAvailableDomains()
        {
            // The Default entry goes into the list before any domain, so it stays the first option
            // whatever the service returns, including no domains at all.
            var options = new List<Option>
            {
                new Option
                {
                    Guid = string.Empty,
                    Label = "Default"
                }
            };

            // AddRange enumerates GetDomains immediately, unlike the deferred projections in
            // MapDefinition, and keeps the order the service returns.
            options.AddRange(DomainService.GetDomains().Select(x => new Option
            {
                Guid = x.DomainId,
                Label = x.DomainName
            }));

            return options;
        }
    }
}
