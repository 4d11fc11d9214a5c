using DataVectorInterfaces;
using DisplayInterfaces;

namespace DisplayBaseItems
{
    /// <summary>
    /// Disables the editing of the annotations of one type and style class (style -1: any style).
    /// </summary>
    public class AnnotationDisableItem
    {
        private AnnotationHideItem m_Match;

        public AnnotationDisableItem(AnnotationTypes AnnotationType, int StyleClass)
        {
            m_Match = new AnnotationHideItem(AnnotationType, StyleClass);
        }

        public AnnotationTypes AnnotationType
        {
            get { return m_Match.AnnotationType; }
        }

        public int StyleClass
        {
            get { return m_Match.StyleClass; }
        }

        /// <summary>
        /// False when this item disables the annotation.
        /// </summary>
        public bool EditAnnotationItem(IAnnotationDrawObject Annot)
        {
            return m_Match.ShowAnnotationItem(Annot);
        }
    }
}
