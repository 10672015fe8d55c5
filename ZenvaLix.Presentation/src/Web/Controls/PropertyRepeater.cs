/*
 * Collects controls of a requested type from a repeater's items and returns them as an array in
 * the order the items appear.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls
{
    public class PropertyRepeater
    {
        public T[] ExtractControls<T>(Repeater repeater) where T : Control
        {
            if (repeater == null)
                throw new ArgumentNullException("repeater");

            var controls = new List<T>();

            foreach (Control control in repeater.Controls)
            {
                // Only the direct children of each RepeaterItem are checked, so controls nested
                // deeper inside an item are not found.
                if(control is RepeaterItem)
                    foreach (Control itemControl in control.Controls)
                        if(itemControl is T)
                            controls.Add((T)itemControl);
            }

            return controls.ToArray();
        }
    }
}
