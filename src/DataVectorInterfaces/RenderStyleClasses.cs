namespace DataVectorInterfaces
{
    /// <summary>
    /// The style classes of annotations.
    /// </summary>
    public static class RenderStyleClasses
    {
        public const int RSC_Data = 0;
    }
}
