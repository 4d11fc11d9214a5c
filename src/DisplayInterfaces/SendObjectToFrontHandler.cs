/*
 * Event signature passing the annotation to move to the front.
 */
namespace DisplayInterfaces
{
    public delegate void SendObjectToFrontHandler(IAnnotationDrawObject AnnotObject);
}
