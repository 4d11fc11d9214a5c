namespace DataVectorInterfaces
{
    /// <summary>
    /// An axis of a data vector; its unit is an <c>AxisTypes</c> value.
    /// </summary>
    public interface IVectorAxis
    {
        int AxisUnit { get; }
    }
}
