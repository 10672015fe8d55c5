/*
 * Deletes a country node. The id is parsed from Alias once "country_" is removed, and the loaded
 * country goes to the "DeleteCountry" pipeline. Delete returns false if parsing or loading fails.
 */
using System;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    using EntitiesV2;
    using Infrastructure;

    public class CountryTask : Task
    {
        public override bool Delete()
        {
            int id;
            if (TryGetCurrentId(out id))
            {
                Country country = Country.Get(id);
                if (country == null) { return false; }

                ObjectFactory.Instance.Resolve<Pipelines.IPipeline<Country>>("DeleteCountry").Execute(country);
                return true;
            }
            return false;
        }

        bool TryGetCurrentId(out int id)
        {
            return int.TryParse(Alias.Replace("country_", ""), out id);
        }
    }
}
