using System.Collections.Generic;

namespace DisplayBaseItems
{
    /// <summary>
    /// What a drag-and-drop carries: the dragged data objects and the object they come from.
    /// Its full name is the drag-and-drop format.
    /// </summary>
    public class DataObjectDelivery
    {
        private List<object> m_DataObjects = new List<object>();

        private object m_SourceObject;

        public List<object> DataObjects
        {
            get { return m_DataObjects; }
        }

        public object SourceObject
        {
            get { return m_SourceObject; }
            set { m_SourceObject = value; }
        }
    }
}
