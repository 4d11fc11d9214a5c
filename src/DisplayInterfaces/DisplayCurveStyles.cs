namespace DisplayInterfaces
{
    /// <summary>
    /// The styles a curve object is made in.
    /// </summary>
    public enum DisplayCurveStyles
    {
        DISPLAY_CURVE_VECTOR,
        XVIEW
    }
}
