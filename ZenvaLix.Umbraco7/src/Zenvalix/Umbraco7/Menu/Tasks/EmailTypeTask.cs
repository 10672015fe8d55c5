/*
 * Deletes an email type chosen in the backend tree: Delete parses a numeric id out of Alias, loads
 * the entity and hands it to the pipeline named "DeleteEmailType". It returns false when parsing
 * or lookup fails.
 */
using System;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class EmailTypeTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {
            int id;

            if(!TryGetCurrentId(out id)) return false;

            var emailType = EntitiesV2.EmailType.Get(id);

            if (emailType == null) return false;

            ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.EmailType>>("DeleteEmailType").Execute(emailType);
            
            return true;
        }

        bool TryGetCurrentId(out int id)
        {            
            var zenvaLixEmailTypeAliasSuffix = "settingsEmailType_";            
            // TrimStart drops every leading character that appears anywhere in the prefix's
            // character set, so "settingsEmailType_12" gives "12".
            return int.TryParse(Alias.TrimStart(zenvaLixEmailTypeAliasSuffix.ToCharArray()), out id);
        }
    }
}
