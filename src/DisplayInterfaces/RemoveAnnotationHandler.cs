/*
 * Event signature passing the annotation to be removed.
 */
namespace DisplayInterfaces
{
    public delegate void RemoveAnnotationHandler(IAnnotationDrawObject AnnotObject);
}
