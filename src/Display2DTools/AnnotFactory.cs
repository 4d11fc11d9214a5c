using System;
using System.Collections.ObjectModel;

using System.Windows.Forms;

namespace Display2DTools
{
    /// <summary>
    /// The Annotation factory.
    /// </summary>
    public class AnnotFactory
    {
        /// <summary>
        /// Holds all the <c>IMetaDataControl(s)</c> available in this or third party Plug ins.
        /// </summary>
        private DisplayBaseItems.DisplayPluginManager m_DisplayPlugins = new DisplayBaseItems.DisplayPluginManager();

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotFactory"/> class.
        /// </summary>
        public AnnotFactory()
        {
            // Plugins load once per factory, from the application's startup folder.
            m_DisplayPlugins.LoadPlugins(Application.StartupPath);
        }

        /// <summary>
        /// Gets the <c>IMetaDataControl</c> that supports the style that is found in our list of plugins.
        /// </summary>
        /// <param name="Style">The <c>AnnotationTypes</c> to search for.</param>
        /// <returns>The IAnnotObject if found or null if not found.</returns>
        public DisplayInterfaces.IAnnotationDrawObject GetAnnotObject(DataVectorInterfaces.AnnotationTypes Style)
        {
            DisplayInterfaces.IAnnotationDrawObject NewObj = null;
            ReadOnlyCollection<Object> ObjList = m_DisplayPlugins.InterfaceList("IAnnotationDrawObject");
            // The foreach casts each Object to IAnnotationDrawObject, so an entry of another type
            // throws InvalidCastException.
            foreach (DisplayInterfaces.IAnnotationDrawObject DispPlug in ObjList)
            {
                if (DispPlug.IsAnnotationTypeSupported(Style))
                {
                    DispPlug.CloneTo(out NewObj);
                    // The first plugin in list order that supports the style wins, so list order
                    // decides when several plugins support it.
                    break;
                }
            }
            // Stays null when the list is empty or no plugin supports the style.
            return NewObj;
        }
    }
}
