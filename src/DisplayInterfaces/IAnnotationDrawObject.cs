/*
 * Defines how a host hands one annotation its curve, host control and data, then forwards paint
 * and mouse input to it. Its events pass the annotation itself, so one host handler can serve many
 * annotations and tell them apart.
 */
using System.Drawing;
using System.Windows.Forms;
using DataVectorInterfaces;

namespace DisplayInterfaces
{
    /// <summary>
    /// Draws one annotation on a curve and lets the user act on it.
    /// </summary>
    public interface IAnnotationDrawObject
    {
        bool IsAnnotationTypeSupported(AnnotationTypes AnnotationType);
        bool CloneTo(out IAnnotationDrawObject AnnotObject);
        bool IsPointInObject(int X, int Y);
        int Width { get; set; }
        int Height { get; set; }
        ICurveDisplayInterface Curve { set; }
        UserControl HostControl { set; }
        ContextMenuStrip AnnotationContextMenu { get; }
        Color BackgroundColor { set; }
        IAnnotationObject AnnotationData { get; set; }
        bool DrawObject(Graphics dc);
        bool DoubleClickEvent(MouseEventArgs e, Graphics dc);
        /// <summary>
        /// State is passed by ref: the caller keeps it across the down, move and up calls and gets
        /// back what the object set.
        /// </summary>
        bool MouseDownEvent(MouseEventArgs e, Graphics dc, ref AnnotationDrawStates State);
        bool MouseMoveEvent(MouseEventArgs e, Graphics dc, ref AnnotationDrawStates State);
        bool MouseUpEvent(MouseEventArgs e, Graphics dc, ref AnnotationDrawStates State);
        /// <summary>
        /// The four limits come back as out values, so nothing needs setting before the call.
        /// </summary>
        bool AnnotationLimits(out double Left, out double Right, out double Top, out double Bottom);
        /// <summary>
        /// Left and Right are inputs here, and only Top and Bottom come back.
        /// </summary>
        bool AnnotationLimitsInRange(double Left, double Right, out double Top, out double Bottom);
        event RemoveAnnotationHandler OnRemoveAnnotationHandler;
        event SendObjectToBackHandler OnSendObjectToBackHandler;
        event SendObjectToFrontHandler OnSendObjectToFrontHandler;
    }
}
