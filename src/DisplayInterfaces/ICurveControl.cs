using System.Collections.Generic;

namespace DisplayInterfaces
{
    /// <summary>
    /// The curve display that hosts the tools: pixel (int, host client coordinates) to data (double) conversions,
    /// the selected curve and its limits.
    /// </summary>
    public interface ICurveControl
    {
        bool GetXValueAtXPos(int XPos, ref double XValue);
        bool GetXPosAtXValue(double XValue, ref int XPos);
        bool GetYPosAtXPos(int XPos, ref int YPos);
        bool GetYValueAtXPos(int XPos, ref double YValue);
        bool GetYValueAtYPos(int YPos, ref double YValue);
        bool GetYPosAtYValue(double YValue, ref int YPos);
        bool GetYValueAtYPosMouseOver(int YPos, ref double YValue);
        bool GetDrawArea(ref int X, ref int Y, ref int Width, ref int Height);
        bool GetLimits(ref double Left, ref double Right, ref double Top, ref double Bottom);
        bool SetLimitsOnSelectedCurve(double Left, double Right, double Top, double Bottom);
        bool IsPointInDrawArea(int X, int Y);
        bool IsPointNearCurve(int X, int Y);
        bool PeaksUp { get; }
        object SelectedCurve { get; }
        List<ICurveDisplayInterface> AllCurves { get; }
        bool MouseChangedSelection { get; }
        bool DrawReversible { set; }
        void DrawSelected();
    }
}
