namespace DataVectorInterfaces
{
    /// <summary>
    /// The kinds of annotation.
    /// </summary>
    public enum AnnotationTypes
    {
        TEXT
    }
}
