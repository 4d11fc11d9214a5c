/*
 * Keeps a data vector's annotations in a list whose order is the drawing order. Each change is
 * reported through the owning DataVector's DataChanged, which sets HasChanged and raises
 * OnEndDataVectorChangeHandler. Reads go by index or through a cursor started by
 * StartGetAnnotationObjects. Moving to the front or back is a removal followed by an append or an
 * insert at 0.
 */
using System.Collections.Generic;
using DataVectorInterfaces;
using NorleriaDefines;

namespace DataVectorBaseItems
{
    /// <summary>
    /// The annotations of a data vector, in drawing order (the last is in front); a change is told through the vector.
    /// </summary>
    public class AnnotationObjectsHolder : IAnnotationObjectsHolder
    {
        private DataVector m_Owner;

        private List<IAnnotationObject> m_Annotations = new List<IAnnotationObject>();

        /// <summary>
        /// Cursor for NextAnnotationObject; reset to 0 by StartGetAnnotationObjects.
        /// </summary>
        private int m_EnumIndex;

        public AnnotationObjectsHolder(DataVector Owner)
        {
            m_Owner = Owner;
        }

        public int AnnotationCount
        {
            get { return m_Annotations.Count; }
        }

        public IAnnotationObject AnnotationByIndex(int Index)
        {
            // An index out of range gives null rather than an exception, which is how
            // NextAnnotationObject signals the end.
            return (Index >= 0 && Index < m_Annotations.Count) ? m_Annotations[Index] : null;
        }

        public void AddAnnotation(IAnnotationObject AnnotObject)
        {
            // Duplicates are not checked, so the same object can be added twice.
            m_Annotations.Add(AnnotObject);
            m_Owner.DataChanged("AddAnnotation");
        }

        public bool StartGetAnnotationObjects()
        {
            m_EnumIndex = 0;
            return m_Annotations.Count > 0;
        }

        public IAnnotationObject NextAnnotationObject()
        {
            return AnnotationByIndex(m_EnumIndex++);
        }

        public bool RemoveAnnotation(IAnnotationObject AnnotObject)
        {
            // This overload removes without raising a change.
            return RemoveAnnotation(AnnotObject, false);
        }

        /// <summary>
        /// Removes the annotation; with RaiseChange the vector tells its listeners.
        /// </summary>
        public bool RemoveAnnotation(IAnnotationObject AnnotObject, bool RaiseChange)
        {
            bool Removed = m_Annotations.Remove(AnnotObject);
            if (Removed && RaiseChange)
                m_Owner.DataChanged("RemoveAnnotation");
            return Removed;
        }

        public bool SendObjectToFront(IAnnotationObject AnnotObject, ChangeEventArgs e)
        {
            // An object not in the list returns false and raises no change; the caller's
            // ChangeEventArgs becomes the change note passed to DataChanged.
            if (!m_Annotations.Remove(AnnotObject))
                return false;
            m_Annotations.Add(AnnotObject);
            m_Owner.DataChanged(e);
            return true;
        }

        public bool SendObjectToBack(IAnnotationObject AnnotObject, ChangeEventArgs e)
        {
            if (!m_Annotations.Remove(AnnotObject))
                return false;
            m_Annotations.Insert(0, AnnotObject);
            m_Owner.DataChanged(e);
            return true;
        }

        public void ClearAnnotations()
        {
            m_Annotations.Clear();
            m_Owner.DataChanged("ClearAnnotations");
        }

        public void ClearAnnotations(AnnotationTypes AnnotationType)
        {
            ClearAnnotations(AnnotationType, -1);
        }

        /// <summary>
        /// Removes the annotations of a type and style class (-1: any style).
        /// </summary>
        public void ClearAnnotations(AnnotationTypes AnnotationType, int StyleClass)
        {
            // StyleClass -1 matches any style, so (TEXT, -1) removes every text annotation; the
            // change is raised even when nothing matched.
            m_Annotations.RemoveAll(Annot => Annot.AnnotationType == AnnotationType
                                             && (StyleClass == -1 || Annot.StyleClass == StyleClass));
            m_Owner.DataChanged("ClearAnnotations");
        }
    }
}
