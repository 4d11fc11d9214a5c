using System;
using DataVectorInterfaces;

namespace DataVectorBaseItems
{
    /// <summary>
    /// Holds one item of data (a data vector, an image, or none for a folder) with its file name and tool tip.
    /// </summary>
    public class DataHolder : IDataHolder
    {
        private object m_Data;

        private bool m_FileFolder;

        private string m_ToolTip = "";

        private string m_Filename = "";

        private DateTime m_DateTime = DateTime.Now;

        public DataHolder(object Data, string ToolTip, string Filename)
        {
            m_Data = Data;
            m_ToolTip = ToolTip ?? "";
            m_Filename = Filename ?? "";
        }

        public object Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public bool FileFolder
        {
            get { return m_FileFolder; }
            set { m_FileFolder = value; }
        }

        public string ToolTip
        {
            get { return m_ToolTip; }
        }

        public string Filename
        {
            get { return m_Filename; }
        }

        public DateTime DateTime
        {
            get { return m_DateTime; }
            set { m_DateTime = value; }
        }
    }
}
