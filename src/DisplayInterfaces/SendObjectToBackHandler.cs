/*
 * Event signature passing the annotation to move to the back.
 */
namespace DisplayInterfaces
{
    public delegate void SendObjectToBackHandler(IAnnotationDrawObject AnnotObject);
}
