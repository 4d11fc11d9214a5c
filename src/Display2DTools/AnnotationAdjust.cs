using System.Collections.Generic;

namespace Display2DTools
{
    /// <summary>
    /// Class to hold all the data needed to move items after the graph is scaled. 
    /// </summary>
    public class AnnotationAdjustInfo
    {
        /// <summary>
        /// Dictionary that maps the <c>AxisTypes</c> from a <c>DataVector</c> into a <c>IScaleRange</c> object.
        /// </summary>
        public Dictionary<DataVectorInterfaces.AxisTypes, DisplayInterfaces.IScaleRange> ScaleRanges = new Dictionary<DataVectorInterfaces.AxisTypes, DisplayInterfaces.IScaleRange>();
        /// <summary>
        /// The width of the graph in pixels.
        /// </summary>
        public int Width;
        /// <summary>
        /// The height of the control in pixels.
        /// </summary>
        public int Height;
        /// <summary>
        /// The location of control in the inter client window.
        /// </summary>
        public System.Drawing.Point Location;
        /// <summary>
        /// The left value of the graph we are working with.
        /// </summary>
        public double LeftValue;
        /// <summary>
        /// The right value of the graph we are working with.
        /// </summary>
        public double RightValue;
        /// <summary>
        /// The top value of the graph we are working with.
        /// </summary>
        public double TopValue;
        /// <summary>
        /// The bottom value of the graph we are working with.
        /// </summary>
        public double BottomValue;
    }

    /// <summary>
    /// Places the text annotations of a curve's vector again for the curve's current size and limits.
    /// </summary>
    public class AnnotationAdjust
    {
        /// <summary>
        /// Fills an <c>AnnotationAdjustInfo</c> from the curve and lays its vector's text annotations out with it.
        /// </summary>
        public void DoAllSteps(System.Drawing.Graphics Grafx, DisplayInterfaces.ICurveDisplayInterface Curve)
        {
            AnnotationAdjustInfo Info = new AnnotationAdjustInfo();
            Info.Width = Curve.Width;
            Info.Height = Curve.Height;
            Info.Location = Curve.Location;
            Curve.GetLimits(ref Info.LeftValue, ref Info.RightValue, ref Info.TopValue, ref Info.BottomValue);
            new AnnotationAdjustNoDisplay().AdjustAnnotationToFitDisplay(Grafx, Curve.DataVector, Info);
        }
    }
}
