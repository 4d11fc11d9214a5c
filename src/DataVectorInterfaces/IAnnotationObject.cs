namespace DataVectorInterfaces
{
    /// <summary>
    /// One annotation of a data vector.
    /// </summary>
    public interface IAnnotationObject
    {
        AnnotationTypes AnnotationType { get; }
        int StyleClass { get; }
    }
}
