using DataVectorInterfaces;

namespace DisplayInterfaces
{
    /// <summary>
    /// Makes the curve object that draws a data vector in a style.
    /// </summary>
    public interface ICurveFactory
    {
        ICurveDisplayInterface GetCurveObject(IDataVector DataVector, DisplayCurveStyles Style);
    }
}
