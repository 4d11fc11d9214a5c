namespace DataVectorInterfaces
{
    /// <summary>
    /// The units of an axis.
    /// </summary>
    public enum AxisTypes
    {
        Unknown,
        Volts,
        MilliVolts,
        MicroVolts
    }
}
