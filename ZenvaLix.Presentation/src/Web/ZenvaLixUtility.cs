using System.Text.RegularExpressions;
using System.Web;

namespace ZenvaLix.Presentation.Web
{
	
	public class ZenvaLixUtility
	{
		
		
		/// <summary>
		/// Path up to and including the last "/zenvaLix/" segment, case-insensitive because ".*" is
		/// greedy; e.g. "/x/zenvaLix/pages/a.aspx" gives "/x/zenvaLix/". No match gives an empty
		/// string.
		/// </summary>
		public static string GetZenvaLixRoot()
		{
			return  Regex.Match(HttpContext.Current.Request.Path, "(.*/zenvaLix/)", RegexOptions.IgnoreCase).Value;
		}
	}
}
