/*
 * An exception that carries validation errors as a dictionary mapping each key to its list of
 * messages; the base exception message is left at its default.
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
