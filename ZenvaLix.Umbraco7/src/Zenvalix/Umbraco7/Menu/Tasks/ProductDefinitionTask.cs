/*
 * Deletes a product definition from the backend tree by parsing its id from Alias, loading it and
 * running a delete pipeline on it.
 */
using System;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;


namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class ProductDefinitionTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {
            int id;
            if (TryGetId(Alias, out id))
            {
                var productDefinition = EntitiesV2.ProductDefinition.Get(id);

                if (productDefinition == null) return false;

                // The pipeline is resolved for the definition interface, so the loaded product
                // definition is passed in as an IDefinition under the name "DeleteDefinition".
                ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.Definitions.IDefinition>>("DeleteDefinition").Execute(productDefinition);

                return true;
            }
            return false;
        }

        private bool TryGetId(string alias, out int id)
        {
            return int.TryParse(alias.Replace("settingsDefinitionsProductDefinition_", string.Empty), out id);
        }
    }
}
