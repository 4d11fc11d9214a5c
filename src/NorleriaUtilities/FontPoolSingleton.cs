using System.Collections.Generic;
using System.Drawing;

namespace NorleriaUtilities
{
    /// <summary>
    /// Keeps one Font for each name, style and size, so that the fonts are made once.
    /// </summary>
    public class FontPoolSingleton
    {
        private static readonly FontPoolSingleton m_Instance = new FontPoolSingleton();

        private Dictionary<string, Font> m_Fonts = new Dictionary<string, Font>();

        private FontPoolSingleton()
        {
        }

        public static FontPoolSingleton Instance
        {
            get { return m_Instance; }
        }

        public Font GetFontObject(string Name, FontStyle Style, float Size)
        {
            string Key = Name + "|" + Style + "|" + Size;
            Font PoolFont;
            if (!m_Fonts.TryGetValue(Key, out PoolFont))
            {
                PoolFont = new Font(Name, Size, Style);
                m_Fonts.Add(Key, PoolFont);
            }
            return PoolFont;
        }
    }
}
