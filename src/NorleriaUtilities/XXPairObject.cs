namespace NorleriaUtilities
{
    /// <summary>
    /// A pair of X values: one range.
    /// </summary>
    public class XXPairObject
    {
        private double m_XValue1;

        private double m_XValue2;

        public double XValue1
        {
            get { return m_XValue1; }
            set { m_XValue1 = value; }
        }

        public double XValue2
        {
            get { return m_XValue2; }
            set { m_XValue2 = value; }
        }
    }
}
