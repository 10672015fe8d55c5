namespace ZenvaLix.Infrastructure.Licensing
{
	/// <summary>
	/// Authenticate returns only Valid, InvalidKey or AuthenticationsExceeded; Invalid is the
	/// status logged when no key file exists.
	/// </summary>
	internal enum LicenseStatus
	{     
        /// <summary>
        /// License authentication succeeded.
        /// </summary>
        Valid = 0,
        /// <summary>
        /// Product key is invalid.
        /// </summary>
        InvalidKey = 1,
        /// <summary>
        /// License authentication failed, see the event log at the server for details.
        /// </summary>
        Invalid = 2,
        /// <summary>
        /// The product key has already been authenticated the maximum number of authentications allowed.
        /// </summary>
        AuthenticationsExceeded = 3
    }
}
