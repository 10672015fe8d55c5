/*
 * Contract for converting a language code into another string form.
 */
using System;

namespace ZenvaLix.Infrastructure.Globalization
{
    public interface ILanguageCodeMapper
    {
        string Convert(string languageCode);
    }
}
