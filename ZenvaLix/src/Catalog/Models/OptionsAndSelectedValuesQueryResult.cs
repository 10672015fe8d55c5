/*
 * Lists the selectable options, the selected values and a preview media reference; with no
 * constructor, Selected and Options start null.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
  public class OptionsAndSelectedValuesQueryResult
  {
    public string[] Selected { get; set; }
    public List<Option> Options { get; set; }
    public string PreviewMediaUrl { get; set; }
    public string PreviewMediaName { get; set; }

    public class Option
    {
      public string Value { get; set; }
      public string LocalizedValue { get; set; }
      public Guid Guid { get; set; }
    }
  }
}
