using DataVectorInterfaces;
using DisplayInterfaces;

namespace DisplayBaseItems
{
    /// <summary>
    /// Hides the annotations of one type and style class (style -1: any style).
    /// </summary>
    public class AnnotationHideItem
    {
        private AnnotationTypes m_AnnotationType;

        private int m_StyleClass;

        public AnnotationHideItem(AnnotationTypes AnnotationType, int StyleClass)
        {
            m_AnnotationType = AnnotationType;
            m_StyleClass = StyleClass;
        }

        public AnnotationTypes AnnotationType
        {
            get { return m_AnnotationType; }
        }

        public int StyleClass
        {
            get { return m_StyleClass; }
        }

        /// <summary>
        /// False when this item hides the annotation.
        /// </summary>
        public bool ShowAnnotationItem(IAnnotationDrawObject Annot)
        {
            IAnnotationObject Data = Annot.AnnotationData;
            return Data == null || Data.AnnotationType != m_AnnotationType
                   || (m_StyleClass != -1 && Data.StyleClass != m_StyleClass);
        }
    }
}
