namespace DisplayInterfaces
{
    /// <summary>
    /// A layer whose text annotations can be placed again.
    /// </summary>
    public interface IAnnotationAdjust
    {
    }
}
