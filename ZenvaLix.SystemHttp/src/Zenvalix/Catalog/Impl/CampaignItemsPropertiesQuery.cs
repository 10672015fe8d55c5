namespace ZenvaLix.Catalog.Impl
{
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Default;

    /// <summary>
    /// Reads the user-defined properties of promotions the way the entities properties query reads
    /// those of stores and catalogs: values in the culture (or culture-neutral ones), with the
    /// options a selector value picks and the field's editor.
    /// </summary>
    public class CampaignItemsPropertiesQuery : IQuery<CampaignItemsPropertiesQueryArgs, CampaignItemsPropertiesQueryResult>
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public IRepository<CampaignItemProperty> CampaignItemPropertyRepository { get; set; }

        public CampaignItemsPropertiesQueryResult Execute(CampaignItemsPropertiesQueryArgs args)
        {
            var guids = args.EntityGuids.ToList();
            var source = CampaignItemPropertyRepository.Select(x => !x.DefinitionField.Deleted && guids.Contains(x.CampaignItem.Guid));

            // Without permission for the culture only culture-neutral values are read.
            if (SecurityService.HasLanguagePermission(args.CultureCode))
                source = source.Where(x => x.CultureCode == args.CultureCode || x.CultureCode == null);
            else
                source = source.Where(x => x.CultureCode == null);

            var list = source.OrderBy(x => x.DefinitionField.SortOrder).ThenBy(x => x.DefinitionField.DefinitionFieldId).ToList();

            return new CampaignItemsPropertiesQueryResult
            {
                Items = list.Select(x => new DynamicPropertyBase
                {
                    Guid = x.Guid,
                    Value = x.Value,
                    DefinitionFieldGuid = x.DefinitionField.Guid,
                    EntityGuid = x.CampaignItem.Guid,
                    Name = x.DefinitionField.Name,
                    Selected = x.DefinitionField.DataType.DataTypeEnums.Where(option => (x.Value ?? string.Empty).Split('|').Contains(option.Value)).Select(option => option.Guid).ToList(),
                    Editor = x.DefinitionField.DataType.Properties.Any() ? x.DefinitionField.DataType.Properties.Select(property => property.Value).FirstOrDefault() : x.DefinitionField.DataType.DefinitionName
                }).ToList()
            };
        }
    }
}
