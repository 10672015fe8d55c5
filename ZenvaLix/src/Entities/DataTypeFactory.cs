/*
 * Returns a data type for a name: it revives a soft-deleted type whose name matches
 * case-insensitively, along with its enum values, or otherwise builds a new one with default
 * settings.
 */
namespace ZenvaLix.Entities
{
    using System;
    using System.Linq;

    public class DataTypeFactory
    {
        public DataType NewWithDefaults(string name)
        {
            IQueryable<DataType> linq = from x in DataType.All()
                where ((x.TypeName.ToLower() == name.ToLower()) && x.Deleted)
                select x;
            DataType existing = linq.FirstOrDefault<DataType>();
            if (existing != null)
            {
                // Each of the revived type's enum values is undeleted and saved separately.
                foreach (DataTypeEnum e in existing.DataTypeEnums)
                {
                    e.Deleted = false;
                    e.Save();
                }
                existing.Deleted = false;
                existing.Save();
                return existing;
            }
            // The new type is returned without being saved.
            return new DataType { TypeName = name, BuiltIn = false, DefinitionName = "Text", ValidationExpression = "" };
        }
    }
}
