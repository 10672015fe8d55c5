using System.Runtime.CompilerServices;

// ZenvaLix.Api reads the internal resource class ZenvaLix.Xslt.Resources.ErrorMessages.
[assembly: InternalsVisibleTo("ZenvaLix.Api")]
