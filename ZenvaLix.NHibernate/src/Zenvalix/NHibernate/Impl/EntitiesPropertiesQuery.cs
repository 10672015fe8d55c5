/*
 * Loads the dynamic property values of a set of entities for one culture and maps them to
 * DynamicPropertyBase items. Rows are filtered by entity and by live definition field, then
 * narrowed by the security service's language check. They are sorted by field order and loaded
 * into memory before the mapping step.
 */
using NHibernate.Linq;
using System.Linq;
using ZenvaLix;
using ZenvaLix.Api;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
  public class EntitiesPropertiesQuery : NHibernateQueryBase<EntitiesPropertiesQueryArgs, EntitiesPropertiesQueryResult>
  {
    [Mandatory]
    public ISecurityService SecurityService { get; set; }

    public override EntitiesPropertiesQueryResult Execute(EntitiesPropertiesQueryArgs args)
    {
      IQueryable<EntityProperty> source = SessionProvider.GetSession().Query<EntityProperty>().WithOptions(x => x.SetCacheable(true)).Where(x => !x.DefinitionField.Deleted && args.EntityGuids.Contains(x.EntityId));
      // With permission for the culture, its values and the culture-neutral ones (null
      // CultureCode) are kept; otherwise only culture-neutral values are kept.
      if (SecurityService.HasLanguagePermission(args.CultureCode))
        source = source.Where(x => x.CultureCode == args.CultureCode || x.CultureCode == null);
      else
        source = source.Where(x => x.CultureCode == null);
      var list = source.OrderBy(cp => cp.DefinitionField.SortOrder).ThenBy(cp => cp.DefinitionField.DefinitionFieldId).ToList();
      // Selected lists the enum options whose Value appears in the pipe-separated value, so "a|b"
      // matches options "a" and "b". Editor uses the first data type property value when there is
      // one, else the DefinitionName.
      return new EntitiesPropertiesQueryResult()
      {
        Items = list.Select(x => new DynamicPropertyBase()
        {
          Guid = x.Guid,
          Value = x.Value,
          DefinitionFieldGuid = x.DefinitionField.Guid,
          EntityGuid = x.EntityId,
          Name = x.DefinitionField.Name,
          Selected = x.DefinitionField.DataType.DataTypeEnums.Where(option => x.Value.Split(separator: '|').Contains(option.Value)).Select(f => f.Guid).ToList(),
          Editor = x.DefinitionField.DataType.Properties.Any() ? x.DefinitionField.DataType.Properties.Select(property => property.Value).FirstOrDefault() : x.DefinitionField.DataType.DefinitionName
        }).ToList<DynamicPropertyBase>()
      };
    }
  }
}
