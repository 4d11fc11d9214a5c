/*
 * A rubber-band line tool for a host that implements ICurveControl. A left press while active
 * fixes both ends at the pointer, and each left-drag move inside Width × Height moves the second
 * end. Release removes the line and, if it spans more than 10 pixels, reports its ends in data
 * values through OnDrawLineCompleteHandler. Pixel ends are kept for Draw, while data values
 * converted by the host are sent with the events. OnDrawLineChangeHandler fires on the press and
 * on each accepted move. m_ValidPoints decides whether Draw paints, and m_MouseDown ties moves and
 * release to a press the tool accepted.
 */
namespace Display2DTools
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DisplayInterfaces;

    [DisplayPlugin]
    public class DrawLineTool : IDrawingToolInterface
    {
        /// <summary>
        /// The ends of the line in data space, converted by the host from pixel positions. These
        /// are the values the events report.
        /// </summary>
        private double m_CursorXValue1;
        private double m_CursorYValue1;
        private double m_CursorXValue2;
        private double m_CursorYValue2;
        /// <summary>
        /// The ends of the line in pixels, used by Draw. The starting values are never drawn,
        /// because Draw needs m_ValidPoints and a press overwrites them first.
        /// </summary>
        private int m_CursorX1Position = 10;
        private int m_CursorY1Position = 50;
        private int m_CursorX2Position = 10;
        private int m_CursorY2Position = 50;
        private bool m_ControlActive;
        /// <summary>
        /// True from a press until release or Erase. Draw paints only while it is set.
        /// </summary>
        private bool m_ValidPoints;
        private Color m_DrawColor = System.Drawing.Color.Black;
        /// <summary>
        /// Kept in step with m_DrawColor, because the DrawColor setter disposes this pen and
        /// replaces it.
        /// </summary>
        private Pen m_DrawPen = new Pen(Color.Black);
        private Color m_BackgroundColor = System.Drawing.Color.White;
        private Color m_FillColor = System.Drawing.Color.Red;
        /// <summary>
        /// A Graphics object for the host. It is disposed and re-created on host change, on
        /// deactivation, on each press and on every mouse move.
        /// </summary>
        private Graphics m_Grafx;
        private Point m_Location = new Point(0, 0);
        private int m_ActiveXPos;
        private int m_ActiveYPos;
        private int m_ActiveWidth;
        private int m_ActiveHeight;
        private UserControl m_HostControl;
        private int m_Width;
        private int m_Height;
        /// <summary>
        /// Set only when a press passes the host check. Moves and release act only while it is set.
        /// </summary>
        private bool m_MouseDown;

        public delegate void DrawLineChangeHandler(double X1, double Y1, double X2, double Y2);

        public delegate void DrawLineCompleteHandler(double X1, double Y1, double X2, double Y2);
        
        public event DrawLineChangeHandler OnDrawLineChangeHandler;

        public event DrawLineCompleteHandler OnDrawLineCompleteHandler;

        public DrawLineTool()
        {
        }

        public bool ControlActive
        {
            get
            {
                return m_ControlActive;
            }

            // Turning the tool off needs HostControl to be set already, because it calls
            // CreateGraphics. Erase then clears m_ValidPoints so the line is no longer painted.
            set
            {
                m_ControlActive = value;
                if (!m_ControlActive)
                {
                    if (this.m_Grafx != null)
                    {
                        this.m_Grafx.Dispose();
                    }
                    this.m_Grafx = this.m_HostControl.CreateGraphics();
                    this.Erase(this.m_Grafx);
                }
            }
        }

        /// <summary>
        /// control needs only the points to draw
        /// </summary>
        public bool ToolUsesWholeSurface
        {

            get
            {
                return false;
            }

        }

        /// <summary>
        /// The new tool is never null, so the result is CopyTo's, which is true. The clone receives
        /// only the three colours, and going through the DrawColor setter gives it its own pen.
        /// </summary>
        public bool CloneTo(out IDrawingToolInterface ToolObject)
        {
            bool RetVal = false;
            ToolObject = new DrawLineTool();
            if (ToolObject != null)
            {
                RetVal = this.CopyTo(ToolObject);
            }

            return RetVal;
        }

        public bool CopyTo(IDrawingToolInterface ToolObject)
        {
            ToolObject.BackgroundColor = this.BackgroundColor;
            ToolObject.DrawColor = this.DrawColor;
            ToolObject.FillColor = this.FillColor;

            // primarily, deep as needed around the properties
            return true;
        }

        /// <summary>
        /// Paints only when the tool is active and a press has set valid points. It first reads the
        /// host's draw area into the m_Active fields, then draws between the pixel ends with the
        /// pen from DrawColor.
        /// </summary>
        public bool Draw(System.Drawing.Graphics dc)
        {
            if (this.m_ControlActive == true)
            {
                if ( this.m_ValidPoints == true)
                {
                    var C = this.m_HostControl as ICurveControl;
                    if (C != null)
                    {
                        C.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                    }

                    dc.DrawLine(m_DrawPen, m_CursorX1Position, m_CursorY1Position, m_CursorX2Position, m_CursorY2Position);
                }
            }

            return true;
        }

        /// <summary>
        /// Does not touch any pixels. It only clears m_ValidPoints, so the host's next repaint
        /// leaves the line out.
        /// </summary>
        public bool Erase(System.Drawing.Graphics dc)
        {
            if (this.m_ValidPoints == true)
            {
                // mark the structure so we don't erase more than once.
                this.m_ValidPoints = false;
            }

            return true;
        }

        public System.Windows.Forms.UserControl HostControl
        {
            get
            {
                return m_HostControl;
            }

            // Setting a null host keeps whatever Graphics object was created before.
            set 
            {
                m_HostControl = value;
                if (m_HostControl != null)
                {
                    if (this.m_Grafx != null)
                    {
                        this.m_Grafx.Dispose();
                    }
                    this.m_Grafx = this.m_HostControl.CreateGraphics();
                }
            }
        }

        public int Width
        {
            get
            {
                return m_Width;
            }

            set
            {
                m_Width = value;
            }
        }

        public int Height
        {
            get
            {
                return m_Height;
            }

            set
            {
                m_Height = value;
            }
        }

        public System.Drawing.Point Location
        {
            get
            {
                return m_Location;
            }

            set
            {
                m_Location = value;
            }
        }

        public System.Drawing.Color DrawColor
        {
            get
            {
                return m_DrawColor;
            }

            set
            {
                m_DrawColor = value;
                // The old pen is disposed before it is replaced, so each colour change leaves only
                // one live pen.
                m_DrawPen.Dispose();
                m_DrawPen = new Pen(this.m_DrawColor);
            }
        }

        public System.Drawing.Color BackgroundColor
        {
            get
            {
                return m_BackgroundColor;
            }

            set
            {
                m_BackgroundColor = value;
            }
        }

        public System.Drawing.Color FillColor
        {
            get
            {
                return m_FillColor;
            }

            set
            {
                m_FillColor = value;
            }
        }

        public bool IsPointInTool(int X, int Y)
        {
            // no rect to check
            return true;
        }

        public bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
        {
            DoInvalidate = false;
            EventUsed = false;
            return true;
        }

        public bool KeyUpEvent(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Both ends start at the press point, so the first change event reports a zero-length line
        /// in data values. The host is refreshed before that event fires.
        /// </summary>
        public bool MouseDownEvent(MouseEventArgs e)
        {
            if ((this.m_ControlActive == true) && (e.Button == MouseButtons.Left))
            {
                this.m_ValidPoints = true;
                if (this.m_Grafx != null)
                {
                    this.m_Grafx.Dispose();
                }
                this.m_Grafx = this.m_HostControl.CreateGraphics();

                var C = this.m_HostControl as ICurveControl;
                if (C != null)
                {
                    this.m_CursorX1Position = e.X;
                    this.m_CursorY1Position = e.Y;
                    this.m_CursorX2Position = e.X;
                    this.m_CursorY2Position = e.Y;
 
                    C.GetDrawArea(ref this.m_ActiveXPos, ref this.m_ActiveYPos, ref this.m_ActiveWidth, ref this.m_ActiveHeight);

                    C.GetXValueAtXPos(e.X, ref this.m_CursorXValue1);
                    C.GetYValueAtYPos(e.Y, ref this.m_CursorYValue1);
                    C.GetXValueAtXPos(e.X, ref this.m_CursorXValue2);
                    C.GetYValueAtYPos(e.Y, ref this.m_CursorYValue2);

                    this.m_MouseDown = true;
                    this.m_HostControl.Refresh();

                    if (this.OnDrawLineChangeHandler != null)
                    {
                        this.OnDrawLineChangeHandler(m_CursorXValue1,m_CursorYValue1,m_CursorXValue2,m_CursorYValue2);
                    }
                }
            }

            return true;
        }

        public bool MouseMoveEvent(MouseEventArgs e)
        {
            // you can't assume the control had the Graphics object last been used so grab anwew
            if (this.m_Grafx != null)
            {
                this.m_Grafx.Dispose();
            }
            // Created on every move, even when no drag is in progress, so HostControl must be set
            // before mouse moves reach the tool.
            this.m_Grafx = this.m_HostControl.CreateGraphics();
            if ((this.m_ControlActive == true) && (e.Button == MouseButtons.Left) && this.m_MouseDown)
            {
                var C = this.m_HostControl as ICurveControl;
                // Points outside 0..Width and 0..Height are ignored, and the second end stays
                // where it was. With Width 200 and Height 100, a move to (250, 50) changes
                // nothing. Width and Height start at 0, so they must be set for drag moves to
                // register.
                if ((C != null) && (e.X >= 0) && (e.X <= this.m_Width) && (e.Y >= 0) && (e.Y <= this.m_Height))
                {
                    this.m_CursorX2Position = e.X;
                    this.m_CursorY2Position = e.Y;

                    C.GetXValueAtXPos(e.X, ref this.m_CursorXValue2);
                    C.GetYValueAtYPos(e.Y, ref this.m_CursorYValue2);

                    this.m_HostControl.Refresh();

                    if (this.OnDrawLineChangeHandler != null)
                    {
                        this.OnDrawLineChangeHandler(this.m_CursorXValue1, this.m_CursorYValue1, this.m_CursorXValue2, this.m_CursorYValue2);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Clears m_ValidPoints and refreshes first, so the line is already gone when the complete
        /// event runs.
        /// </summary>
        public bool MouseUpEvent(MouseEventArgs e)
        {
            if (this.m_MouseDown)
            {
                // erase the curves before continuing
                this.m_ValidPoints = false;
                this.m_HostControl.Refresh();
                // Pixel distance between the ends, computed with integers before the square root.
                // From (10, 10) to (16, 18) gives 36 + 64 = 100, a distance of 10. That is not
                // above the limit, so the release counts as a click and no complete event fires.
                double Distance = Math.Sqrt(((this.m_CursorX1Position - this.m_CursorX2Position) * (this.m_CursorX1Position - this.m_CursorX2Position)) +
                    ((this.m_CursorY1Position - this.m_CursorY2Position) * (this.m_CursorY1Position - this.m_CursorY2Position)));

                // user did not just click - excute the handler
                if ((Distance > 10)&&(this.OnDrawLineCompleteHandler != null))
                {
                    this.OnDrawLineCompleteHandler(this.m_CursorXValue1, this.m_CursorYValue1, this.m_CursorXValue2, this.m_CursorYValue2);
                }
            }

            // Reset even when no press was in progress, so a stray release leaves the tool idle.
            this.m_MouseDown = false;
            return true;
        }

        public DisplayToolTypes ToolType
        {
            get
            {
                return DisplayToolTypes.DrawLine;
            }
        }

        public bool IsInputKey(Keys keyData)
        {
            return false;
        }

        public void SelectionChanged()
        {
            // nothing to do
        }

        /// <summary>
        /// Presses are handled at once, so nothing is reported as pending.
        /// </summary>
        public bool HasPendingMouseDown
        {
            // nothing to do
            get { return false; }
        }

        /// <summary>
        /// Adds nothing to the vertical scale range, and the ref values stay as they were passed.
        /// </summary>
        public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
        {
            // no update neeeded
        }
    }
}
