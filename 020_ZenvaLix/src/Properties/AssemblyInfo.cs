using System.Runtime.CompilerServices;

// ZenvaLix.Api (016) reads the internal resource class ZenvaLix.Xslt.Resources.ErrorMessages.
[assembly: InternalsVisibleTo("ZenvaLix.Api")]
