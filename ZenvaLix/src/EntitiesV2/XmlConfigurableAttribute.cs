using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Marks a target whose settings can be configured as xml.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class XmlConfigurableAttribute : Attribute
    {
    }
}
