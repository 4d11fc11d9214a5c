namespace DisplayInterfaces
{
    /// <summary>
    /// Where the mouse is in acting on an annotation.
    /// </summary>
    public enum AnnotationDrawStates
    {
        None,
        MouseDown,
        Moving
    }
}
