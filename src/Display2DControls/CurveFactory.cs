using DataVectorInterfaces;
using DisplayInterfaces;

namespace Display2DControls
{
    /// <summary>
    /// Makes the curve objects that draw data vectors; every style is drawn as a line.
    /// </summary>
    public class CurveFactory : ICurveFactory
    {
        public ICurveDisplayInterface GetCurveObject(IDataVector DataVector, DisplayCurveStyles Style)
        {
            if (DataVector == null)
                return null;
            return new VectorCurve(DataVector);
        }
    }
}
