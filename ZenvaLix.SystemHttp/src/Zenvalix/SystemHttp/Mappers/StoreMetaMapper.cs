/*
 * Builds the field definitions for a store entity on top of the base entity mapping. It adds fixed
 * fields for name, description, audit data and store settings. MapDefinition first takes the base
 * mapper's field dictionary, then sets each store field by key, so these entries replace any base
 * entries with the same key. Choice fields get their options from repositories and services
 * resolved through ObjectFactory, and the domain choices come from GetAvailableDomains with a
 * Default entry placed first.
 */
using System;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Security;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.SystemHttp.Models;
using DefinitionField = ZenvaLix.SystemHttp.Models.DefinitionField;

namespace ZenvaLix.SystemHttp.Mappers
{
    /// <summary>
    /// Overrides only MapDefinition; the properties below are ObjectFactory lookups used while
    /// building the options of choice fields.
    /// </summary>
    public class StoreMetaMapper : EntityMetaMapper
    {
        /// <summary>
        /// Each read calls ObjectFactory.Instance.Resolve again, and nothing is cached in this
        /// class; the same holds for every service and repository property below.
        /// </summary>
        public IMemberService MemberService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IMemberService>();
            }
        }

        public IRepository<EmailProfile> EmailProfileRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<EmailProfile>>();
            }
        }

        public IRepository<Currency> CurrencyRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<Currency>>();
            }
        }

        public IRepository<OrderNumberSerie> OrderNumberSeriesRepository
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IRepository<OrderNumberSerie>>();
            }
        }

        public IDomainService DomainService
        {
            get
            {
                return ObjectFactory.Instance.Resolve<IDomainService>();
            }
        }

        /// <summary>
        /// The result list is only passed on to the base mapping. This override works on the
        /// dictionary the base returns and hands that same instance back after setting the store
        /// fields.
        /// </summary>
        protected override Dictionary<string, DefinitionField> MapDefinition(EntityDefinitionsAndDefinitionFieldsQueryResult.Item definition, List<Dictionary<string, DefinitionField>> result)
        {
            var fields = base.MapDefinition(definition, result);

            // Indexer assignment is used instead of Add, so a Name key already set by the base
            // mapping is overwritten rather than throwing on the duplicate. Each field's Guid is a
            // fixed literal, so it is the same on every call.
            fields["Name"] = new DefinitionField()
            {
                Editor = Constants.Editors.ShortTextEditor,
                Label = "Name",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse("DC7C08A0-15F2-41EE-9C17-49E231685098")
            };

            fields["Description"] = new DefinitionField()
            {
                Editor = Constants.Editors.LongTextEditor,
                Label = "Description",
                Multilingual = false,
                Validation = new Validation { },
                Guid = Guid.Parse("8A237772-F384-40F6-B7DF-E63238456390")
            };

            // The four audit fields all get an empty Validation and differ only in editor:
            // ShortTextEditor for the two user fields and DateTimeEditor for the two timestamps.
            fields["CreatedBy"] = new DefinitionField()
            {
                Label = "Created By",
                Placeholder = "Created By",
                Validation = new Validation(),
                Guid = new Guid("4CDE8650-2221-43A9-8EA2-6545A802DA8D"),
                Editor = Constants.Editors.ShortTextEditor
            };
            fields["ModifiedBy"] = new DefinitionField()
            {
                Label = "Modified By",
                Placeholder = "Modified By",
                Validation = new Validation(),
                Guid = new Guid("28E6357A-30AC-42F4-9D8C-696F8615F19D"),
                Editor = Constants.Editors.ShortTextEditor
            };
            fields["CreatedOn"] = new DefinitionField()
            {
                Label = "Created On",
                Placeholder = "Created On",
                Validation = new Validation(),
                Guid = new Guid("F85B428B-6604-47E1-8934-0EFF4C560423"),
                Editor = Constants.Editors.DateTimeEditor
            };
            fields["ModifiedOn"] = new DefinitionField()
            {
                Label = "Modified On",
                Placeholder = "Modified On",
                Validation = new Validation(),
                Guid = new Guid("A0D1733C-E472-4A6A-B905-BBECF2EA767B"),
                Editor = Constants.Editors.DateTimeEditor
            };

            // The repository's Select is given the predicate !Deleted, and each entry it yields
            // becomes an option keyed by its Guid and labelled by its Name. Currency and
            // OrderNumberSeries follow the same pattern, with ISOCode and OrderNumberName as
            // labels.
            fields["EmailProfile"] = new DefinitionField()
            {
                Editor = Constants.Editors.Enum,
                Label = "EmailProfile",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse("5962B141-C5F9-49F6-928A-7A509414EB9D"),
                Options = EmailProfileRepository.Select(x => !x.Deleted).Select(x => new Option { Guid = x.Guid, Label = x.Name })
            };

            fields["Currency"] = new DefinitionField()
            {
                Editor = Constants.Editors.Enum,
                Label = "Currency",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse("D98F25C7-B227-4573-918E-E7FD3B9ED605"),
                Options = CurrencyRepository.Select(x => !x.Deleted).Select(x => new Option { Guid = x.Guid, Label = x.ISOCode })
            };

            fields["Domain"] = new DefinitionField()
            {
                Editor = Constants.Editors.Enum,
                Label = "Domain",
                Multilingual = false,
                Guid = Guid.Parse("07567A5B-4B93-4CCF-A413-87FD86F17609"),
                Validation = new Validation { Required = true  },
                Options = GetAvailableDomains()
            };

            // Unlike the other Enum fields in this method, this one sets Required to false.
            fields["OrderNumberSeries"] = new DefinitionField()
            {
                Editor = Constants.Editors.Enum,
                Label = "OrderNumberSeries",
                Multilingual = false,
                Validation = new Validation { Required = false},
                Guid = Guid.Parse("02488ED4-D8EE-4F68-B48F-28250D60FF90"),
                Options = OrderNumberSeriesRepository.Select(x => !x.Deleted).Select(x => new Option { Guid = x.Guid, Label = x.OrderNumberName })
            };

            fields["CreateCustomersAsMembers"] = new DefinitionField()
            {
                Editor = Constants.Editors.BooleanEditor,
                Label = "CreateCustomersAsMembers",
                Multilingual = false,
                Validation = new Validation { Required = true },
                Guid = Guid.Parse("36DAEFC1-BC8E-4C6F-B78F-AB84D5CBEEEF")
            };

            // GetMemberGroups is called while the field is built, but the Select projection is
            // deferred LINQ. It runs only when Options is enumerated, mapping MemberGroupId and
            // Name into each option.
            fields["MemberGroup"] = new DefinitionField()
            {
                Editor = Constants.Editors.Enum,
                Label = "MemberGroup",
                Multilingual = false,
                Guid = Guid.Parse("73023A74-5821-4DF6-858E-BA35853D1C41"),
                Validation = new Validation { Required = true },
                Options = MemberService.GetMemberGroups().Select(x =>
                {
                    return new Option
                    {
                        Guid = x.MemberGroupId,
                        Label = x.Name
                    };
                })
            };

            // Same shape as MemberGroup, taking MemberTypeId and Name from each member type.
            fields["MemberType"] = new DefinitionField()
            {
                Editor = Constants.Editors.Enum,
                Label = "MemberType",
                Multilingual = false,
                Guid =  Guid.Parse("8AC81E37-13AC-45A0-B09B-B3B944331654"),
                Validation = new Validation { Required = true },
                Options = MemberService.GetMemberTypes().Select(x =>
                {
                    return new Option
                    {
                        Guid = x.MemberTypeId,
                        Label = x.Name
                    };
                })
            };

            return fields;
        }

        /// <summary>
        /// Returns a materialised list with the Default option at index 0, followed by one option
        /// per domain in the order GetDomains returns them. With no domains, the list holds only
        /// Default.
        /// </summary>
        private IEnumerable<Option> GetAvailableDomains()
        {
            var domainOptions = new List<Option>
            {
                new Option
                {
                    Guid = "",
                    Label = "Default"
                }
            };

            // AddRange enumerates the projection at once, so the domain options are fixed in the
            // list when this method returns, unlike the lazy options of the member fields.
            domainOptions.AddRange(DomainService.GetDomains().Select(domain => new Option
            {
                Guid = domain.DomainId,
                Label = domain.DomainName
            }));

            return domainOptions;
        }
    }
}
