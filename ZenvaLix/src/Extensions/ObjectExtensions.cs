/*
 * Tap runs an action on a value and returns that same value for chaining. ToDynamic copies the
 * public properties of the static type T into an ExpandoObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using ZenvaLix.Content;


namespace ZenvaLix.Extensions
{
  public static class ObjectExtensions
  {
    public static T Tap<T>(this T item, Action<T> action)
    {
      action(item);
      return item;
    }
    public static dynamic ToDynamic<T>(this T obj)
    {
      IDictionary<string, object> expando = new ExpandoObject() as IDictionary<string, object>;

      // typeof(T) is used rather than obj.GetType(), so properties found only on a derived runtime
      // type are left out.
      System.Reflection.PropertyInfo[] properties = typeof(T).GetProperties();
      foreach (System.Reflection.PropertyInfo property in properties)
      {
        object value = property.GetValue(obj);
        expando.Add(property.Name, value);
      }

      return (ExpandoObject)expando;
    }
  }
}
