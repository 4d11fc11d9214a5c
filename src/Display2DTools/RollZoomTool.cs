using System;
using System.Windows.Forms;
using System.Drawing;
using DisplayInterfaces;
using DisplayBaseItems;
using Display2DControls;
using DataVectorInterfaces;

namespace Display2DTools
{
    /// <summary>
    /// This tool is used to create a rubber band box to specify an area to
    /// zoom in on.  The default mode is to do the rubber band.
    /// </summary>
    [DisplayInterfaces.DisplayPlugin]
    public class RollZoomTool : IDrawingToolInterface, IDisplaySpecialEvents
    {
        private UserControl          m_HostControl;
        private Pen                  m_DrawPen;  
        private Color                m_DrawColor = Color.Black; 
        private Color                m_BackgroundColor = Color.White;      
        private Color                m_FillColor = Color.Red; 
	private Graphics             m_Grafx;  
        private bool                 m_FirstRollMove;      
        private bool                 m_ControlActive;
        private bool                 m_AllowRoll = true;
        private bool                 m_RollInXDirection;
        private Point                m_Anchor;
        private Point                m_CurrentPoint;
        private Point                m_Location = new Point(0, 0);

        enum ToolStates
        {
            Idle = 0,
            Boxing = 1,
            UseBox = 2,
            StartRolling = 3,
            Rolling = 4,
        }

        private ToolStates           m_State;
        private double               m_Left;
        private double               m_Right;
        private double               m_Top;
        private double               m_Bottom;
        private double               m_StartLeft;
        private double               m_StartRight;
        private double               m_StartTop;
        private double               m_StartBottom;
        private double               m_StartXValue;
        private double               m_StartYValue;
        private double               m_CurrentXValue;
        private double               m_CurrentYValue;
        private int                  m_DrawAreaX;
        private int                  m_DrawAreaY;
        private int                  m_DrawAreaWidth;
        private int                  m_DrawAreaHeight;
        private int                  m_LastX;
        private int                  m_LastY;
        private int                  m_Width;
        private int                  m_Height;
        private DataObjectDelivery   m_DataDelivery;
        private bool                 m_ZoomInYPan;

        /// <summary>
        /// This delegate sets a handler when a region is selected
        /// </summary>
        public delegate void RollZoomRegionUpdateHandler(int Left, int Right, int Top, int Bottom);
        /// <summary>
        /// This event sets a handler when a region is selected.
        /// </summary>
        public event RollZoomRegionUpdateHandler OnRollZoomRegionUpdateHandler;

        /// <summary>
        /// This delegate sets a handler when rolling the plot
        /// </summary>
        public delegate void RollZoomLimitsUpdateHandler(double Left, double Right, double Top, double Bottom);
        /// <summary>
        /// This event sets a handler when rolling the plot.
        /// </summary>
        public event RollZoomLimitsUpdateHandler OnRollZoomLimitsUpdateHandler;

        /// <summary>
        /// This delegate sets a handler when boxing the plot
        /// </summary>
        public delegate void RollZoomBoxingHandler(double StartX, double StartY, double CurrentX, double CurrentY);
        /// <summary>
        /// This event sets a handler when boxing the plot.
        /// </summary>
        public event RollZoomBoxingHandler OnRollZoomBoxingHandler;

        /// <summary>
        /// This delegate sets a handler when cancelling boxing
        /// </summary>
        public delegate void RollZoomBoxingCancelledHandler();
        /// <summary>
        /// This event sets a handler when boxing canceled
        /// </summary>
        public event RollZoomBoxingCancelledHandler OnRollZoomBoxingCancelledHandler;

        /// <summary>
        /// This delegate sets a handler when the mouse is moved over the plot area
        /// </summary>
        public delegate void CurrentPositionHandler(double X, double Y);
        /// <summary>
        /// This event sets a handler when the mouse is moved over the plot area
        /// </summary>
        public event CurrentPositionHandler OnCurrentPositionHandler;

        /// <summary>
        /// This delegate sets a handler when rolling the axis limits of a plot
        /// </summary>
        public delegate void StartRollHandler();
        /// <summary>
        /// This event sets a handler when a rolling the axis limits of a plot will start
        /// </summary>
        public event StartRollHandler OnStartRollHandler;

        /// <summary>
        /// This delegate sets a handler called before a Drag Drop is about to occur
        /// </summary>
        public delegate bool BeforeDragDropHandler(DataObjectDelivery DataDelivery);
        /// <summary>
        /// This event sets a handler called before a Drag Drop is about to occur
        /// </summary>
        public event BeforeDragDropHandler OnBeforeDragDropHandler;

        /// <summary>
        /// This handler defines a double click handler
        /// </summary>
        public delegate void DoubleClickHandler();
        /// <summary>
        /// This event sets a handler when a double click occurs on the tool surface.
        /// </summary>
        public event DoubleClickHandler OnDoubleClickHandler;

        /// <summary>
        /// This delegate sets a handler when the axis limits change from rolling the axis
        /// </summary>
        public delegate void RollZoomLimitsChangingHandler(double Left, double Right, double Top, double Bottom);
        /// <summary>
        /// This event sets a handler when the axis limits change from rolling the axis
        /// </summary>
        public event RollZoomLimitsChangingHandler OnRollZoomLimitsChangingHandler;

        /// <summary>
        /// This creates the tool object
        /// </summary>
        public RollZoomTool()
	{          
            // The pen starts in the default draw color, black, and is rebuilt whenever DrawColor
            // changes.
            m_DrawPen   = new Pen(m_DrawColor);
	}
        /// <summary>
        /// This tells you if the box is valid or not
        /// </summary>
        public bool IsBoxSelected
        {
            get
            {
                bool RetVal = false;
                // The box counts as selected only after a drag longer than 5 pixels was released
                // and before the next press.
                if (m_State == ToolStates.UseBox)
                {
                    RetVal = true;
                }
                return RetVal;
            }
        }
        /// <summary>
        /// This method sets the tool back to an idle state.  This is usually used
        /// when boxing external to the mouse action.
        /// </summary>
        public void SetToIdleState()
        {
            // The refresh repaints without the box, because Draw only draws in the Boxing and
            // UseBox states.
            m_State = ToolStates.Idle;
            m_HostControl.Refresh();
        }
        /// <summary>
        /// This returns the ranges of the area that is currently boxed
        /// </summary>
        /// <param name="XLeft"></param>
        /// <param name="YLeft"></param>
        /// <param name="XRight"></param>
        /// <param name="YRight"></param>
        public bool GetBoxRanges(out double XLeft, out double YLeft,
                                 out double XRight, out double YRight)
        {
            bool RetVal = false;
            XLeft = 0.0;
            YLeft = 0.0;
            XRight = 0.0;
            YRight = 0.0;
            // The values are the press corner and the last clamped corner in axis units, not
            // sorted, so XLeft can be greater than XRight. Outside UseBox, all four are zero and
            // the result is false.
            if (m_State == ToolStates.UseBox)
            {
                XLeft = m_StartXValue;
                YLeft = m_StartYValue;
                XRight = m_CurrentXValue;
                YRight = m_CurrentYValue;
                RetVal = true;
            }
            return RetVal;
        }
        /// <summary>
        /// This property is the roll in x direction property
        /// </summary>
        public bool RollInXDirection
        {
            get { return m_RollInXDirection; }
            set { m_RollInXDirection = value; }
        }
        /// <summary>
        /// This property returns if roll is allowed
        /// </summary>
        public bool AllowRoll
        {
            get { return m_AllowRoll; }
            set { m_AllowRoll = value; }
        }
        /// <summary>
        /// Test if / why an input key is used.
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        public bool IsInputKey(Keys keyData)
        {
            bool RetVal = false;
            return  RetVal;
        }
        /// <summary>
        /// This property determines if zoom in y pan is on
        /// </summary>
        public bool ZoomInYPan
        {
            get { return m_ZoomInYPan; }
            set { m_ZoomInYPan = value; }
        }
        /// <summary>
        /// This property toggles the status of whether to allow the control to 
        /// do anything.
        /// </summary>
        public bool ControlActive
        {
            get { return m_ControlActive; }
            set 
            { 
                m_ControlActive = value;
                // Turning the tool off resets the state to Idle through Erase. This needs
                // HostControl to be set first.
                if (!m_ControlActive)
                {
                    if (m_Grafx != null)
                    {
                        m_Grafx.Dispose();
                    }
                    m_Grafx = m_HostControl.CreateGraphics();
                    Erase(m_Grafx);
                }
            }
        }

        /// <summary>
        /// This returns a flag telling you if the tool uses the whole surface to operate
        /// if it does then there is no need to create a backup surface of the plot area
        /// to draw the tool on.
        /// </summary>
        public bool ToolUsesWholeSurface
        {
            get
            {
                // The tool works over the whole surface, so no backup of the plot area is needed
                // to draw it.
                return true;
            }
        }

        /// <summary>
        /// This method returns a clone of the ToolObject
        /// </summary>
        /// <param name="ToolObject"></param>
        /// <returns></returns>
        public bool CloneTo(out IDrawingToolInterface ToolObject)
        {
            ToolObject = new RollZoomTool();
            return CopyTo(ToolObject);
        }
        /// <summary>
        /// This method copies the tool instance to the target tool instance
        /// </summary>
        /// <param name="ToolObject"></param>
        /// <returns></returns>
        public bool CopyTo(IDrawingToolInterface ToolObject)
        {
            return true;
        }
        /// <summary>
        /// This method draws the box while the box is being specified for zooming in
        /// </summary>
		/// <param name="dc">A windows GDI Graphics object to draw upon.</param>
        public bool Draw(Graphics dc)
        {
            if (m_ControlActive)
            {
                // The rectangle is drawn only while boxing or while a finished box waits for use.
                // The corners are put in order, so a drag in any direction draws correctly.
                if ((m_State == ToolStates.UseBox) ||
                    (m_State == ToolStates.Boxing))
                {
                    int X = m_Anchor.X;
                    if (m_CurrentPoint.X < X)
                    {
                        X = m_CurrentPoint.X;
                    }
                    int Y = m_Anchor.Y;
                    if (m_CurrentPoint.Y < Y)
                    {
                        Y = m_CurrentPoint.Y;
                    }
                    int Width = Math.Abs(m_Anchor.X - m_CurrentPoint.X);
                    int Height = Math.Abs(m_CurrentPoint.Y - m_Anchor.Y);
                    dc.DrawRectangle(m_DrawPen, X, Y, Width, Height);
                }
            }
            return true;
        }
        /// <summary>
        /// This method sets the tool back to the idle state.
        /// </summary>
		/// <param name="dc">A windows GDI Graphics object to erase upon.</param>
        public bool Erase(Graphics dc)
        {
            // Erase draws nothing. It only returns the state machine to Idle, which hides the box
            // on the next paint.
            if (m_State != ToolStates.Idle)
            {
                m_State = ToolStates.Idle;
            }
            return true;
        }
        /// <summary>
        /// This property sets up a reference to the host control for this tool
        /// </summary>
        public System.Windows.Forms.UserControl HostControl
        {
            get { return m_HostControl; }
            set
            {
                m_HostControl = value;
                if (m_HostControl != null)
                {
                    // The tool owns m_Grafx, so the old Graphics is disposed before a new one is
                    // made for the new host. A null host keeps the old one.
                    if (m_Grafx != null)
                    {
                        m_Grafx.Dispose();
                    }
                    m_Grafx = m_HostControl.CreateGraphics();
                }
            }
        }

        /// <summary>
        /// This property returns a copy of the width of the tool
        /// </summary>
        public int Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        /// <summary>
        /// This property returns a copy of the height of the tool
        /// </summary>
        public int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
        /// <summary>
        /// This returns a copy of the location of the tool
        /// </summary>
        public Point Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        /// <summary>
        /// This property manages the draw color of the tool
        /// </summary>
        public Color DrawColor
        {
            get { return m_DrawColor; }
            set 
            { 
                m_DrawColor = value;
                // The tool owns the pen, so the old one is disposed before it is replaced with one
                // of the new color.
                m_DrawPen.Dispose();
                m_DrawPen = new Pen(m_DrawColor);
            }
        }
        /// <summary>
        /// This property manages the background color of the tool.
        /// The background color is the color that surrounds the drawColor in the
        /// drawing.
        /// </summary>
        public Color BackgroundColor
        {
            get { return m_BackgroundColor; }
            set { m_BackgroundColor = value; }
        }

        /// <summary>
        /// This property manages the fill color of the tool.
        /// </summary>
        public Color FillColor
        {
            get { return m_FillColor; }
            set { m_FillColor = value; }
        }

        /// <summary>
        /// This method returns whether or not a point is within the tool
        /// </summary>
		/// <param name="X">Integer value specifying the location on the horizontal axis</param>
		/// <param name="Y">Integer value specifying the location on the vertical axis</param>
        public bool IsPointInTool(int X, int Y)
        {
            // Every point counts as inside the tool, which matches its use of the whole surface.
            return true;
        }

        /// <summary>
        /// This method determines how the tool handles double click events.
        /// </summary>
        /// <param name="e">Event arguments that contain the status of the mouse button and mouse position information</param>
		/// <param name="dc">Graphics surface to be drawn upon</param>
        public bool DoubleClickEvent(MouseEventArgs e, Graphics dc)
        {
            bool RetVal = false;
            // The double click counts as handled only when a handler is attached.
            if (OnDoubleClickHandler != null)
            {
                RetVal = true;
                OnDoubleClickHandler();
            }
            return RetVal;
        }

        /// <summary>
        /// This method determines how the tool handles key down events.
        /// </summary>
        /// <param name="e">Event arguments that contain the status of the key</param>
        public bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
        {
            DoInvalidate = false;
            EventUsed = false;
            return true;
        }

        /// <summary>
        /// This method determines how the tool handles key up events.
        /// </summary>
        /// <param name="e">Event arguments that contain the status of the key</param>
        public bool KeyUpEvent(KeyEventArgs e)
        {
            bool RetVal = false;
            return RetVal;
        }

		/// <summary>
        /// This method determines how a pointer tool handles mouse down events.
        /// </summary>
        /// <param name="e">Event arguments that contain the status of the mouse button and mouse position information</param>
        public bool MouseDownEvent(MouseEventArgs e)
        {
            bool RetVal = true;
            // An inactive tool ignores presses but still reports the event as handled. The host
            // control must implement ICurveControl, because Ctrl is used without a null check.
            if (m_ControlActive)
            {
                if (m_Grafx != null)
                {
                    m_Grafx.Dispose();
                }
                m_Grafx = m_HostControl.CreateGraphics();
                if (e.Button == MouseButtons.Left)
                {
                    bool TestBoxedToUseBox = true;
                    ICurveControl Ctrl = m_HostControl as ICurveControl;
                    // while we are live, reset the drawing area status before
                    // any other drawing can be performed
                    Ctrl.GetDrawArea(ref m_DrawAreaX, ref m_DrawAreaY,
                        ref m_DrawAreaWidth, ref m_DrawAreaHeight);
                    if (m_State == ToolStates.UseBox)
                    {
                        // The box is normalised because the anchor can be any corner of it,
                        // depending on the drag direction.
                        int Left = Math.Min(m_Anchor.X, m_CurrentPoint.X);
                        int Right = Math.Max(m_Anchor.X, m_CurrentPoint.X);
                        int Top = Math.Min(m_Anchor.Y, m_CurrentPoint.Y);
                        int Bottom = Math.Max(m_Anchor.Y, m_CurrentPoint.Y);
                        if ((e.X >= Left) && (e.X <= Right) &&
                            (e.Y >= Top) && (e.Y <= Bottom))
                        {
                            bool PutItOut = true;
                            // A press inside the pending box uses the box and ends the press here.
                            // A press outside it cancels the box, and TestBoxedToUseBox stays
                            // true, so the same press can start a new box or a roll below.
                            TestBoxedToUseBox = false;
                            ICurveDisplayInterface SelectedCurve = Ctrl.SelectedCurve as ICurveDisplayInterface;
                            if(SelectedCurve != null)
                            {
                                if (SelectedCurve.DataVector != null)
                                {
                                    int NumPoints = 0;
                                    double XRightVal = 0.0;
                                    double XLeftVal = 0.0;
                                    SelectedCurve.GetXValueAtXPos(Left, ref XLeftVal);
                                    SelectedCurve.GetXValueAtXPos(Right, ref XRightVal);
                                    DataVectorOperations.VectorTools.StartRegionToEndRegion(SelectedCurve.DataVector,
                                                                                            ref XRightVal, ref XLeftVal, ref NumPoints);
                                    // With fewer than 3 data points between the box edges, no
                                    // region update is raised. The tool still refreshes and
                                    // returns to Idle.
                                    if (NumPoints < 3)
                                    {
                                        PutItOut = false;
                                    }
                                }
                            }
                            if (OnRollZoomRegionUpdateHandler != null)
                            {
                                if (PutItOut)
                                {
                                    // Handlers receive the box in pixels relative to the draw area
                                    // origin. For example, with the draw area at X 40 and a box
                                    // left of 100, Left is 60.
                                    Left = Left - m_DrawAreaX;
                                    Right = Right - m_DrawAreaX;
                                    Top = Top - m_DrawAreaY;
                                    Bottom = Bottom - m_DrawAreaY;
                                    OnRollZoomRegionUpdateHandler(Left, Right, Top, Bottom);
                                }
                            }
                        }
                        else
                        {
                            if (OnRollZoomBoxingCancelledHandler != null)
                            {
                                OnRollZoomBoxingCancelledHandler();
                            }
                        }
                        m_HostControl.Refresh();
                        m_State = ToolStates.Idle;
                    }
                    if (TestBoxedToUseBox)
                    {
                        if (Ctrl.IsPointInDrawArea(e.X, e.Y))
                        {
                            if (m_AllowRoll)
                            {
                                // A press near a curve starts a roll, and any other press in the
                                // draw area starts a box. When AllowRoll is false, every press in
                                // the draw area starts a box.
                                if (Ctrl.IsPointNearCurve(e.X, e.Y))
                                {
                                    Ctrl.GetLimits(ref m_Left, ref m_Right, ref m_Top,
                                                   ref m_Bottom);
                                    // The limits at the press are kept so they can be restored if
                                    // the drag leaves the plot.
                                    m_StartLeft = m_Left;
                                    m_StartRight = m_Right;
                                    m_StartTop = m_Top;
                                    m_StartBottom = m_Bottom;
                                    m_FirstRollMove = true;
                                    m_Anchor = new Point(e.X, e.Y);
                                    // The state becomes StartRolling even when no curve or data
                                    // vector is selected. In that case m_DataDelivery is not
                                    // rebuilt.
                                    m_State = ToolStates.StartRolling;
                                    ICurveDisplayInterface SelectedCurve = Ctrl.SelectedCurve as ICurveDisplayInterface;
                                    if (SelectedCurve != null)
                                    {
                                        if (SelectedCurve.DataVector != null)
                                        {
                                            m_DataDelivery = new DataObjectDelivery();
                                            if(SelectedCurve.DataHolder != null)
                                            {
                                                // The data holder is preferred over the bare data
                                                // vector as the object that gets dragged.
                                                m_DataDelivery.DataObjects.Add(SelectedCurve.DataHolder);
                                            }
                                            else
                                            {
                                                m_DataDelivery.DataObjects.Add(SelectedCurve.DataVector);
                                            }
                                            m_DataDelivery.SourceObject =
                                                m_HostControl.Parent;
                                            m_LastX = m_Anchor.X;
                                            m_LastY = m_Anchor.Y;
                                            return RetVal;
                                        }
                                    }
                                }
                                else
                                {
                                    m_State = ToolStates.Boxing;
                                    m_Anchor = new Point(e.X, e.Y);
                                    m_CurrentPoint = new Point(e.X, e.Y);
                                    Ctrl.GetDrawArea(ref m_DrawAreaX, ref m_DrawAreaY,
                                        ref m_DrawAreaWidth, ref m_DrawAreaHeight);
                                    m_HostControl.Refresh();
                                    return RetVal;
                                }
                            }
                            else
                            {
                                m_State = ToolStates.Boxing;
                                m_Anchor = new Point(e.X, e.Y);
                                m_CurrentPoint = new Point(e.X, e.Y);
                                Ctrl.GetDrawArea(ref m_DrawAreaX, ref m_DrawAreaY,
                                    ref m_DrawAreaWidth, ref m_DrawAreaHeight);
                                m_HostControl.Refresh();
                            }
                        }
                    }
                }
            }
            return RetVal;
        }

        /// <summary>
        /// This method determines how the tool handles mouse move events.
        /// </summary>
        /// <param name="e">Event arguments that contain the status of the mouse button and the mouse position.</param>
        public bool MouseMoveEvent(MouseEventArgs e)
        {
            // Each mouse event replaces the cached Graphics. The tool owns it and disposes the old
            // one first. This needs HostControl to be set.
            if (m_Grafx != null)
            {
                m_Grafx.Dispose();
            }
            m_Grafx = m_HostControl.CreateGraphics();
            
            if (e.Button == MouseButtons.Left)
            {
                if (m_State == ToolStates.Boxing)
                {
                    int X = e.X;
                    int Y = e.Y;
                    ICurveControl Ctrl = m_HostControl as ICurveControl;
                    m_State = ToolStates.Boxing;
                    // The box corner is clamped inside the draw area, so the right and bottom
                    // edges are exclusive. For example, a draw area at X 40 with width 200 allows
                    // X from 40 to 239.
                    if (X < m_DrawAreaX)
                    {
                        X = m_DrawAreaX;
                    }
                    if (X >= (m_DrawAreaX +m_DrawAreaWidth))
                    {
                        X = (m_DrawAreaX + m_DrawAreaWidth - 1);
                    }
                    if (Y < m_DrawAreaY)
                    {
                        Y = m_DrawAreaY;
                    }
                    if (Y >= (m_DrawAreaY + m_DrawAreaHeight))
                    {
                        Y = (m_DrawAreaY + m_DrawAreaHeight - 1);
                    }
                    m_CurrentPoint.X = X;
                    m_CurrentPoint.Y = Y;
                    // Both corners are converted again on every move using the control's current
                    // mapping. GetBoxRanges later returns these values.
                    Ctrl.GetXValueAtXPos(m_Anchor.X, ref m_StartXValue);
                    Ctrl.GetYValueAtYPos(m_Anchor.Y, ref m_StartYValue);
                    Ctrl.GetXValueAtXPos(X, ref m_CurrentXValue);
                    Ctrl.GetYValueAtYPos(Y, ref m_CurrentYValue);
                    if (OnRollZoomBoxingHandler != null)
                    {
                        OnRollZoomBoxingHandler(m_StartXValue, m_StartYValue,
                                                m_CurrentXValue, m_CurrentYValue);
                    }
                    m_HostControl.Refresh();
                }
                if ((m_State == ToolStates.Rolling) ||
                    (m_State == ToolStates.StartRolling))
                {
                    double RangeY = 1.0;
                    double RangeX = 1.0;
                    double UnitsPerPixelY = 0.0;
                    double UnitsPerPixelX = 0.0;

                    ICurveControl Ctrl = m_HostControl as ICurveControl;
                    int X = e.X;
                    int Y = e.Y;
                    // This fires on every move event while the state is still StartRolling. If the
                    // first events repeat the press position, it can fire more than once before
                    // rolling begins.
                    if (m_State == ToolStates.StartRolling)
                    {
                        if (OnStartRollHandler != null)
                        {
                            OnStartRollHandler();
                        }
                    }
                    // Repeated move events at the same position are ignored. m_LastX and m_LastY
                    // start at the press point, so an event at the press position does not switch
                    // the tool to Rolling.
                    if ((m_LastX != X) || (m_LastY != Y))
                    {
                        m_LastX = X;
                        m_LastY = Y;
                        // The roll stays live only strictly inside these bounds. Horizontally they
                        // come from Location and Width, and vertically from the draw area top and
                        // Height. Any move outside them ends the roll through the drag-drop branch
                        // below.
                        if ((m_LastX > Location.X) &&
                            (m_LastX < Location.X + Width) &&
                            (m_LastY > m_DrawAreaY) &&
                            (m_LastY < m_DrawAreaY + Height))
                        {

                            m_State = ToolStates.Rolling;
                            // On the first rolling move, m_Left through m_Bottom still hold the
                            // values just read by GetLimits, so they are not pushed back to the
                            // control. On later moves they are re-applied before the new offset is
                            // worked out.
                            if (!m_FirstRollMove)
                            {
                                Ctrl.SetLimitsOnSelectedCurve(m_Left, m_Right, 
                                                              m_Top, m_Bottom);
                            }
                            m_FirstRollMove = false;
                            Control TheControl = Ctrl as Control;
                            if (TheControl != null)
                            {
                                RangeY = m_Bottom - m_Top;
                                RangeX = m_Right - m_Left;
                                // Pixel movement is turned into axis units with the current range,
                                // so a drag feels the same at any zoom. For example, with a range
                                // of 100 units across a 200 pixel wide draw area, each pixel is
                                // 0.5 units, and a 10 pixel drag right gives a ValueX of 5. If the
                                // draw area width or height is zero, the division gives infinity
                                // or NaN.
                                UnitsPerPixelX = RangeX / m_DrawAreaWidth;
                                UnitsPerPixelY = RangeY / m_DrawAreaHeight;
                            }
                            double ValueX = UnitsPerPixelX * (e.X - m_Anchor.X);
                            double ValueY = UnitsPerPixelY * (e.Y - m_Anchor.Y);
                            if (e.Y != m_Anchor.Y)
                            {
                                // The offset is subtracted so the plotted data follows the mouse.
                                // Moving down makes e.Y grow and ValueY positive, so Top and
                                // Bottom both drop by the same amount and the range is kept. Y
                                // always rolls, while X rolls only when RollInXDirection is set.
                                m_Top = m_Top - ValueY;
                                m_Bottom = m_Bottom - ValueY;
                            }
                            if (m_RollInXDirection)
                            {
                                if (e.X != m_Anchor.X)
                                {
                                    m_Left = m_Left - ValueX;
                                    m_Right = m_Right - ValueX;
                                }
                            }
                            // The anchor follows the mouse after every applied move, so each
                            // ValueX and ValueY is the step since the last event rather than the
                            // total since the press.
                            m_Anchor.Y = e.Y;
                            m_Anchor.X = e.X;
                            if (m_ZoomInYPan)
                            {
                                // With ZoomInYPan, the bottom is pinned to its value at the press,
                                // so a vertical drag moves only Top and stretches or shrinks the
                                // range instead of panning it. For example, with a start of Top 0
                                // and Bottom 100 and a ValueY of 10, Top becomes -10 and Bottom
                                // goes back to 100. The next move's units per pixel is then worked
                                // out from this new range.
                                m_Bottom = m_StartBottom;
                            }
                            Ctrl.SetLimitsOnSelectedCurve(m_Left, m_Right, 
                                                          m_Top, m_Bottom);
                            if (OnRollZoomLimitsChangingHandler != null)
                            {
                                OnRollZoomLimitsChangingHandler(m_Left, m_Right, 
                                                                m_Top, m_Bottom);
                            }
                            m_HostControl.Refresh();
                        }
                        else
                        {
                            // Leaving the bounds restores the limits saved at the press, so a drag
                            // out of the plot does not leave it rolled. The tool then goes Idle
                            // before the drag starts.
                            Ctrl.SetLimitsOnSelectedCurve(m_StartLeft, m_StartRight, 
                                                          m_StartTop, m_StartBottom);
                            m_State = ToolStates.Idle;
                            m_HostControl.Refresh();
                            // It moved outside the boundaries of the 
                            // drawing area, so set up to do a drag drop
                            bool RetVal = true;
                            // A BeforeDragDrop handler can veto the drag by returning false.
                            // DoDragDrop does not return until the drag ends. m_DataDelivery is
                            // only filled when the selected curve had a data vector at the press.
                            if (OnBeforeDragDropHandler != null)
                            {
                                RetVal = OnBeforeDragDropHandler(m_DataDelivery);
                            }
                            if (RetVal)
                            {
                                m_HostControl.DoDragDrop(m_DataDelivery, 
                                    DragDropEffects.Copy | DragDropEffects.Move);
                            }
                        }
                    }
                }
            }
            else if ((m_State == ToolStates.Idle) ||
                     (m_State == ToolStates.UseBox))
            {
                if(OnCurrentPositionHandler != null)
                {
                    ICurveControl Ctrl = m_HostControl as ICurveControl;
                    if(Ctrl != null)
                    {
                        double X = 0.0;
                        double Y = 0.0;
                        Ctrl.GetXValueAtXPos(e.X, ref X);
                        Ctrl.GetYValueAtYPosMouseOver(e.Y, ref Y);
                        OnCurrentPositionHandler(X, Y);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// This method determines how a pointer tool handles mouse up
        /// </summary>
        /// <param name="e">Event arguments that contain the status of the mouse button and mouse position information</param>
        public bool MouseUpEvent(MouseEventArgs e)
        {
            if (m_Grafx != null)
            {
                m_Grafx.Dispose();
            }
            m_Grafx = m_HostControl.CreateGraphics();

            if (e.Button == MouseButtons.Left)
            {
                if (m_State == ToolStates.Boxing)
                {
                    // Only do the ZOOM if you ACTUALLY boxed something.
                    if ((Math.Abs(m_CurrentPoint.X - m_Anchor.X) > 5) ||
                        (Math.Abs(m_CurrentPoint.Y - m_Anchor.Y) > 5))
                    {
                        m_State = ToolStates.UseBox;
                    }
                    else
                    {
                        m_State = ToolStates.Idle;
                        if (OnRollZoomBoxingCancelledHandler != null)
                        {
                            OnRollZoomBoxingCancelledHandler();
                        }
                    }
                }
                else if (m_State == ToolStates.Rolling)
                {
                    // The final limits are reported only after at least one rolling move. A press
                    // near a curve that is released without moving ends in StartRolling and raises
                    // nothing.
                    m_State = ToolStates.Idle;
                    if (OnRollZoomLimitsUpdateHandler != null)
                    {
                        OnRollZoomLimitsUpdateHandler(m_Left, m_Right, m_Top, m_Bottom);
                    }
                }
                else if (m_State == ToolStates.StartRolling)
                {
                    m_State = ToolStates.Idle;
                }
                m_HostControl.Refresh();
            }
            // The drag payload is dropped on every mouse up, whatever the button, so the next roll
            // builds a fresh one.
            if (m_DataDelivery != null)
            {
                m_DataDelivery = null;
            }
            return true;
        }

        /// <summary>
        /// This method is called if the mouse leaves the control's area.  I am building this
        /// mostly to handle drag outside the control.  It can also handle a leave event.
        /// </summary>
        public bool MouseLeaveEvent()
        {
            // Only an active roll turns into a drag-drop when the mouse leaves. Unlike the
            // move-out path, the limits are not reset to their start values here.
            if (m_State == ToolStates.Rolling)
            {
                ICurveControl Ctrl = m_HostControl as ICurveControl;
                Ctrl.DrawReversible = false;
                Ctrl.DrawSelected();
                m_State = ToolStates.Idle;
                // Now put it out as a drag drop
                // It moved outside the boundaries of the 
                // drawing area, so set up to do a drag drop
                bool RetVal = true;
                if (OnBeforeDragDropHandler != null)
                {
                    RetVal = OnBeforeDragDropHandler(m_DataDelivery);
                }
                if (RetVal)
                {
                    m_HostControl.DoDragDrop(m_DataDelivery, 
                        DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
            return true;
        }

        /// <summary>
        /// This property returns the tools current ToolType to the caller
        /// </summary>
        public DisplayToolTypes ToolType
        {
            get { return DisplayToolTypes.ToolRollZoom; }
        }

        /// <summary>
        /// This method allows you to select something.
        /// </summary>
        public void SelectionChanged()
        {
        }

        /// <summary>
        /// This returns a flag to tell you if a Mouse down is pending,
        /// which is the case while a selected box is waiting to be used.
        /// </summary>
        public bool HasPendingMouseDown
        {
            get
            {
                bool RetVal = false;
                // A finished box waits for the next press, which either uses it or cancels it.
                if (m_State == ToolStates.UseBox)
                {
                    RetVal = true;
                }
                return RetVal;
            }
        }

        /// <summary>
        /// This method gets a set of ranges between two value pairs
        /// This method is here to give scaled tools a chance to set the
        /// vertical range. 
        /// </summary>
        public void GetToolRangeForScale(double LeftValue, double RightValue, 
                                         ref double TopValue, ref double BottomValue)
        {
        }
    }
}
