using DisplayInterfaces;
using System.Windows.Forms;
using System.Drawing;
using DataVectorOperations;
using System.Collections.Generic;

namespace Display2DTools
{
    /// <summary>
    /// Tool for 2D display which show a cross hair cursor
    /// </summary>
    [DisplayPlugin]
    public class CrossHairTool : IDrawingToolInterface
    {

        /// <summary>
        /// X and Y are in data units, not pixels.
        /// </summary>
        public delegate void CrossHairChangeHandler(double X, double Y);

        public event CrossHairChangeHandler OnCrossHairChangeHandler;

        #region private_properties
        private double m_CursorXValue;
        private double m_CursorYValue;

        /// <summary>
        /// Starting pixel position. Nothing is drawn until a move sets m_ValidPoints.
        /// </summary>
        private int m_CursorXPosition = 10;
        private int m_CursorYPosition = 50;

        private bool m_ControlActive = false;
        private bool m_ValidPoints = false;

        private Graphics m_Grafx;
        private int m_ActiveXPos;
        private int m_ActiveYPos;
        private int m_ActiveWidth;
        private int m_ActiveHeight;

        private UserControl m_HostControl = null;
        private int m_Width = 0;
        private int m_Height = 0;

        private Color m_DrawColor = Color.Black;
        private Pen m_DrawPen = new Pen(Color.Black);

        private Color m_BackgroundColor = Color.White;
        private Color m_FillColor = Color.Red;
        private Point m_Location = new Point(0, 0);

        private System.Diagnostics.Stopwatch m_Stopwatch = new System.Diagnostics.Stopwatch();

        private bool m_MouseDown = false;
        private bool m_InterpolateYValue = false;
        private bool m_LockToPoint = false;

        private bool m_ShowFullHeightCursor = false;

        private bool m_ShowCrossBar = true;

        private bool m_ShowPointText = false;
        private Font m_PointTextFont = null;
        private Color m_PointTextColor = Color.Black;
        private int m_PointTextDigits = 2;

        private List<VerticalLineItem> m_VerticalLineItems = new List<VerticalLineItem>();

        private bool m_ShowFullHeightVerticalLines;
        #endregion

        #region public_methods
        
        
        public CrossHairTool()
        {
            // Default font. Point text stays hidden until ShowPointText is set.
            m_PointTextFont = new Font("Microsoft Sans Serif", 10, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        }


        /// <summary>
        /// Set cross hair point. Leave UI alone
        /// </summary>
        /// <param name="X">The XPosition to move to</param>
        /// <returns>true if moved successfully</returns>
        public bool SetCrosshairPosition(double X)
        {
            // Returns false when there is no host, the tool is inactive, or the host is not an
            // ICurveControl.
            bool success = false;
            if ((m_HostControl != null) && (m_ControlActive == true))
            {
                // Each handler disposes the previous Graphics before creating a new one, so only
                // one is held at a time.
                if (m_Grafx != null)
                {
                    m_Grafx.Dispose();
                }
                m_Grafx = m_HostControl.CreateGraphics();
                ICurveControl cc = m_HostControl as ICurveControl;
                if ((m_Grafx != null) && (cc != null))
                {
                    int XPosition = 0;
                    int YPosition = 0;
                    // The draw area must be current before UpdateControl, because the clamping
                    // uses it.
                    cc.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);

                    cc.GetXPosAtXValue(X, ref XPosition);
                    cc.GetYPosAtXPos(XPosition, ref YPosition);
                    UpdateControl(m_Grafx, XPosition, YPosition);

                    // Values are read back from the stored pixel X, so the event reports where the
                    // cursor actually ended up.
                    cc.GetXValueAtXPos(m_CursorXPosition, ref m_CursorXValue);
                    cc.GetYValueAtXPos(m_CursorXPosition, ref m_CursorYValue);
                    UpdateClient();
                    success = true;
                }
            }
            return success;
        }
        #endregion

        private bool UpdateClient()
        {
            // With no subscriber nothing is sent. The method always returns true.
            if (OnCrossHairChangeHandler != null)
            {
                double YValue = m_CursorYValue;
                // When not interpolating, the reported Y is the sample value of the selected curve
                // at the cursor X. Otherwise the pixel-derived value is used. The host must
                // implement ICurveControl here, or the cast throws.
                if (!m_InterpolateYValue && m_HostControl != null)
                {
                    ICurveDisplayInterface CD = ((ICurveControl)m_HostControl).SelectedCurve as ICurveDisplayInterface;
                    if (CD != null)
                    {
                        VectorTools.ExtractElement(CD.DataVector, m_CursorXValue, ref YValue);
                    }
                }
                OnCrossHairChangeHandler.Invoke(m_CursorXValue, YValue);
            }
            return true;
        }

        /// <summary>
        /// Draw the cross hair
        /// </summary>
        /// <param name="dc">Device context to draw on</param>
        /// <param name="Curve">The CurveControl to draw on</param>
        private void DrawCrossHair(Graphics dc, ICurveControl Curve)
        {

            int xpos = 0;
            foreach (VerticalLineItem vli in m_VerticalLineItems)
            {
                // Each line gets its own pen with its colour and thickness, disposed once the line
                // is drawn.
                Pen pLine = new Pen(vli.LineColor, vli.LinesThickness);
                // XPosition is in data units and is converted to pixels on every draw, so lines
                // follow zoom and resize.
                Curve.GetXPosAtXValue(vli.XPosition, ref xpos);
                if (m_ShowFullHeightVerticalLines)
                {
                    // Full height runs from 0 to the host height. Otherwise the line spans only
                    // the draw area.
                    dc.DrawLine(pLine, xpos, 0, xpos, m_HostControl.Height);
                }
                else
                {
                    dc.DrawLine(pLine, xpos, m_ActiveYPos, xpos, m_ActiveYPos + m_ActiveHeight);
                }
                pLine.Dispose();
                pLine = null;
            }

            if (m_ShowFullHeightCursor == true)
            {
                dc.DrawLine(m_DrawPen, m_CursorXPosition, 0, m_CursorXPosition, m_HostControl.Height);
            }
            else
            {
                dc.DrawLine(m_DrawPen, m_CursorXPosition, m_ActiveYPos, m_CursorXPosition, m_ActiveYPos + m_ActiveHeight);
            }
            // Draw cross bar
            Curve.GetYValueAtXPos(m_CursorXPosition, ref m_CursorYValue);
            Curve.GetYPosAtYValue(m_CursorYValue, ref m_CursorYPosition);
            if (m_ShowCrossBar == true)
            {
                // The Y position from GetYPosAtYValue is offset by the top of the draw area, so
                // the bar is drawn in host coordinates.
                dc.DrawLine(m_DrawPen, m_ActiveXPos, m_CursorYPosition + m_ActiveYPos, m_ActiveXPos + m_ActiveWidth, m_CursorYPosition + m_ActiveYPos);
            }

            if (m_ShowPointText && m_PointTextFont != null)
            {
                ICurveControlStack CDS = Curve as ICurveControlStack;
                // Text for every curve is drawn only with the full height cursor and a stack host.
                // StackCurveList is used when curves are stacked, otherwise AllCurves. Without a
                // stack host nothing is drawn in that mode.
                if (m_ShowFullHeightCursor)
                {
                    if(CDS != null)
                    {
                        if (CDS.StackCurves)
                        {
                            foreach (ICurveDisplayInterface CD in CDS.StackCurveList)
                            {
                                DrawTextNextToCrosshair(dc, CD);
                            }
                        }
                        else
                        {
                            foreach (ICurveDisplayInterface CD in Curve.AllCurves)
                            {
                                DrawTextNextToCrosshair(dc, CD);
                            }
                        }
                    }
                    
                }
                else
                {
                    DrawTextNextToCrosshair(dc, Curve.SelectedCurve as ICurveDisplayInterface);
                }
            }
        }

        private void DrawTextNextToCrosshair(Graphics dc, ICurveDisplayInterface ACurve)
        {
            if (ACurve == null || m_PointTextFont == null)
            {
                return;
            }
            int YPos = 0;
            // Text is drawn only when the curve reports a Y at the cursor X.
            if (ACurve.GetYPosAtXPos(m_CursorXPosition, ref YPos))
            {
                Brush TextBrush = new SolidBrush(m_PointTextColor);
                double YValue = 0;
                // Subtracting Location.Y turns the host pixel Y into a Y local to this curve.
                ACurve.GetYValueAtYPos(YPos - ACurve.Location.Y, ref YValue);

                int index = 0;
                double XValue = 0;
                // Converting to an index and back snaps the cursor X onto a sample X of this
                // curve's vector. The text is then read at a data point.
                VectorTools.XPositionToIndex(ACurve.DataVector, true, m_CursorXValue, ref index);
                VectorTools.IndexToXPosition(ACurve.DataVector, index, ref XValue);
                // YValue from the pixel lookup is passed in by ref and is used with the snapped
                // sample X.
                VectorTools.ExtractElement(ACurve.DataVector, XValue, ref YValue);

                // The F format fixes the count of digits after the decimal point. For example, 2
                // shows 3.14159 as "3.14".
                string formatString = "F" + m_PointTextDigits.ToString();

                string PointText = YValue.ToString(formatString);

                SizeF sizeOfText = dc.MeasureString(PointText, m_PointTextFont);

                // Text goes to the left of the cursor. If it would start left of 0 it goes to the
                // right instead. For example, cursor 30 and text width 45 gives -15, so the text
                // starts at 30.
                int xPos = m_CursorXPosition - (int)(sizeOfText.Width);
                if (xPos < 0)
                {
                    xPos = m_CursorXPosition;
                }
                // Text is centred on the point. If its top is above the curve, it moves down half
                // a height so its top sits on the point. If its bottom is below the curve, it
                // moves up half a height. For example, height 16, YPos 100 and Location.Y 95 give
                // 92, which becomes 100.
                int YOffset = YPos - (int)(sizeOfText.Height / 2.0f);
                if (YOffset < ACurve.Location.Y)
                {
                    YOffset = YOffset + (int)(sizeOfText.Height / 2.0f);
                }
                else if ((YOffset + (int)sizeOfText.Height) > (ACurve.Location.Y + ACurve.Height))
                {
                    YOffset = YOffset - (int)(sizeOfText.Height / 2.0f);
                }

                dc.DrawString(PointText, m_PointTextFont, TextBrush, new Point(xPos, YOffset));

                TextBrush.Dispose();
            }
        }


        /// <summary>
        /// Save the Y position and redraw the control
        /// </summary>
        /// <param name="dc">Device context to draw on</param>
        /// <param name="X">the X position to save</param>
        /// <param name="Y">the Y position to save</param>
        /// <returns>true if position saved</returns>
        private bool UpdateControl(Graphics dc, int X, int Y)
        {
            // Position is within the control?
            if ((m_ControlActive)  && (X > 0) && (X < Width))
            {
                // Check Y are within the control and correct if not.
                if (Y < m_ActiveYPos)
                {
                    // Y is clamped into the draw area. For example, top 20 and height 100 keep Y
                    // within 20..119. X outside 1..Width-1 of the tool leaves the cursor
                    // unchanged.
                    Y = m_ActiveYPos;
                }
                if (Y >= (m_ActiveYPos + m_ActiveHeight))
                {
                    Y = m_ActiveYPos + m_ActiveHeight - 1;
                }

                // Pixel positions are stored only here. Callers that read data values from these
                // fields after the call report the old position if X was rejected.
                m_CursorXPosition = X;
                m_CursorYPosition = Y;

                // Draw does nothing until this is set, and Erase clears it again.
                m_ValidPoints = true;
                // Refresh repaints the host at once. Nothing is drawn onto dc in this method.
                m_HostControl.Refresh();
            }
            return true;
        }
        
        #region Interface_implementation

        /// <summary>
        /// Control whether or not to interpolate the Y value from the data sets. true means do not interpolate.
        /// </summary>
        public bool InterpolateYValue
        {
            get
            {
                return m_InterpolateYValue;
            }
            set
            {
                m_InterpolateYValue = value;
            }
        }

        /// <summary>
        /// Control whether or not the cursor always stays on a point.
        /// </summary>
        public bool LockToPoint
        {
            get
            {
                return m_LockToPoint;
            }
            set
            {
                m_LockToPoint = value;
            }
        }

        /// <summary>
        /// control whether or not to show the crossbar that indicates the cursor y position
        /// </summary>
        public bool ShowCrossBar
        {
            get
            {
                return m_ShowCrossBar;
            }
            set
            {
                m_ShowCrossBar = value;
            }
        }

        /// <summary>
        /// control whether or not to show the full height cursor
        /// </summary>
        public bool ShowFullHeightCursor
        {
            get
            {
                return m_ShowFullHeightCursor;
            }
            set
            {
                m_ShowFullHeightCursor = value;
            }
        }

        /// <summary>
        /// control whether or not to show the point text
        /// </summary>
        public bool ShowPointText
        {
            get { return m_ShowPointText; }
            set { m_ShowPointText = value; }
        }

        /// <summary>
        /// the point text font
        /// </summary>
        public Font PointTextFont
        {
            get { return m_PointTextFont; }
            set { m_PointTextFont = value; }
        }

        /// <summary>
        /// the point text color
        /// </summary>
        public Color PointTextColor
        {
            get { return m_PointTextColor; }
            set { m_PointTextColor = value; }
        }

        /// <summary>
        /// the number of significant digits that should be displayed
        /// when displaying the current point text
        /// </summary>
        public int PointTextDigits
        {
            get { return m_PointTextDigits; }
            set { m_PointTextDigits = value; }
        }

        /// <summary>
        /// control the set of vertical lines
        /// </summary>
        public List<VerticalLineItem> VerticalLineItems
        {
            get { return m_VerticalLineItems; }
        }

        /// <summary>
        /// control whether or not the vertical lines should be drawn the full height of the control they
        /// are hosted in, or only the height of the drawing area.
        /// </summary>
        public bool ShowFullHeightVerticalLines
        {
            get
            {
                return m_ShowFullHeightVerticalLines;
            }
            set
            {
                m_ShowFullHeightVerticalLines = value;
            }
        }
        /// <summary>
        /// Is the mouse currently down.
        /// </summary>
        public bool IsMouseDown
        {
            get { return m_MouseDown; }
        }

        /// <summary>
        /// Set if the tool is active
        /// </summary>
        public bool ControlActive
        {
            get
            {
                return m_ControlActive;
            }
            set
            {
                m_ControlActive = value;
                if (m_ControlActive == false)
                {
                    if (m_HostControl != null)
                    {
                        if (m_Grafx != null)
                        {
                            m_Grafx.Dispose();
                        }
                        m_Grafx = m_HostControl.CreateGraphics();
                    }
                    // Erase only clears m_ValidPoints. The cross hair disappears on the host's
                    // next repaint.
                    Erase(m_Grafx);
                }
            }
        }

        public bool ToolUsesWholeSurface
        {
            get
            {
                // The tool claims the whole surface so it receives events anywhere.
                return true;
            }
        }

        public bool CloneTo(out IDrawingToolInterface ToolObject)
        {
            bool success = false;
            // Only the three colours are copied. All other settings of the clone keep their
            // defaults.
            ToolObject = new CrossHairTool();
            if (ToolObject != null)
            {
                success = CopyTo(ToolObject);
            }
            return success;
        }

        /// <summary>
        /// Copy attributes to the drawing tool for propagating object properties from one display to another.
        /// </summary>
        /// <param name="ToolObject"></param>
        /// <returns></returns>
        public bool CopyTo(IDrawingToolInterface ToolObject)
        {
            // Only the colours pass to the other tool.
            ToolObject.BackgroundColor = this.BackgroundColor;
            ToolObject.DrawColor = this.DrawColor;
            ToolObject.FillColor = this.FillColor;
            return true;
        }


        /// <summary>
        /// Draw the tool.
        /// </summary>
        /// <param name="dc">The device context to draw on</param>
        /// <returns>true if successful</returns>
        public bool Draw(Graphics dc)
        {
            if ((m_ControlActive) && (m_ValidPoints))
            {
                ICurveControl cc = m_HostControl as ICurveControl;
                if (cc != null)
                {
                    // The draw area is refreshed before drawing, so a resized host draws at the
                    // right place.
                    cc.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                }
                DrawCrossHair(dc, cc);
            }
            return true;
        }

        /// <summary>
        /// Erase the last drawing
        /// </summary>
        /// <returns></returns>
        public bool Erase(Graphics dc)
        {
            if (m_ValidPoints == true)
            {
                m_ValidPoints = false;
            }
            return true;
        }

        /// <summary>
        /// Set a refernce to the object the drawing tool is correctly associated with
        /// so that it can access the inforamtion it needs to know about how to draw itself
        /// Eg. It will need to know the X and Y ranges of the data to be shown for2D displays
        /// </summary>
        public UserControl HostControl
        {
            get
            {
                return m_HostControl;
            }
            set
            {
                m_HostControl = value;
                if (m_HostControl != null)
                {
                    if (m_Grafx != null)
                    {
                        m_Grafx.Dispose();
                    }
                    m_Grafx = m_HostControl.CreateGraphics();
                }
            }
        }

        /// <summary>
        /// Width of tool in pixels
        /// </summary>
        public int Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
                // After a resize the pixel position is recomputed from the stored data values, so
                // the cursor stays on the same data point. This is done only while active and
                // holding a valid position.
                if (m_ControlActive && m_ValidPoints && m_HostControl != null)
                {
                    ICurveControl cc = m_HostControl as ICurveControl;
                    if (cc != null)
                    {
                        cc.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                        cc.GetXPosAtXValue(m_CursorXValue, ref m_CursorXPosition);
                        cc.GetYPosAtYValue(m_CursorYValue, ref m_CursorYPosition);
                    }

                }
            }
        }

        /// <summary>
        /// Height of tool in pixels
        /// </summary>
        public int Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
                if (m_ControlActive && m_ValidPoints && m_HostControl != null)
                {
                    ICurveControl cc = m_HostControl as ICurveControl;
                    if (cc != null)
                    {
                        cc.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                        cc.GetXPosAtXValue(m_CursorXValue, ref m_CursorXPosition);
                        cc.GetYPosAtYValue(m_CursorYValue, ref m_CursorYPosition);
                    }

                }
            }
        }

        /// <summary>
        /// Position of top left hand corner of tool in pixels
        /// </summary>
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

        /// <summary>
        /// Colour to draw on display
        /// </summary>
        public Color DrawColor
        {
            get
            {
                return m_DrawColor;
            }
            set
            {
                m_DrawColor = value;
                // The old pen is disposed before it is replaced.
                m_DrawPen.Dispose();
                m_DrawPen = new Pen(m_DrawColor);
            }
        }

        /// <summary>
        /// Background colour for display
        /// </summary>
        public Color BackgroundColor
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

        /// <summary>
        /// Colour to use to fill areas of display
        /// </summary>
        public Color FillColor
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

        /// <summary>
        /// Is point inside drawing tool. Cross hair tool has to say all points are inside so that
        /// tool can take mouse events anywhere in display
        /// </summary>
        /// <param name="X">X pixel position</param>
        /// <param name="Y">Y pixel position</param>
        /// <returns>Is the pixel position inside the area covered by the tool</returns>
        public bool IsPointInTool(int X, int Y)
        {
            return true;    //Need to say that all points are always inside so that all events can be taken.
        }

        /// <summary>
        /// Process key down event
        /// </summary>
        /// <param name="e">System.Windows.Forms.KeyDownEventArgs</param>
        /// <param name="DoInvalidate">Has the event caused the display tp need to be updated</param>
        /// <param name="EventUsed">Has the drawing tool used up the event or should it be passed on to the next interface</param>
        /// <returns>true if successful</returns>
        public bool KeyDownEvent(System.Windows.Forms.KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
        {
            DoInvalidate = false;
            EventUsed = false;

            if ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right))
            {
                int Movement = 1;
                if (m_Stopwatch.IsRunning == true)
                {
                    if (m_Stopwatch.ElapsedMilliseconds > 1000)
                    {
                        // Speed grows the longer the key is held. Up to one second each step moves
                        // 1 pixel, then 1 more per 500 ms. For example, 2200 ms elapsed gives
                        // (1200 / 500) + 1 = 3 pixels per step.
                        Movement = ((int)(m_Stopwatch.ElapsedMilliseconds - 1000) / 500) + 1;
                    }
                }
                else
                {
                    m_Stopwatch.Start();
                }
                // Only Left and Right are consumed, matching IsInputKey.
                EventUsed = true;

                if (m_Grafx != null)
                {
                    m_Grafx.Dispose();
                }
                // Requires a host. CreateGraphics is called on it without a null check.
                m_Grafx = m_HostControl.CreateGraphics();
                ICurveControl cc = m_HostControl as ICurveControl;
                if (cc != null)
                {
                    int YPosition = 0;
                    int NewXPosition = m_CursorXPosition;
                    if (e.KeyCode == Keys.Left)
                    {
                        NewXPosition = NewXPosition - Movement;
                    }
                    if (e.KeyCode == Keys.Right)
                    {
                        NewXPosition = NewXPosition + Movement;
                    }
                    cc.GetYPosAtXPos(NewXPosition, ref YPosition);
                    cc.GetXValueAtXPos(NewXPosition, ref m_CursorXValue);
                    cc.GetYValueAtXPos(NewXPosition, ref m_CursorYValue);
                    UpdateControl(m_Grafx, NewXPosition, YPosition);

                    UpdateClient();
                }
            }

            return true;
        }

        /// <summary>
        /// Process key up event
        /// </summary>
        /// <param name="e">System.Windows.Forms.KeyUpEventArgs</param>
        /// <returns>true if success</returns>
        public bool KeyUpEvent(System.Windows.Forms.KeyEventArgs e)
        {
            m_Stopwatch.Stop();
            // Resetting on key up makes the next press start again at 1 pixel per step.
            m_Stopwatch.Reset();
            return false;
        }

        /// <summary>
        /// Process mouse down event
        /// </summary>
        /// <param name="e">System.Windows.Forms.MouseDownEventArgs</param>
        /// <returns>true if success</returns>
        public bool MouseDownEvent(System.Windows.Forms.MouseEventArgs e)
        {
            if ((m_ControlActive) && (e.Button == MouseButtons.Left))
            {
                if (m_Grafx != null)
                {
                    m_Grafx.Dispose();
                }
                m_Grafx = m_HostControl.CreateGraphics();
                int YPosition = e.Y;
                ICurveControl cc = m_HostControl as ICurveControl;
                if (cc != null)
                {
                    cc.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                    cc.GetYPosAtXPos(e.X, ref YPosition);
                    cc.GetXValueAtXPos(e.X, ref m_CursorXValue);
                    cc.GetYValueAtXPos(e.X, ref m_CursorYValue);
                    UpdateControl(m_Grafx, e.X, YPosition);
                    UpdateClient();
                    m_MouseDown = true;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Process mouse move  event
        /// </summary>
        /// <param name="e">System.Windows.Forms.MouseMovenEventArgs</param>
        /// <returns>true if success</returns>
        public bool MouseMoveEvent(System.Windows.Forms.MouseEventArgs e)
        {
            if (m_Grafx != null)
            {
                m_Grafx.Dispose();
            }
            m_Grafx = m_HostControl.CreateGraphics();
            if (m_ControlActive && e.Button == MouseButtons.Left)
            {
                int YPosition = e.Y;
                ICurveControl cc = m_HostControl as ICurveControl;
                // Dragging needs a press this tool accepted. Moves that leave X unchanged are
                // skipped, so no repeat notifications are sent.
                if ((cc != null) && (m_CursorXPosition != e.X) && m_MouseDown)
                {
                    cc.GetYPosAtXPos(e.X, ref YPosition);
                    cc.GetXValueAtXPos(e.X, ref m_CursorXValue);
                    cc.GetYValueAtXPos(e.X, ref m_CursorYValue);
                    UpdateControl(m_Grafx, e.X, YPosition);

                    UpdateClient();
                }

            }
            return true;
        }

        /// <summary>
        /// Process mouse up event
        /// </summary>
        /// <param name="e">System.Windows.Forms.MouseUpEventArgs</param>
        /// <returns>true if success</returns>
        public bool MouseUpEvent(System.Windows.Forms.MouseEventArgs e)
        {
            ICurveControl cc = m_HostControl as ICurveControl;
            if (cc != null)
            {
                cc.GetXValueAtXPos(m_CursorXPosition, ref m_CursorXValue);
            }

            // Locking snaps the released cursor onto the nearest sample of the selected curve.
            // This needs an ICurveControl host.
            if (m_LockToPoint)
            {
                ICurveDisplayInterface CD = cc.SelectedCurve as ICurveDisplayInterface;
                if (CD != null)
                {
                    int index = 0;
                    int YPosition = 0;
                    VectorTools.XPositionToIndex(CD.DataVector, true, m_CursorXValue, ref index);
                    VectorTools.IndexToXPosition(CD.DataVector, index, ref m_CursorXValue);

                    // index is reused here to hold the pixel X of the snapped value.
                    cc.GetXPosAtXValue(m_CursorXValue, ref index);
                    cc.GetYPosAtXPos(index, ref YPosition);
    
                    UpdateControl(m_Grafx, index, YPosition);
                }
            }

            // Cleared so that later moves without a new press do not drag the cursor.
            m_MouseDown = false;
            UpdateClient();
            return true;
        }

        /// <summary>
        /// What type of drawing tool is this.
        /// </summary>
        public DisplayToolTypes ToolType
        {
            get { return DisplayToolTypes.CrossHair; }
        }

        /// <summary>
        /// Does the tool care about the key. Escape is used to get out of tools that have taken over the display and should be ignored by the others
        /// </summary>
        /// <param name="keyData">The key to be examined</param>
        /// <returns>Whether or tool the key is required by the tool</returns>
        public bool IsInputKey(Keys keyData)
        {
            bool Result = false;
            // Only Left and Right are claimed, so other keys such as Escape reach other tools.
            if ((keyData == Keys.Right) || (keyData == Keys.Left))
            {
                Result = true;
            }
            return Result;
        }

        /// <summary>
        /// Selected curve changed.
        /// </summary>
        public void SelectionChanged()
        {
            // Requires an ICurveControl host. Values are re-read so the event reflects the newly
            // selected curve.
            ICurveControl cc = m_HostControl as ICurveControl;
            cc.GetXValueAtXPos(m_CursorXPosition, ref m_CursorXValue);
            cc.GetYValueAtXPos(m_CursorXPosition, ref m_CursorYValue);
            UpdateClient();
        }

        /// <summary>
        /// Tell us if there is a pending mouse down event
        /// </summary>
        public bool HasPendingMouseDown
        {
            // This tool never defers a mouse down.
            get { return false; }
        }


        /// <summary>
        /// Args out top and bottom of the drawing for a given left and right value of the data..
        /// </summary>
        /// <param name="LeftValue">Left data value</param>
        /// <param name="RightValue">Right date value</param>
        /// <param name="TopValue">Top drawing value</param>
        /// <param name="BottomValue">Bottom draiwng value</param>
        public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
        {

        }

        #endregion


    }

    /// <summary>
    /// For this item XPosition is in the same 
    /// coordinate system as the DataVector on the 
    /// display the cursor is moved on top of.
    /// </summary>
    public class VerticalLineItem
    {
        /// <summary>
        /// Data units of the displayed vector. Conversion to pixels happens at draw time.
        /// </summary>
        public double XPosition = 0;
        public Color LineColor = Color.Black;
        public float LinesThickness = 1;
    }
}
