/*
 * Declares one member returning the paths of scripts to include.
 */
using System.Collections.Generic;

namespace ZenvaLix.Presentation.Web.Controls{
public interface IRequireScriptInclude {

   IEnumerable<string> GetIncludePaths();
}
}
