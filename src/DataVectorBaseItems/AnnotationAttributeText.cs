/*
 * Holds the display settings of a text annotation: type tag, style class, z-order, text, colour
 * and font parts, all plain get/set fields. The font itself is not stored; AnnotationFont asks the
 * shared font pool for one each time it is read.
 */
using System.Drawing;
using DataVectorInterfaces;
using NorleriaUtilities;

namespace DataVectorBaseItems
{
    /// <summary>
    /// A text annotation: its text, font, colour, style class and z-order.
    /// </summary>
    public class AnnotationAttributeText : IAnnotationObject
    {
        private AnnotationTypes m_AnnotationType = AnnotationTypes.TEXT;

        /// <summary>
        /// Style class 0 by default; ClearAnnotations can remove annotations by this value.
        /// </summary>
        private int m_StyleClass = RenderStyleClasses.RSC_Data;

        private int m_ZOrder;

        private string m_Text = "";

        private Color m_DrawColor = Color.Black;

        /// <summary>
        /// The font fields default to Arial, regular, 8.25 points until changed.
        /// </summary>
        private string m_FontName = "Arial";

        private FontStyle m_FontStyle = FontStyle.Regular;

        private float m_FontSize = 8.25f;

        public AnnotationTypes AnnotationType
        {
            get { return m_AnnotationType; }
            set { m_AnnotationType = value; }
        }

        public int StyleClass
        {
            get { return m_StyleClass; }
            set { m_StyleClass = value; }
        }

        public int ZOrder
        {
            get { return m_ZOrder; }
            set { m_ZOrder = value; }
        }

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Color DrawColor
        {
            get { return m_DrawColor; }
            set { m_DrawColor = value; }
        }

        public string Font_Name
        {
            get { return m_FontName; }
            set { m_FontName = value; }
        }

        public FontStyle Font_Style
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public float Font_Size
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public Font AnnotationFont
        {
            // Built from the three font fields on each read, so a change to any of them shows on
            // the next read.
            get { return FontPoolSingleton.Instance.GetFontObject(m_FontName, m_FontStyle, m_FontSize); }
        }

        /// <summary>
        /// A copy of this annotation, of the same type, that can be changed without changing this one.
        /// </summary>
        public AnnotationAttributeText Clone()
        {
            // A shallow copy; every field here is a value type or an immutable string, so the copy
            // shares no changeable state.
            return (AnnotationAttributeText)MemberwiseClone();
        }
    }
}
