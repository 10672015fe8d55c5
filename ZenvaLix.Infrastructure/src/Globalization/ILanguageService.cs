/*
 * Contract for retrieving the full list of available Language values.
 */
using System.Collections.Generic;

namespace ZenvaLix.Infrastructure.Globalization
{
    public interface ILanguageService
    {
        IList<Language> GetAllLanguages();
    }
}
