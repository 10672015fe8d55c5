/*
 * The common shape the shown providers map their query items into; any field a provider does not
 * copy keeps its default.
 */
using System;

namespace ZenvaLix.Catalog.Models
{
  public class DynamicProperty
  {
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public string Value { get; set; }
    public Guid DefinitionFieldGuid { get; set; }
    public bool Required { get; set; }
    public string ValidationExpression { get; set; }
    public Guid DataTypeGuid { get; set; }
    public bool Multilingual { get; set; }
  }
}
