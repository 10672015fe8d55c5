/*
 * Creates non-built-in DataType entities with the caller's type name and an empty definition name
 * and validation expression. Each is linked to the Definition matching a fixed Guid, or to null if
 * none matches.
 */
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2.Factories
{
    using System;
    using System.Linq;

    public class DataTypeFactory
    {
        /// <summary>
        /// Resolved once, when the factory is constructed.
        /// </summary>
        private readonly IRepository<Definition> _definitionRepository = ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<IRepository<Definition>>();

        public DataType NewWithDefaults(string name)
        {
            var datatype = new DataType();

            datatype.TypeName = name;
            datatype.BuiltIn = false;
            datatype.DefinitionName = "";
            datatype.ValidationExpression = "";

            datatype.Definition = _definitionRepository.Select().FirstOrDefault(x => x.Guid == Guid.Parse("28877FD4-A790-47A5-9D85-8A08BB8C46FC"));

            return datatype;
        }
    }
}
