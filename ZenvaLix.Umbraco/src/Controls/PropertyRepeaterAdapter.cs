/*
 * Collects the controls of type T that sit directly inside each repeater item, in item order;
 * controls nested deeper inside an item's children are not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Umbraco.Controls {
  public class PropertyRepeaterAdapter {
    public T[] ExtractControls<T>(Repeater repeater)where T:Control {
      if(repeater == null)
        throw new ArgumentNullException("repeater");

      List<T> controls = new List<T>();
      foreach(Control control in repeater.Controls){
        if((control as RepeaterItem) != null){
          foreach(Control child in control.Controls){
            if(child is T)
              controls.Add((T)child);
          }
        }
      }
      return controls.ToArray();
    }
  }
}
