using System;

namespace DisplayInterfaces
{
    /// <summary>
    /// Marks a class that the plug-in manager creates and offers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DisplayPluginAttribute : Attribute
    {
    }
}
