using DataVectorInterfaces;

namespace DataVectorBaseItems
{
    /// <summary>
    /// A text annotation that labels a point of the data: a line at XLinePosition, its text placed at
    /// (XTextPosition, YTextPosition) in the units of YAxisType.
    /// </summary>
    public class AnnotationDataText : AnnotationAttributeText
    {
        private bool m_RotateText;

        private bool m_AttachToCurve = true;

        private double m_XLinePosition;

        private double m_XTextPosition;

        private double m_YTextPosition;

        private AxisTypes m_YAxisType = AxisTypes.Unknown;

        public bool RotateText
        {
            get { return m_RotateText; }
            set { m_RotateText = value; }
        }

        public bool AttachToCurve
        {
            get { return m_AttachToCurve; }
            set { m_AttachToCurve = value; }
        }

        public double XLinePosition
        {
            get { return m_XLinePosition; }
            set { m_XLinePosition = value; }
        }

        public double XTextPosition
        {
            get { return m_XTextPosition; }
            set { m_XTextPosition = value; }
        }

        public double YTextPosition
        {
            get { return m_YTextPosition; }
            set { m_YTextPosition = value; }
        }

        public AxisTypes YAxisType
        {
            get { return m_YAxisType; }
            set { m_YAxisType = value; }
        }
    }
}
