/*
 * Deletes an email profile node by parsing its id from Alias and running the loaded profile
 * through the "DeleteEmailProfile" pipeline.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;

    public class EmailProfileTask : Task
    {
        public override bool Delete()
        {
            int id;
            if (TryGetCurrentId(out id))
            {
                EmailProfile emailProfile = EmailProfile.Get(id);
                if (emailProfile == null) { return false; }

                ObjectFactory.Instance.Resolve<Pipelines.IPipeline<EmailProfile>>("DeleteEmailProfile").Execute(emailProfile);
                return true;
            }
                return false;
        }

        bool TryGetCurrentId(out int id)
        {
            const String prefix = "settingsEmailProfile_";
            // TrimStart removes any leading characters found in the prefix, not the prefix as a
            // unit. Because the prefix has no digits, "settingsEmailProfile_12" still becomes
            // "12".
            return Int32.TryParse(Alias.TrimStart(prefix.ToCharArray()), out id);
        }
    }
}
