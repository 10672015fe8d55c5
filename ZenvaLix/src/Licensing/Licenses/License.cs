/*
 * Abstract license base that turns a subclass's restriction list into admission checks, an overall
 * exceeded flag and a combined message. Each of these calls GetRestricitions again and walks the
 * list in order.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Extensions;
using ZenvaLix.Licensing;
using ZenvaLix.Licensing.Restrictions;

namespace ZenvaLix.Licensing.Licenses
{
    internal abstract class License
    {
        internal abstract IList<LicenseRestriction> GetRestricitions();

        internal virtual bool CanAdd(System.Type type)
		{
			// Only the first restriction that claims the type decides the answer, so later
			// matching ones are never asked; a type no restriction claims is allowed.
			foreach (LicenseRestriction restriction in GetRestricitions()) 
			{
                if (restriction.Restricts(type)) 
				{
					return restriction.CanAdd();					
				}
			}
			
			return true;
		}

        internal virtual bool CanAdd(object obj)
		{
			foreach (LicenseRestriction restriction in GetRestricitions()) 
			{
				if (restriction.Restricts(obj)) 
				{
					return restriction.CanAdd(obj);
				}
			}
            return true;
		}

		internal virtual bool Exceeded() 
		{
			return GetRestricitions().Any(restriction => restriction.Exceeded());
		}

		internal string GetMessage()
		{
			IList<string> messages = new List<string>();
			foreach (LicenseRestriction restriction in GetRestricitions()) 
			{
			    if (restriction.Exceeded())
                {
					messages.Add(restriction.GetMessage());
				}
			}

		    string message = "";
            // Each message gets a trailing space, so exceeded messages "A" and "B" yield "A B ",
            // and with none exceeded the result is an empty string.
            messages.ForEach(x => message += string.Format("{0} ", x));
		    return message;
		}
	}
}
