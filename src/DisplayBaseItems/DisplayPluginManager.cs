using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DisplayInterfaces;

namespace DisplayBaseItems
{
    /// <summary>
    /// Loads the assemblies of a folder and keeps one instance of each public class marked [DisplayPlugin].
    /// </summary>
    public class DisplayPluginManager
    {
        private List<object> m_Plugins = new List<object>();

        /// <summary>
        /// Loads the plug-ins of every .dll in the folder; a file that will not load, or whose types cannot be read, is skipped.
        /// </summary>
        public bool LoadPlugins(string Path)
        {
            if (!Directory.Exists(Path))
                return false;
            foreach (string FileName in Directory.GetFiles(Path, "*.dll"))
            {
                Type[] Types;
                try
                {
                    Types = Assembly.LoadFrom(FileName).GetExportedTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type PluginType in Types)
                {
                    if (PluginType.IsClass && !PluginType.IsAbstract
                        && PluginType.IsDefined(typeof(DisplayPluginAttribute), false)
                        && !m_Plugins.Exists(Plugin => Plugin.GetType() == PluginType))
                    {
                        m_Plugins.Add(Activator.CreateInstance(PluginType));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The plug-ins that implement the interface of that name.
        /// </summary>
        public ReadOnlyPluginsDisp InterfaceList(string InterfaceName)
        {
            return new ReadOnlyPluginsDisp(m_Plugins.FindAll(Plugin => Plugin.GetType().GetInterface(InterfaceName) != null));
        }
    }
}
