/*
 * Input naming a data type, an editor and a current value for an options lookup.
 */
using System;

namespace ZenvaLix.Catalog.Models
{
  public class OptionsAndSelectedValuesQueryArgs
  {
    public Guid DataTypeGuid { get; set; }
    public string Editor { get; set; }
    public string Value { get; set; }
  }
}
