using System.Collections.Generic;

namespace DisplayInterfaces
{
    /// <summary>
    /// A curve that stacks other curves over its own.
    /// </summary>
    public interface ICurveControlStack
    {
        bool StackCurves { get; }
        List<ICurveDisplayInterface> StackCurveList { get; }
    }
}
