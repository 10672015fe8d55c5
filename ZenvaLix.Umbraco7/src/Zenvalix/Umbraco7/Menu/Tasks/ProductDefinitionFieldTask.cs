/*
 * Deletes a product definition field from the backend tree: GetFieldId strips a prefix from Alias
 * to get the id, the field is loaded, and the "DeleteProductDefinitionField" pipeline runs on it.
 */
using System;
using umbraco.cms.businesslogic;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;


namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class ProductDefinitionFieldTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {
            var fieldId = GetFieldId();

            // -1 is the parse-failure value from GetFieldId, so nothing is loaded or deleted.
            if (fieldId == -1) return false;

            var productDefinitionField = EntitiesV2.ProductDefinitionField.Get(fieldId);

            if (productDefinitionField == null) return false;

            ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.ProductDefinitionField>>("DeleteProductDefinitionField")
                .Execute(productDefinitionField);

            return true;
        }

        int GetFieldId()
        {
            int id;
            // "settingsDefinitionsProductDefinitionField_21" gives 21.
            return int.TryParse(Alias.Replace("settingsDefinitionsProductDefinitionField_", string.Empty), out id)
                       ? id
                       : -1;
        }
    }
}
