using DataVectorInterfaces;

namespace DataVectorBaseItems
{
    /// <summary>
    /// A data vector: y samples over ascending x samples, an axis for each dimension, and its annotations,
    /// found as the parameter object "DataVectorBaseItems.AnnotationObjectsHolder".
    /// </summary>
    public class DataVector : IDataVector, IParamObjectList
    {
        private double[] m_XValues;

        private double[] m_YValues;

        private bool m_HasChanged;

        private VectorAxis m_XAxis = new VectorAxis(AxisTypes.Unknown);

        private VectorAxis m_YAxis;

        private AnnotationObjectsHolder m_Annotations;

        public event EndDataVectorChangeHandler OnEndDataVectorChangeHandler;

        public DataVector(double[] XValues, double[] YValues, AxisTypes YUnit)
        {
            m_XValues = XValues;
            m_YValues = YValues;
            m_YAxis = new VectorAxis(YUnit);
            m_Annotations = new AnnotationObjectsHolder(this);
        }

        public double[] XValues
        {
            get { return m_XValues; }
        }

        public double[] YValues
        {
            get { return m_YValues; }
        }

        /// <summary>
        /// Whether the data changed since it was last saved.
        /// </summary>
        public bool HasChanged
        {
            get { return m_HasChanged; }
            set { m_HasChanged = value; }
        }

        public AnnotationObjectsHolder Annotations
        {
            get { return m_Annotations; }
        }

        public bool GetAxisByType(DimensionTypes Dimension, ref IVectorAxis Axis)
        {
            Axis = (Dimension == DimensionTypes.X) ? m_XAxis : m_YAxis;
            return true;
        }

        public object GetParamObjectByName(string Name)
        {
            return (Name == typeof(AnnotationObjectsHolder).FullName) ? m_Annotations : null;
        }

        /// <summary>
        /// Replaces the samples and tells the listeners.
        /// </summary>
        public void SetData(double[] XValues, double[] YValues)
        {
            m_XValues = XValues;
            m_YValues = YValues;
            DataChanged(null);
        }

        /// <summary>
        /// Marks the vector changed and raises OnEndDataVectorChangeHandler.
        /// </summary>
        public void DataChanged(object ChangeInfo)
        {
            m_HasChanged = true;
            if (OnEndDataVectorChangeHandler != null)
                OnEndDataVectorChangeHandler(this, ChangeInfo);
        }
    }
}
