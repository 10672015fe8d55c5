// Stand-in for Infralution.Licensing, the client of an outside licence server. It is not rebuilt:
// no licence is ever found on disk or granted by the "server", so every check the code makes fails
// and the program runs as its Developer Edition.
using System;

namespace Infralution.Licensing
{
    /// <summary>A licence granted by the licence server; this stand-in never creates one.</summary>
    public class AuthenticatedLicense
    {
        protected AuthenticatedLicense()
        {
        }

        public EncryptedLicense EncryptedLicense { get; protected set; }
    }

    /// <summary>The licence data inside a granted licence; never created by this stand-in.</summary>
    public class EncryptedLicense
    {
        protected EncryptedLicense()
        {
        }

        public string ProductInfo { get; protected set; }
    }

    /// <summary>Thrown by the server when a key was authenticated too many times.</summary>
    public class AuthenticationsExceededException : Exception
    {
    }

    /// <summary>Reads, authenticates and installs licences; this stand-in always refuses.</summary>
    public class AuthenticatedLicenseProvider
    {
        public virtual string GetComputerID()
        {
            return Environment.MachineName;
        }

        /// <summary>No installed licence is ever accepted.</summary>
        public virtual AuthenticatedLicense GetLicense(string licenseParameters, string licenseFile, bool validateLicense)
        {
            return null;
        }

        /// <summary>The licence server refuses every key.</summary>
        public virtual AuthenticatedLicense AuthenticateKey(string licenseParameters, string authenticationKey)
        {
            return null;
        }

        public virtual void InstallLicense(string licenseFile, AuthenticatedLicense license)
        {
            throw new InvalidOperationException("No licence can be installed.");
        }
    }
}
