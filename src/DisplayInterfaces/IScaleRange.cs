namespace DisplayInterfaces
{
    /// <summary>
    /// The range that an axis may be scaled to.
    /// </summary>
    public interface IScaleRange
    {
        bool UseLowerLimit { get; }
        bool UseUpperLimit { get; }
        double ScaleLowerLimit { get; }
        double ScaleUpperLimit { get; }
        bool ValidateRange(ref double Top, ref double Bottom);
    }
}
