/*
 * Turns left-button mouse gestures on a curve display host into box-zoom requests, panning
 * ("rolling") of the selected curve's limits, and drag-and-drop of the curve's data. A ToolStates
 * value carries the gesture across the mouse down, move and up handlers: the box path runs Idle,
 * Boxing, UseBox and back to Idle, and the roll path runs Idle, StartRolling, Rolling and back to
 * Idle. The host is set through HostControlRZ, and the mouse handlers use it as an ICurveControl
 * for its draw area, limits and pixel-to-value conversion. Results go out through events, in
 * draw-area pixels for a zoom region and in data units for limits, box corners and cursor
 * position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DisplayBaseItems;
using DisplayInterfaces;
using DataVectorOperations;

namespace Display2DTools
{
  public class BaseRollZoomTool : IDisplaySpecialEvents
  {
    /// <summary>
    /// Gesture state shared by all mouse handlers; UseBox means a finished box is on screen,
    /// waiting for a click inside it (zoom) or outside it (cancel).
    /// </summary>
    private enum ToolStates
        {
            Idle,
            Boxing,
            UseBox,
            StartRolling,
            Rolling
        }

    public delegate void RollZoomLimitsUpdateHandler(double Left,
        double Right, double Top, double Bottom);

    /// <summary>
    /// Pixel edges of the confirmed box, relative to the draw area's origin rather than the host
    /// control's.
    /// </summary>
    public delegate void RollZoomRegionUpdateHandler(int Left, int Right,
        int Top, int Bottom);

    public delegate void RollZoomBoxingHandler(double StartX,
        double StartY, double CurrentX, double CurrentY);

    public delegate void RollZoomBoxingCancelledHandler();

    public delegate void RollZoomLimitsChangingHandler(double Left,
        double Right, double Top, double Bottom);

    public delegate void CurrentPositionHandler(double X, double Y);

    public delegate void StartRollHandler();

    /// <summary>
    /// Returning false stops the drag-and-drop that would otherwise start with the given delivery.
    /// </summary>
    public delegate bool BeforeDragDropHandler(DataObjectDelivery
        DataDelivery);

    public delegate void DoubleClickHandler();

    // Private fields
    private UserControl m_HostControl;
    /// <summary>
    /// Outline pen for the rubber-band box, rebuilt whenever DrawColorRZ changes.
    /// </summary>
    private Pen m_DrawPen;
    private Color m_DrawColor = Color.Black;
    private Color m_BackgroundColor = Color.White;
    private Color m_FillColor = Color.Red;
    /// <summary>
    /// Graphics for the host, recreated on each mouse event, on host assignment and on
    /// deactivation, with the previous one disposed first.
    /// </summary>
    private Graphics m_Grafx;
    /// <summary>
    /// True until the first roll move that changes state to Rolling, so that move does not re-apply
    /// limits before panning.
    /// </summary>
    private bool m_FirstRollMove;
    private bool m_ControlActive;
    private bool m_RollInXDirection;
    /// <summary>
    /// While boxing this is the fixed first corner; while rolling it is the previous pointer
    /// position, moved after each step so each pan is incremental.
    /// </summary>
    private Point m_Anchor;
    /// <summary>
    /// Second box corner, clamped to the draw area by MouseMoveEventRZ.
    /// </summary>
    private Point m_CurrentPoint;
    private ToolStates m_State;
    /// <summary>
    /// Working limits changed by rolling and pushed to the selected curve on each move.
    /// </summary>
    private double m_Left;
    private double m_Right;
    private double m_Top;
    private double m_Bottom;
    /// <summary>
    /// Snapshot of the limits taken at roll start; restored when the pointer leaves the roll
    /// bounds, and the source of the pinned bottom in ZoomInYPan mode.
    /// </summary>
    private double m_StartLeft;
    private double m_StartRight;
    private double m_StartTop;
    private double m_StartBottom;
    /// <summary>
    /// Data values of the box's anchor and current corners, refreshed on each boxing move and
    /// returned by GetBoxRanges.
    /// </summary>
    private double m_StartXValue;
    private double m_StartYValue;
    private double m_CurrentXValue;
    private double m_CurrentYValue; 
    private bool m_AllowRoll = true;

    /// <summary>
    /// Draw-area rectangle in host pixels, fetched from the host on mouse down; used for clamping,
    /// for converting to relative pixels and for units-per-pixel scaling.
    /// </summary>
    private int m_DrawAreaX;
    private int m_DrawAreaY;
    private int m_DrawAreaWidth;
    private int m_DrawAreaHeight;

    /// <summary>
    /// Last pointer position seen while rolling; moves that report the same position are ignored.
    /// </summary>
    private int m_LastX;
    private int m_LastY;
    /// <summary>
    /// Width and height set through WidthRZ/HeightRZ, used as the extent of the roll bounds check.
    /// </summary>
    private int m_Width;
    private int m_Height;

    private Point m_Location = new Point(0, 0);
    /// <summary>
    /// Payload for drag-and-drop, built on mouse down over a curve and cleared on every mouse up.
    /// </summary>
    private DataObjectDelivery m_DataDelivery;
    /// <summary>
    /// When true, rolling keeps the bottom limit at its start value, so a vertical drag changes the
    /// y span instead of shifting it.
    /// </summary>
    private bool m_ZoomInYPan;

    public event RollZoomRegionUpdateHandler       OnRollZoomRegionUpdateHandler;
    public event RollZoomLimitsUpdateHandler       OnRollZoomLimitsUpdateHandler;
    public event RollZoomBoxingHandler            OnRollZoomBoxingHandler;
    public event RollZoomBoxingCancelledHandler    OnRollZoomBoxingCancelledHandler;
    public event CurrentPositionHandler            OnCurrentPositionHandler;
    public event StartRollHandler                  OnStartRollHandler;
    public event BeforeDragDropHandler             OnBeforeDragDropHandler;
    public event DoubleClickHandler                OnDoubleClickHandler;
    public event RollZoomLimitsChangingHandler     OnRollZoomLimitsChangingHandler;

    public BaseRollZoomTool()
    {
        m_DrawPen = new Pen(m_DrawColor);
    }

    /// <summary>
    /// True only while a released box larger than 5 pixels waits for confirmation.
    /// </summary>
    public  bool IsBoxSelected
    {
      get{
        bool retVal = false;

        if (m_State == ToolStates.UseBox)
        {
          retVal = true;
        }

        return retVal;
      }
    }

    /// <summary>
    /// Repaints the host, then drops any pending box or roll state.
    /// </summary>
    public void SetToIdleState()
    {
      m_HostControl.Refresh();
      m_State = ToolStates.Idle;
    }
    
    /// <summary>
    /// The corners come back as anchor and release point, not sorted: a box dragged from right to
    /// left gives XLeft greater than XRight. Returns false with all zeros unless a box is pending.
    /// </summary>
    public bool GetBoxRanges(out double XLeft, out double YLeft, 
      out double XRight, out double YRight)
    {
      bool retVal = false;

      XLeft = 0;
      YLeft = 0;
      XRight = 0;
      YRight = 0;

      if (m_State == ToolStates.UseBox)
      {
        XLeft  = m_StartXValue;
        YLeft  = m_StartYValue;
        XRight = m_CurrentXValue;
        YRight = m_CurrentYValue;
        retVal = true;
      }

      return retVal;
    }

    /// <summary>
    /// When false, rolling pans only vertically and the x limits never change.
    /// </summary>
    public bool RollInXDirection
    {
      get{
        return m_RollInXDirection;
      }
      set{
        m_RollInXDirection = value;
      }
    }

    /// <summary>
    /// When false, a left click near a curve starts a box instead of a roll.
    /// </summary>
    public bool AllowRoll
    {
      get{
        return m_AllowRoll;
      }
      set{
        m_AllowRoll = value;
      }
    }
    
    public bool ZoomInYPan
    {
      get{
        return m_ZoomInYPan;
      }
      set{
        m_ZoomInYPan = value;
      }
    }

    // IDisplaySpecialEvents Private Methods
    // These have the "RZ" suffix to distinguish from the 
    // interface methods

    protected bool ControlActiveRZ
    {
      get{
        return m_ControlActive;
      }
      // Deactivation gets a fresh Graphics and resets the state to Idle through EraseRZ,
      // discarding any box or roll in progress.
      set{
        m_ControlActive = value;

        if (!m_ControlActive)
        {
          if (m_Grafx != null)
            m_Grafx.Dispose();
          m_Grafx = m_HostControl.CreateGraphics();
          EraseRZ(m_Grafx);
        }
      }
    }

    /// <summary>
    /// Draws the box normalized to its top-left corner whatever the drag direction. Example: anchor
    /// (100,50) and current (40,80) draw a 60 by 30 rectangle at (40,50). Nothing is drawn unless
    /// the control is active and a box is being dragged or pending.
    /// </summary>
    protected bool DrawRZ(System.Drawing.Graphics dc)
    {
      if (m_ControlActive){
        if (m_State == ToolStates.UseBox ||
            m_State == ToolStates.Boxing)
        {
          int TempAnchorX = m_Anchor.X;
          if (m_CurrentPoint.X < TempAnchorX)
          {
            TempAnchorX = m_CurrentPoint.X;
          }

          int TempAnchorY = m_Anchor.Y;
          if (m_CurrentPoint.Y < TempAnchorY)
          {
            TempAnchorY = m_CurrentPoint.Y;
          }

          int Width = Math.Abs(m_Anchor.X - m_CurrentPoint.X);
          int Height = Math.Abs(m_CurrentPoint.Y - m_Anchor.Y);

          dc.DrawRectangle(m_DrawPen, 
            TempAnchorX, TempAnchorY, Width, Height);
        }
      }

      return true;
    }

    /// <summary>
    /// Draws nothing; it only returns the state to Idle, leaving the removal of the box to the
    /// host's next repaint.
    /// </summary>
    protected bool EraseRZ(System.Drawing.Graphics dc)
    {
      if (m_State != ToolStates.Idle)
      {
        m_State = ToolStates.Idle;
      }
      
      return true;
    }
    
    protected UserControl HostControlRZ
    {
      get{
        return m_HostControl;
      }
      // Replacing the host also replaces the cached Graphics, which is created from the new host.
      set{
        m_HostControl = value;

        if (m_HostControl != null)
        {
          if (m_Grafx != null)
            m_Grafx.Dispose();
          m_Grafx = m_HostControl.CreateGraphics();
        }
      }
    }

    protected int WidthRZ
    {
      get{
        return m_Width;
      }
      set{
        m_Width = value;
      }
    }

    protected int HeightRZ
    {
      get{
        return m_Height;
      }
      set{
        m_Height = value;
      }
    }

    protected Point LocationRZ
    {
      get{
        return m_Location;
      }
      set{
        m_Location = value;
      }
    }

    /// <summary>
    /// The old pen is disposed before the new colour's pen replaces it.
    /// </summary>
    public Color DrawColorRZ
    {
      get{
        return m_DrawColor;
      }
      set{
        m_DrawColor = value;
        m_DrawPen.Dispose();
        m_DrawPen = new Pen(m_DrawColor);
      }
    }

    public Color BackgroundColorRZ
    {
      get{
        return m_BackgroundColor;
      }
      set{
        m_BackgroundColor = value;
      }
    }

    public Color FillColorRZ
    {
      get{
        return m_FillColor;
      }
      set{
        m_FillColor = value;
      }
    }

    /// <summary>
    /// Reports every point as inside the tool.
    /// </summary>
    protected bool IsPointInToolRZ(int X, int Y)
    {
      return true;
    }

    /// <summary>
    /// Handles left clicks only, and only while the control is active. A click while a box is
    /// pending either confirms it (inside) or cancels it (outside). A click outside a pending box
    /// then falls through and starts a new gesture in the same call. A new gesture starts only
    /// inside the draw area, as a roll when the click is near a curve and rolling is allowed,
    /// otherwise as a box.
    /// </summary>
    protected bool MouseDownEventRZ(MouseEventArgs e)
    {
      bool retVal = true;

      if (m_ControlActive)
      {
        if (m_Grafx != null)
          m_Grafx.Dispose();
        m_Grafx = m_HostControl.CreateGraphics();

        if (e.Button == MouseButtons.Left)
        {
          bool CreateBox = true;
          ICurveControl theCurveControl = 
              m_HostControl as ICurveControl;
            // Draw area is fetched before any branch, since the relative-pixel conversion below
            // needs it.
            theCurveControl.GetDrawArea(ref m_DrawAreaX,
              ref m_DrawAreaY, ref m_DrawAreaWidth, ref m_DrawAreaHeight);

          if (m_State == ToolStates.UseBox)
          {
            int TempLeft = Math.Min(m_Anchor.X, m_CurrentPoint.X);
            int TempRight = Math.Max(m_Anchor.X, m_CurrentPoint.X);
            int TempTop = Math.Min(m_Anchor.Y, m_CurrentPoint.Y);
            int TempBottom = Math.Max(m_Anchor.Y, m_CurrentPoint.Y);

            // The containment test includes the box edges, using the normalized rectangle so drag
            // direction does not matter.
            if ((e.X >= TempLeft) && (e.X <= TempRight)
              && (e.Y >= TempTop) && (e.Y <= TempBottom))
            {
              bool UpdateZoomRegion = true;
              CreateBox = false;

              ICurveDisplayInterface theCurveDisplayInterface
                = theCurveControl.SelectedCurve as ICurveDisplayInterface;
              if (theCurveDisplayInterface != null)
              {
                if (theCurveDisplayInterface.DataVector != null)
                {
                  int NumPoints = 0;
                  double StartX = 0;
                  double EndX = 0;
                  // The box's left pixel becomes EndX and its right pixel StartX.
                  // StartRegionToEndRegion then fills NumPoints for that x range; fewer than 3
                  // points suppresses the zoom request, but the box is still cleared.
                  theCurveDisplayInterface.GetXValueAtXPos(TempLeft, ref EndX);
                  theCurveDisplayInterface.GetXValueAtXPos(TempRight, ref StartX);
                  VectorTools.StartRegionToEndRegion(
                    theCurveDisplayInterface.DataVector, ref StartX, ref EndX,
                    ref NumPoints);
                  if (NumPoints < 3)
                  {
                    UpdateZoomRegion = false;
                  }
                }
              }

              if (OnRollZoomRegionUpdateHandler != null)
              {
                if (UpdateZoomRegion)
                {
                  // Converts to draw-area-relative pixels. Example: TempLeft 120 with m_DrawAreaX
                  // 40 sends 80.
                  TempLeft -= m_DrawAreaX;
                  TempRight -= m_DrawAreaX;
                  TempTop -= m_DrawAreaY;
                  TempBottom -= m_DrawAreaY;

                  OnRollZoomRegionUpdateHandler(TempLeft, TempRight,
                        TempTop, TempBottom);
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

            // Reached after both confirm and cancel, so a pending box never survives a click.
            m_HostControl.Refresh();
            m_State = ToolStates.Idle;
          }

          if (CreateBox)
          {
            if (theCurveControl.IsPointInDrawArea(e.X, e.Y))
            {
              if (m_AllowRoll)
              {
                if (theCurveControl.IsPointNearCurve(e.X, e.Y))
                {
                  // Snapshot of the current limits, kept for the restore when the pointer leaves
                  // the roll bounds.
                  theCurveControl.GetLimits(
                    ref m_Left, ref m_Right, ref m_Top, ref m_Bottom);
                  m_StartLeft = m_Left;
                  m_StartRight = m_Right;
                  m_StartTop = m_Top;
                  m_StartBottom = m_Bottom;
                  m_FirstRollMove = true;
                  m_Anchor = new Point(e.X, e.Y);
                  m_State = ToolStates.StartRolling; 
                  ICurveDisplayInterface theCurveDisplayInterface
                    = theCurveControl.SelectedCurve as ICurveDisplayInterface;
                  if (theCurveDisplayInterface != null)
                  {
                    if (theCurveDisplayInterface.DataVector != null)
                    {
                      // The delivery carries the curve's DataHolder when it has one, otherwise its
                      // raw DataVector, with the host's parent as source.
                      m_DataDelivery  = 
                          new DataObjectDelivery();
                      if (theCurveDisplayInterface.DataHolder != null)
                      {
                        m_DataDelivery.DataObjects.Add(
                          theCurveDisplayInterface.DataHolder);
                      }
                      else
                      {
                        m_DataDelivery.DataObjects.Add(
                          theCurveDisplayInterface.DataVector);
                      }

                      m_DataDelivery.SourceObject = 
                        m_HostControl.Parent;

                      // Seeding the last position with the click point means a move event at the
                      // same spot does nothing.
                      m_LastX = m_Anchor.X;
                      m_LastY = m_Anchor.Y;

                      // Returns early only when the curve has data; a near-curve click without a
                      // DataVector still leaves the state at StartRolling with no delivery built.
                      return retVal;
                    }
                  }
                }
                else
                {
                  m_State = ToolStates.Boxing;
                  m_Anchor = new Point(e.X, e.Y);
                  m_CurrentPoint = new Point(e.X, e.Y);
                  theCurveControl.GetDrawArea(ref m_DrawAreaX,
                    ref m_DrawAreaY, ref m_DrawAreaWidth, ref m_DrawAreaHeight);
                  m_HostControl.Refresh();

                  return retVal;
                }
              }
              else
              {
                // With rolling disallowed, every click inside the draw area starts a box.
                m_State = ToolStates.Boxing;
                m_Anchor = new Point(e.X, e.Y);
                m_CurrentPoint = new Point(e.X, e.Y);
                theCurveControl.GetDrawArea(ref m_DrawAreaX,
                  ref m_DrawAreaY, ref m_DrawAreaWidth, ref m_DrawAreaHeight);
                m_HostControl.Refresh();
              }
            }
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Left-drag either grows the box or pans the curve; without a button it reports the cursor's
    /// data position while idle or while a box is pending.
    /// </summary>
    protected bool MouseMoveEventRZ(MouseEventArgs e)
    {
      if (m_Grafx != null)
        m_Grafx.Dispose();
      m_Grafx = m_HostControl.CreateGraphics();
      
      if (e.Button == MouseButtons.Left)
      { 
        if (m_State == ToolStates.Boxing)
        {
          int Xpos = e.X;
          int Ypos = e.Y;
          ICurveControl theCurveControl = 
              m_HostControl as ICurveControl;
          m_State = ToolStates.Boxing;

          // Clamps the box corner to the draw area. Example: m_DrawAreaX 40 and width 200 keep
          // Xpos within 40..239.
          if (Xpos < m_DrawAreaX)
              Xpos = m_DrawAreaX;
          if (Xpos >= m_DrawAreaX + m_DrawAreaWidth)
              Xpos = m_DrawAreaX + m_DrawAreaWidth - 1;

          if (Ypos < m_DrawAreaY)
              Ypos = m_DrawAreaY;
          if (Ypos >= m_DrawAreaY + m_DrawAreaHeight)
              Ypos = m_DrawAreaY + m_DrawAreaHeight - 1;

          m_CurrentPoint.X = Xpos;
          m_CurrentPoint.Y = Ypos;
          // Both corners are converted to data values on each move, so the boxing event and
          // GetBoxRanges always match the clamped box.
          theCurveControl.GetXValueAtXPos(m_Anchor.X, ref m_StartXValue);
          theCurveControl.GetYValueAtYPos(m_Anchor.Y, ref m_StartYValue);
          theCurveControl.GetXValueAtXPos(Xpos, ref m_CurrentXValue);
          theCurveControl.GetYValueAtYPos(Ypos, ref m_CurrentYValue);

          if (OnRollZoomBoxingHandler != null)
          {
            OnRollZoomBoxingHandler(m_StartXValue,
              m_StartYValue, m_CurrentXValue, m_CurrentYValue);
          }

          m_HostControl.Refresh();
        }

        if ((m_State == ToolStates.Rolling) ||
          (m_State == ToolStates.StartRolling))
        {
          ICurveControl theCurveControl = 
              m_HostControl as ICurveControl;
          int X = e.X;
          int Y = e.Y;
          double xRange = 1;
          double yRange = 1;
          double xMove = 0;
          double yMove = 0;

          // The start-roll event fires on each move while still StartRolling, which lasts until a
          // move lands inside the bounds.
          if (m_State == ToolStates.StartRolling)
          {
            if (OnStartRollHandler != null)
            {
              OnStartRollHandler();
            }
          }

          // See if anything has changed
          if ((m_LastX != X) || (m_LastY != Y))
          {
            m_LastX = X;
            m_LastY = Y;

            // Roll bounds are exclusive: x between LocationRZ.X and LocationRZ.X + WidthRZ, y
            // between m_DrawAreaY and m_DrawAreaY + HeightRZ.
            if (m_LastX > LocationRZ.X)
            {
              if ((m_LastX < LocationRZ.X + WidthRZ) &&
                  (m_LastY > m_DrawAreaY) && (m_LastY < m_DrawAreaY + HeightRZ))
              {
                m_State = ToolStates.Rolling;

                if (!m_FirstRollMove)
                {
                  theCurveControl.SetLimitsOnSelectedCurve(
                    m_Left, m_Right, m_Top, m_Bottom);
                }

                m_FirstRollMove = false;

                UserControl theUserControl = theCurveControl as UserControl;
                if (theUserControl != null)
                {
                  // Data units per pixel. Example: left 0, right 100 and a 200-pixel draw area
                  // give 0.5, so a 10-pixel drag right gives xMove 5 and subtracts 5 from both x
                  // limits, moving the view with the pointer.
                  xRange = (m_Right - m_Left) / m_DrawAreaWidth;
                  yRange = (m_Bottom - m_Top) / (m_DrawAreaHeight);
                }

                xMove = xRange * (e.X - m_Anchor.X);
                yMove = yRange * (e.Y - m_Anchor.Y);

                // A vertical drag shifts top and bottom by the same amount. Example: top 0, bottom
                // 40 and height 80 give 0.5 per pixel, so a 4-pixel drag down makes them -2 and
                // 38.
                if (e.Y != m_Anchor.Y)
                {
                  m_Top -= yMove;
                  m_Bottom -= yMove;
                }

                if (m_RollInXDirection)
                {
                  if (e.X != m_Anchor.X)
                  {
                    m_Left -= xMove;
                    m_Right -= xMove;
                  }
                }

                m_Anchor.Y = e.Y;
                m_Anchor.X = e.X;

                // Pinning the bottom after the shift means only the top moves, so a vertical drag
                // widens or narrows the y range.
                if (m_ZoomInYPan)
                {
                  m_Bottom = m_StartBottom;
                }

                theCurveControl.SetLimitsOnSelectedCurve(
                  m_Left, m_Right, m_Top, m_Bottom);

                //Let others  know of the movement
                if (OnRollZoomLimitsChangingHandler!= null)
                {
                  OnRollZoomLimitsChangingHandler(m_Left, m_Right,
                    m_Top, m_Bottom);
                }

                m_HostControl.Refresh();
                return true;
              }
            }

            // Pointer moved outside the roll bounds: the snapshot limits go back, the roll ends
            // and the drag-and-drop of the curve's data starts if a delivery exists and no handler
            // vetoes it.
            theCurveControl.SetLimitsOnSelectedCurve(
              m_StartLeft, m_StartRight, m_StartTop, m_StartBottom);

            m_State = ToolStates.Idle;
            m_HostControl.Refresh();

            // Start a drag/drop operation

              bool doDragDrop = m_DataDelivery != null;
              if (doDragDrop && OnBeforeDragDropHandler != null)
              {
                doDragDrop = OnBeforeDragDropHandler(m_DataDelivery);
              }
              if (doDragDrop)
              {
                m_HostControl.DoDragDrop(m_DataDelivery,
                    (DragDropEffects.Copy | DragDropEffects.Move));
              }
          }
        }
      }
      else // No button pressed so Idle
      {
        // Position tracking uses the mouse-over y conversion and needs a host that implements
        // ICurveControl.
        if ((m_State == ToolStates.Idle) || 
          (m_State == ToolStates.UseBox))
        {
          if (OnCurrentPositionHandler != null)
          {
            ICurveControl theCurveControl = m_HostControl as ICurveControl;
            if (theCurveControl != null)
            {
              double X = 0;
              double Y = 0;

              theCurveControl.GetXValueAtXPos(e.X, ref X);
              theCurveControl.GetYValueAtYPosMouseOver(e.Y, ref Y);

              OnCurrentPositionHandler(X, Y);
            }
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Ends the left-button gesture and repaints. Even with another button released, the
    /// drag-and-drop delivery is dropped.
    /// </summary>
    protected bool MouseUpEventRZ(MouseEventArgs e)
    {
      if (m_Grafx != null)
        m_Grafx.Dispose();
      m_Grafx = m_HostControl.CreateGraphics();
      
      if (e.Button == MouseButtons.Left)
      { 
        if (m_State == ToolStates.Boxing)
        {
          // A box becomes pending only if it spans more than 5 pixels in x or y. Example: a drag
          // of 4 by 3 pixels cancels and fires the cancelled event.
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
          // Notify parent we've changed limits so it can do
          // any special processing like threads for performance
          // improvement
          m_State = ToolStates.Idle;

          // The final limits are announced once, at release, unlike the changing event that fires
          // on every move.
          if (OnRollZoomLimitsUpdateHandler != null)
          {
            OnRollZoomLimitsUpdateHandler(m_Left, m_Right,
              m_Top, m_Bottom);
          }
        }
        else if (m_State == ToolStates.StartRolling)
        {
          // A click near a curve with no qualifying move ends here without any limits event.
          m_State = ToolStates.Idle;
        }

        m_HostControl.Refresh();
      }

      if (m_DataDelivery != null)
      {
        m_DataDelivery = null;
      }

      return true;
    }

    /// <summary>
    /// Leaving the host mid-roll restores normal drawing of the selected curve, ends the roll and
    /// starts drag-and-drop unless the handler vetoes it. The snapshot limits are not restored on
    /// this path.
    /// </summary>
    protected bool MouseLeaveEventRZ()
    {
      if (m_State == ToolStates.Rolling)
      {
        ICurveControl theCurveControl = 
            m_HostControl as ICurveControl;
        theCurveControl.DrawReversible = false;
        theCurveControl.DrawSelected();
        m_State = ToolStates.Idle;

        bool doDragDrop = true;
        if (OnBeforeDragDropHandler != null)
        {
          doDragDrop = OnBeforeDragDropHandler(m_DataDelivery);
        }
        if (doDragDrop)
        {
          m_HostControl.DoDragDrop(m_DataDelivery,
              (DragDropEffects.Copy | DragDropEffects.Move));
        }
      }

      return true;
    }

    /// <summary>
    /// Same condition as IsBoxSelected: with a box pending, the next mouse down is taken to confirm
    /// or cancel it.
    /// </summary>
    protected bool HasPendingMouseDownRZ
    {
      get{
        bool retVal = false;

        if (m_State == ToolStates.UseBox)
        {
          retVal = true;
        }

        return retVal;
      }
    }

    /// <summary>
    /// Returns true only when a double-click handler is subscribed.
    /// </summary>
    public bool DoubleClickEvent(MouseEventArgs e, System.Drawing.Graphics dc)
    {
      bool retVal = false;

      if (OnDoubleClickHandler != null)
      {
        retVal = true;
        OnDoubleClickHandler();
      }

      return retVal;
    }
  }
}
