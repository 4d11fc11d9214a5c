namespace Display2DTools.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The typed resources of Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager m_ResourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (m_ResourceManager == null)
                    m_ResourceManager = new ResourceManager("Display2DTools.Properties.Resources", typeof(Resources).Assembly);
                return m_ResourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The overview strip's status while the user drags: "From {0} to {1}".
        /// </summary>
        internal static string IDS_FromTo
        {
            get { return ResourceManager.GetString("IDS_FromTo", Culture); }
        }

        internal static Bitmap Floppy_not_saved_32x32
        {
            get { return (Bitmap)ResourceManager.GetObject("Floppy_not_saved_32x32", Culture); }
        }

        internal static Bitmap filefolder
        {
            get { return (Bitmap)ResourceManager.GetObject("filefolder", Culture); }
        }
    }
}
