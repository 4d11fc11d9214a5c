/*
 * Carries the changed object and optional change information to listeners. AllowChange can be
 * written, so the code raising the event can read it afterwards to see whether any listener
 * refused.
 */
using System;

namespace NorleriaDefines
{
    /// <summary>
    /// Tells a change to its listeners, which may refuse it by setting <c>AllowChange</c> to false.
    /// </summary>
    public class ChangeEventArgs : EventArgs
    {
        private object m_ChangedObject;

        private object m_ChangeInfo;

        /// <summary>
        /// Starts as true, so a change stands unless some listener sets it to false.
        /// </summary>
        private bool m_AllowChange = true;

        /// <summary>
        /// With this constructor ChangeInfo stays null.
        /// </summary>
        public ChangeEventArgs(object ChangedObject)
        {
            m_ChangedObject = ChangedObject;
        }

        public ChangeEventArgs(object ChangedObject, object ChangeInfo)
        {
            m_ChangedObject = ChangedObject;
            m_ChangeInfo = ChangeInfo;
        }

        public object ChangedObject
        {
            get { return m_ChangedObject; }
        }

        public object ChangeInfo
        {
            get { return m_ChangeInfo; }
        }

        public bool AllowChange
        {
            get { return m_AllowChange; }
            set { m_AllowChange = value; }
        }
    }
}
