/*
 * Contract for a curve object placed by Location, Width and Height. It holds one data vector and
 * draws it into that rectangle. Limits set what part of the data is shown, and the position
 * lookups work within that view.
 */
using System.Drawing;
using DataVectorInterfaces;

namespace DisplayInterfaces
{
    /// <summary>
    /// A curve: draws one data vector into its own rectangle between its limits (left, right, top, bottom).
    /// </summary>
    public interface ICurveDisplayInterface
    {
        IDataVector DataVector { get; set; }
        IDataHolder DataHolder { get; }
        Point Location { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        Color CurveColor { get; set; }
        bool DrawFaded { get; set; }
        bool Selected { get; set; }
        bool MakeNewImage();
        bool Draw(Graphics dc);
        /// <summary>
        /// These limit getters take ref parameters, so callers must assign all four values before
        /// calling.
        /// </summary>
        bool GetLimits(ref double Left, ref double Right, ref double Top, ref double Bottom);
        bool GetFullLimits(ref double Left, ref double Right, ref double Top, ref double Bottom);
        bool SetLimits(double Left, double Right, double Top, double Bottom);
        bool SetXLimits(double Left, double Right);
        bool GetXValueAtXPos(int XPos, ref double XValue);
        bool GetYPosAtXPos(int XPos, ref int YPos);
        bool GetYValueAtYPos(int YPos, ref double YValue);
    }
}
