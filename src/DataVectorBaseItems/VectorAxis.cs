using DataVectorInterfaces;

namespace DataVectorBaseItems
{
    /// <summary>
    /// An axis of a data vector, with its unit.
    /// </summary>
    public class VectorAxis : IVectorAxis
    {
        private AxisTypes m_AxisUnit;

        public VectorAxis(AxisTypes AxisUnit)
        {
            m_AxisUnit = AxisUnit;
        }

        public int AxisUnit
        {
            get { return (int)m_AxisUnit; }
        }
    }
}
