/*
 * Contract for a data vector's ordered annotation list: indexed reads, a Start/Next cursor,
 * removal, moving to the front or back, and clearing by type and style class.
 */
namespace DataVectorInterfaces
{
    /// <summary>
    /// The annotations of a data vector, in drawing order (the last is in front).
    /// </summary>
    public interface IAnnotationObjectsHolder
    {
        int AnnotationCount { get; }
        IAnnotationObject AnnotationByIndex(int Index);
        bool StartGetAnnotationObjects();
        IAnnotationObject NextAnnotationObject();
        /// <summary>
        /// AnnotationObjectsHolder removes silently here; the two-argument form raises a change
        /// only when asked.
        /// </summary>
        bool RemoveAnnotation(IAnnotationObject AnnotObject);
        bool RemoveAnnotation(IAnnotationObject AnnotObject, bool RaiseChange);
        bool SendObjectToFront(IAnnotationObject AnnotObject, NorleriaDefines.ChangeEventArgs e);
        bool SendObjectToBack(IAnnotationObject AnnotObject, NorleriaDefines.ChangeEventArgs e);
        void ClearAnnotations();
        void ClearAnnotations(AnnotationTypes AnnotationType);
        void ClearAnnotations(AnnotationTypes AnnotationType, int StyleClass);
    }
}
