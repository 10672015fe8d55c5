using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls
{
    public static class ListControlExtensions
    {
        /// <summary>
        /// Selects the items whose values are among the given items' values and clears the others.
        /// </summary>
        public static void SetSelectedValues<T>(this ListControl listControl, IEnumerable<T> items, Func<T, string> valueOf)
        {
            var values = new HashSet<string>(items.Select(valueOf));
            foreach (ListItem item in listControl.Items)
                item.Selected = values.Contains(item.Value);
        }
    }
}
