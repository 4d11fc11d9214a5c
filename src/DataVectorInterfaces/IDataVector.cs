namespace DataVectorInterfaces
{
    /// <summary>
    /// A data vector: y samples over ascending x samples, with its axes.
    /// </summary>
    public interface IDataVector
    {
        double[] XValues { get; }
        double[] YValues { get; }
        bool HasChanged { get; }
        bool GetAxisByType(DimensionTypes Dimension, ref IVectorAxis Axis);
        event EndDataVectorChangeHandler OnEndDataVectorChangeHandler;
    }
}
