/*
 * An exception carrying validation errors, with a list of messages under each key; the dictionary
 * is kept as given.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.SystemHttp.Validators
{
    public class DetailedValidationException : Exception
    {
        public DetailedValidationException(Dictionary<string, List<string>> errors)
        {
            Errors = errors;
        }

        public Dictionary<string, List<string>> Errors { get; private set; }
    }

}
