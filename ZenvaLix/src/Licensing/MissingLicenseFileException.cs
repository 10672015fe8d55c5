/*
 * Exception with a fixed message that takes no arguments and wraps no inner exception.
 */
using System;

namespace ZenvaLix.Licensing
{
    public class MissingLicenseFileException : Exception
    {
        public MissingLicenseFileException()
            : base("The zenvaLix license file is either empty or missing.")
        {
        }
    }
}
