/*
 * Defines a tool that the host forwards input and paint calls to. It carries its own place, size
 * and colours, and works on the host control it is given. Each instance reports the
 * DisplayToolTypes value it stands for.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DisplayInterfaces
{
    /// <summary>
    /// A tool that a curve display loads as a plug-in and drives with its mouse, keyboard and paint events.
    /// </summary>
    public interface IDrawingToolInterface
    {
        bool ControlActive { get; set; }
        bool ToolUsesWholeSurface { get; }
        bool CloneTo(out IDrawingToolInterface ToolObject);
        bool CopyTo(IDrawingToolInterface ToolObject);
        bool Draw(Graphics dc);
        bool Erase(Graphics dc);
        UserControl HostControl { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        Point Location { get; set; }
        Color DrawColor { get; set; }
        Color BackgroundColor { get; set; }
        Color FillColor { get; set; }
        bool IsPointInTool(int X, int Y);
        /// <summary>
        /// Besides its return value, it reports through two out values whether the host should
        /// repaint and whether the key was used.
        /// </summary>
        bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed);
        bool KeyUpEvent(KeyEventArgs e);
        bool MouseDownEvent(MouseEventArgs e);
        bool MouseMoveEvent(MouseEventArgs e);
        bool MouseUpEvent(MouseEventArgs e);
        DisplayToolTypes ToolType { get; }
        bool IsInputKey(Keys keyData);
        void SelectionChanged();
        bool HasPendingMouseDown { get; }
        /// <summary>
        /// Left and right come in by value. Top and bottom are passed by ref, so the tool may
        /// change the caller's values in place.
        /// </summary>
        void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue);
    }
}
