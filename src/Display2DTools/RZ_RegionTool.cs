using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using DisplayInterfaces;
using DataVectorInterfaces;
using DataVectorOperations;
using NorleriaUtilities; 

using DisplayBaseItems;
using Display2DControls;

namespace Display2DTools
{
  /// <summary>
  /// This class is used to access the region of a curve between two limits.
  /// </summary>
  [DisplayPlugin]
  public class RZ_RegionTool : BaseRollZoomTool, IDrawingToolInterface

  {
    /// <summary>
    /// PointInRegion drags the whole band and keeps its width.
    /// </summary>
    public enum PointControlStates : int
    {
      PointNotInControl = 0,
      PointInMainLeft,
      PointInMainRight,
      PointInRegion,
    }

    /// <summary>
    /// Values are data-space x coordinates, converted from the edge pixels on each drag step.
    /// </summary>
    public delegate void RegionChangedHandler(IDataVector DataVector, double XLeft, double XRight);

    /// <summary>
    ///This is an event that calls subscribers when the displayed region has changed.
    /// The subscribers will need to recompute the region for comparing.
    /// </summary>
    public event RegionChangedHandler OnRegionChangedHandler;

    public delegate void RegionChangeCompleteHandler(IDataVector DataVector, double XLeft, double XRight);
    /// <summary>
    ///This is an event that calls subscribers when the user has released the mouse button and the Changed event
    ///would have pulled and reported the needed region.
    /// </summary>
    public event RegionChangeCompleteHandler OnRegionChangeCompleteHandler;

    private UserControl m_HostControl;
    private int m_Width;
    private int m_Height;
    private System.Drawing.Graphics m_Grafx;
    private System.Drawing.Point m_Location = new System.Drawing.Point(0, 0);
    private System.Drawing.Color m_DrawColor = System.Drawing.Color.Black;
    private System.Drawing.Color m_BackgroundColor = System.Drawing.Color.White;
    private System.Drawing.Color m_FillColor = System.Drawing.Color.LightGray;
    /// <summary>
    /// Alpha of the fill colour, where 0 is transparent and 255 is opaque. Color.FromArgb throws
    /// for values outside 0..255, and the setter passes the value straight in.
    /// </summary>
    private int m_FillTransparency = 112;
    private Pen m_DrawPen;
    private Pen m_FillPen;
    private Brush m_FillBrush;
    private bool m_ControlActive = false;
    private bool m_ValidPoints = false;
    /// <summary>
    /// Mouse distance from each edge at mouse-down. A region drag applies both offsets so the width
    /// stays constant.
    /// </summary>
    private int m_XPosLeftOffset;
    private int m_XPosRightOffset;
    private int m_LastXPos;
    private int m_ActiveYPos = 0;
    private int m_ActiveHeight = 0;
    private int m_LeftPosition = 330;
    private int m_RightPosition = 360;
    private double m_LeftXValue = 0.0;
    private double m_RightXValue = 0.0;
    private bool m_PeaksUp = true;

    private PointControlStates m_PointState = PointControlStates.PointNotInControl;
    private const int FLAGTYPE_LEFT = 1;
    private const int FLAGTYPE_RIGHT = 2;
    private const int FLAGTYPE_BOTH = (FLAGTYPE_LEFT | FLAGTYPE_RIGHT);
    private const int FLAG_HEIGHT = 19;
    private const int FLAG_WIDTH = 9;
    private const int FLAGTYPE_UP = 4;
    private const int FLAGTYPE_DOWN = 8;
    /// <summary>
    /// Pixels by which each flag triangle is moved toward the inside of the region. The staff stays
    /// on the edge, while hit testing and dragging use the shifted position.
    /// </summary>
    private int m_FlagOffset = 0;
    private const int FLAGDISTANCEFROMTOP = 19;
    /// <summary>
    /// Equals FLAG_HEIGHT - FLAG_WIDTH. A downward flag's centre row sits 10 pixels above the
    /// bottom, an upward one 19 below the top.
    /// </summary>
    private const int FLAGDISTANCEFROMBOTTOM = -10;


    /// <summary>
    /// The fill pen and brush use the fill colour with m_FillTransparency as alpha, so the curve
    /// stays visible under the band.
    /// </summary>
    public RZ_RegionTool() : base()
    {
      Color FillColor = Color.FromArgb(m_FillTransparency, m_FillColor);
      m_DrawPen = new Pen(m_DrawColor);
      m_FillPen = new Pen(FillColor);
      m_FillBrush = new SolidBrush(FillColor);
    } //End of constructor RZ_RegionTool

    public int FillTransparency
    {
      get { return m_FillTransparency; }
      // Pen and brush are rebuilt because the alpha is baked into them. The old ones are disposed
      // first.
      set
      {
        m_FillTransparency = value;
        Color FillColor = Color.FromArgb(m_FillTransparency, m_FillColor);
        m_FillPen.Dispose();
        m_FillPen = new Pen(FillColor);
        m_FillBrush.Dispose();
        m_FillBrush = new SolidBrush(FillColor);
      }
    } //End of property FillTransparency

    public int FlagOffset
    {
      get { return m_FlagOffset; }
      set { m_FlagOffset = value;}
    } //End of property FlagOffset

    /// <summary>
    /// Flags span the whole draw area height and are attached at its top or bottom depending on
    /// PeaksUp.
    /// </summary>
    private bool DrawRegionTool(Graphics dc, bool PeaksUp, bool DrawLeftFlag, bool DrawRightFlag)
    {
      int nVertDir = 0;

      if (PeaksUp == true)
        nVertDir = FLAGTYPE_UP;
      else
        nVertDir = FLAGTYPE_DOWN;

      int Top = m_ActiveYPos;
      int Bottom = m_ActiveYPos + m_ActiveHeight;

      if(DrawLeftFlag)
      {
        // Each flag carries its own side bit: the left one points left and the right one points
        // right, both away from the region.
        DrawFlag(dc, m_LeftPosition, m_FlagOffset, Top, Bottom, FLAGTYPE_LEFT|nVertDir, nVertDir);
      }
      if(DrawRightFlag)
      {
        DrawFlag(dc, m_RightPosition, m_FlagOffset, Top, Bottom, FLAGTYPE_RIGHT|nVertDir, nVertDir);
      }
      return true;
    } //End of method DrawRegionTool

    /// <summary>
    /// This will add a colored region to the display
    /// </summary>
    /// <param name="dc">The graphics device to display the tool in.</param>
    /// <returns>True when the region was drawn.</returns>
    private bool DrawFillTool(Graphics dc)
    {
      int Top = m_ActiveYPos;
      int Bottom = m_ActiveYPos + m_ActiveHeight;
      this.FillRegionBetween(dc, m_LeftPosition, m_RightPosition, Top, Bottom);
      return true;
    } //End of method DrawFillTool

    /// <summary>
    /// Same staff-and-triangle shape as the peak tool's flag: 17 rows, starting 19 wide on the
    /// centre row and 2 pixels narrower per row outward.
    /// </summary>
    private bool DrawFlag(Graphics dc, int XPos, int FlagOffset, int YMin, int YMax, int FlagType, int vertDir)
    {
      int length;
      int HorzMult;
      int i;
      int HorzAdjust;
      int vertDispl;

      if((FlagType & FLAGTYPE_RIGHT) == 0)
      {
        HorzMult = -1;
        HorzAdjust = 2;
        length = -FLAG_HEIGHT;
      }
      else
      {
        HorzMult = 1;
        HorzAdjust = -2;
        length = +FLAG_HEIGHT;
      }
      int VertSign = 1;
      if ((FlagType & FLAGTYPE_DOWN) != 0)
      {
        int Temp = YMin;
        YMin = YMax;
        YMax = Temp;
        VertSign = -1;
        vertDispl = GetVertFlagDispl(false);
      }
      else
      {
        vertDispl = GetVertFlagDispl(true);
      }

      // The staff is drawn at the true edge before FlagOffset shifts XPos, so only the triangle
      // moves inward. An upward flag's staff runs from YMin + 9 to the bottom; a downward one's
      // starts at the bottom edge.
      dc.DrawLine(m_DrawPen, XPos, YMin + vertDispl + (VertSign*FLAGDISTANCEFROMBOTTOM), XPos, YMax);
      // The left flag moves right and the right flag moves left, so both move toward the inside.
      if((FlagType & FLAGTYPE_RIGHT) == 0)
      {
        XPos += FlagOffset;
      }
      else
      {
        XPos -= FlagOffset;
      }


      dc.DrawLine(m_DrawPen, XPos + HorzMult, YMin + vertDispl, XPos + length + HorzMult, YMin + vertDispl);
      for(i = 0; i < FLAG_WIDTH; i++)
      {
        dc.DrawLine(m_DrawPen, XPos + HorzMult, YMin + vertDispl + VertSign*i, XPos + length + HorzMult, YMin + vertDispl + VertSign*i);
        dc.DrawLine(m_DrawPen, XPos + HorzMult, YMin + vertDispl - VertSign*i, XPos + length + HorzMult, YMin + vertDispl - VertSign*i);
        length += HorzAdjust;
      }
      return true;
    } //End of method DrawFlag

    private int GetVertFlagDispl(bool bUp)
    {
      if (!bUp)
        return FLAGDISTANCEFROMBOTTOM;
      return FLAGDISTANCEFROMTOP;
    } //End of method GetVertFlagDispl

    private bool FillRegionBetween(Graphics dc, int XStart, int XEnd, int Top, int Bottom)
    {
      bool bRetValue = false;


      // Edges may arrive in either order, so they are sorted to keep the rectangle width
      // non-negative.
      if(XStart > XEnd)
      {
        int XTemp = XStart;
        XStart = XEnd;
        XEnd = XTemp;

      }
      // The fill covers XStart+1 to XEnd-1, leaving both staff lines unpainted. E.g. edges 330 and
      // 360 give a fill 29 pixels wide starting at 331.
      XStart++;

      dc.FillRectangle(m_FillBrush, XStart, Top, XEnd - XStart, Bottom - Top);

      return bRetValue;
    } //End of method FillRegionBetween

    private bool PointInFlag(int XPos, int YPos, int XFlag, int YFlagMin, int YFlagMax, int FlagType)
    {
      bool bRetValue = false;
      bool bFound = false;
      int i;

      int HorzMult, length, XCheck;
      int YFlagBase, YFlagDisplacement, Shrink = 0;


      bFound = false;
      if((FlagType & FLAGTYPE_UP) != 0)
      {
        YFlagDisplacement = GetVertFlagDispl(true);
        YFlagBase = YFlagMin + YFlagDisplacement;
      }
      else
      {
        YFlagDisplacement = GetVertFlagDispl(false);
        YFlagBase = YFlagMax + YFlagDisplacement;
      }
      for(i = -FLAG_WIDTH; i <= FLAG_WIDTH; i++)
      {
        if(i + YFlagBase + m_ActiveYPos == YPos)
        {
          bFound = true;
          Shrink = Math.Abs(i);
        }
      }
      if(bFound)
      {
        length = FLAG_HEIGHT - Shrink*2;
        XCheck = XFlag;
        if((FlagType & FLAGTYPE_RIGHT) == 0)
        {
          HorzMult = -1;
        }
        else
        {
          HorzMult = 1;
        }
        for(i = 0; i < length; i++)
        {
          if(XCheck == XPos)
          {
            bRetValue = true;
          }
          XCheck += HorzMult;
        }
        if((FlagType & FLAGTYPE_BOTH) == FLAGTYPE_BOTH)
        {
          HorzMult = 1;
          XCheck = XFlag;
          for(i = 0; i < length; i++)
          {
            if(XCheck == XPos)
            {
              bRetValue = true;
            }
            XCheck += HorzMult;
          }
        }
      }
      return bRetValue;
    } //End of method PointInFlag

    /// <summary>
    /// Only X is tested, so any click between the edges, inclusive, counts at any height.
    /// </summary>
    private bool PointInRegion(int XPos, int YPos)
    {
      bool bRetValue = false;

      int XMin = Math.Min(m_LeftPosition, m_RightPosition);
      int XMax = Math.Max(m_LeftPosition, m_RightPosition);
      if(XPos >= XMin && XPos <= XMax)
      {
        bRetValue = true;
      }
      return bRetValue;
    } //End of method PointInRegion

    /// <summary>
    /// Flags are tested before the region, so a click on a triangle that FlagOffset has moved
    /// inside the band grabs that edge rather than the whole region. The flag positions passed in
    /// include FlagOffset to match where DrawFlag puts the triangles.
    /// </summary>
    private bool GetControlForMove(bool PeaksUp, int XPos, int YPos, ref PointControlStates PointState)
    {
      bool bRetValue = false;
      int nVertDir = 0;

      PointState = PointControlStates.PointNotInControl;
      
      if(PeaksUp == true)
        nVertDir = FLAGTYPE_UP;
      else
        nVertDir = FLAGTYPE_DOWN;

      if(PointInFlag(XPos, YPos, m_LeftPosition + m_FlagOffset, 0, this.Height, FLAGTYPE_LEFT | nVertDir))
      {
        PointState = PointControlStates.PointInMainLeft;
        bRetValue = true;
      }
      else if(PointInFlag(XPos, YPos, m_RightPosition - m_FlagOffset, 0, this.Height, FLAGTYPE_RIGHT | nVertDir))
      {
        PointState = PointControlStates.PointInMainRight;
        bRetValue = true;
      }
      else if(PointInRegion(XPos, YPos))
      {
        PointState = PointControlStates.PointInRegion;
        bRetValue = true;
      }

      return bRetValue;
    } //End of method GetControlForMove

    /// <summary>
    /// This will get the starting displayed information from an external controlling source.
    /// </summary>
    /// <param name="LeftXValue">The starting left side value.</param>
    /// <param name="RightXValue">The starting right side value.</param>
    public void SetInitialValues(double LeftXValue, double RightXValue)
    {
      m_LeftXValue = LeftXValue;
      m_RightXValue = RightXValue;
      m_ValidPoints = true;
      if (m_HostControl != null)
      {
        m_HostControl.Refresh();
      }
    } //SetInitialValues

    /// <summary>
    /// Gets/Sets the active flag for the control.
    /// </summary>
    public bool ControlActive
    {
      get { return m_ControlActive;}
      set
      {
        m_ControlActive = value;
        if (!m_ControlActive)
        {
          if (m_Grafx != null)
          {
              m_Grafx.Dispose();
          }
          m_Grafx = m_HostControl.CreateGraphics();
          Erase(m_Grafx);
        }
        ControlActiveRZ = value;
      }
    } // End of property ControlActive

    /// <summary>
    /// This property determines whether the tool only operates on a portion of the 
    /// drawing space or the whole space.
    /// </summary>
    public bool ToolUsesWholeSurface
    {
      get
      {
        return false;
      }
    } // End of ToolUsesWholeSurface

    /// <summary>This method clones the state of the object and creates a new object
    /// containg the identical information that was in the original.</summary>
    /// <param name="ToolObject">The new object that will become a copy of the original.</param>
    /// <returns>True if the object was succesfully cloned.</returns>
    public bool CloneTo(out IDrawingToolInterface ToolObject)
    {
      ToolObject = new RZ_RegionTool();
      return CopyTo(ToolObject);
    } //End of method CloneTo

    /// <summary>
    /// This method takes the current data in a class and copies it to the new object passed in.
    /// </summary>
    /// <param name="ToolObject">The object to which the parameters will be copied.</param>
    /// <returns>True if the parameters were successfully copied.</returns>
    public bool CopyTo(IDrawingToolInterface ToolObject)
    {
      // Only colours are copied. Transparency, FlagOffset, edge values and event subscribers are
      // not.
      ToolObject.BackgroundColor = this.BackgroundColor;
      ToolObject.DrawColor = this.DrawColor;
      ToolObject.FillColor = this.FillColor;

      return true;
    }//End of method CopyTo

    /// <summary>
    ///  This method will cause the markers to be redrawn on the screen.
    /// </summary>
    /// <param name="dc">The graphics device to draw the tool on.</param>
    /// <returns>True if drawing was successfull.</returns>
    public bool Draw(Graphics dc)
    {
      if (m_ControlActive)
      {
        if (m_ValidPoints == true)
        {
          // Only the vertical extent of the draw area is kept. The x origin and width are read
          // into locals and dropped.
          ICurveControl CurveControl = this.m_HostControl as ICurveControl;
          if (CurveControl != null)
          {
            int XPos = 0;
            int XSize = 0;
            CurveControl.GetDrawArea(ref XPos, ref m_ActiveYPos, ref XSize, ref m_ActiveHeight);
            CurveControl.GetXPosAtXValue(m_LeftXValue, ref m_LeftPosition);
            CurveControl.GetXPosAtXValue(m_RightXValue, ref m_RightPosition);
          }
          // The fill is drawn first so the flags are painted over it.
          DrawFillTool(dc);
          DrawRegionTool(dc, m_PeaksUp, true, true);
        }
        DrawRZ(dc);
      }
      return true;
    } // End of method Draw

    /// <summary>
    /// This method allows a tool to erase itself from the control on which it is operating.
    /// </summary>
    /// <param name="dc">The graphics context to erase from.</param>
    /// <returns>True if the erase method was sucessful.</returns>
    public bool Erase(Graphics dc)
    {
      if (m_ValidPoints == true)
      {
        m_HostControl.Refresh();
        m_ValidPoints = false;
      }
      EraseRZ(dc);
      return(true);
    } //End of method Erase

    /// <summary>
    /// Sets/Gets the control on which the drawing will take place.
    /// </summary>
    public UserControl HostControl
    {
      get { return m_HostControl;}
      set 
      { 
        m_HostControl = value;
        if(m_HostControl != null)
        {
          if (m_Grafx != null)
          {
              m_Grafx.Dispose();
          }
          m_Grafx = m_HostControl.CreateGraphics();
        }
        HostControlRZ = value;
      }
    } // End of property HostControl

    /// <summary>
    /// Gets/Sets the width of the tool.
    /// </summary>
    public int Width
    {
      get { return m_Width;}
      set { m_Width = value; WidthRZ = value;}
    } //End of property Width

    /// <summary>
    /// Gets/Sets the height of the tool.
    /// </summary>
    public int Height
    {
      get { return m_Height;}
      set { m_Height = value; HeightRZ = value;}
    } //End of property Height

    /// <summary>
    /// Gets/Sets the upper left corner location of the tool.
    /// </summary>
    public System.Drawing.Point Location
    {
      get { return m_Location;}
      set { m_Location = value; LocationRZ = value;}
    } //End of property Location

    /// <summary>
    /// Gets/Sets the drawing color of the tool.
    /// </summary>
    public System.Drawing.Color DrawColor
    {
      get { return m_DrawColor;}
      set { m_DrawColor = value; m_DrawPen.Dispose(); m_DrawPen = new Pen(m_DrawColor); DrawColorRZ = value;}
    } //End of property DrawColor

    /// <summary>
    /// Gets/Sets the background color of the drawing surface.
    /// </summary>
    public System.Drawing.Color BackgroundColor
    {
      get { return m_BackgroundColor;}
      set { m_BackgroundColor = value; BackgroundColorRZ = value;}
    } //End of property BackgroundColor

    /// <summary>
    /// Gets/Sets the fill color of the selected region.
    /// </summary>
    public Color FillColor
    {
      get { return m_FillColor; }
      set 
      { 
        m_FillColor = value;
        Color FillColor = Color.FromArgb(m_FillTransparency, m_FillColor);
        m_FillPen.Dispose();
        m_FillPen = new Pen(FillColor);
        m_FillBrush.Dispose();
        m_FillBrush = new SolidBrush(FillColor);
        FillColorRZ = value;
      }
    } //End of property FillColor

    /// <summary>
    /// This method will check to see if a point is within the tool.
    /// </summary>
    /// <param name="X">The X position of the point.</param>
    /// <param name="Y">The Y position of the point.</param>
    /// <returns>Always true.</returns>
    public bool IsPointInTool(int X, int Y)
    {
      return true;
    } //End of method IsPointInTool


    /// <summary>
    /// This method will pass a Key down event to the tool to handle
    /// </summary>
    /// <param name="e">The event data.</param>
    /// <param name="DoInvalidate">Whether the host should be invalidated.</param>
    /// <param name="EventUsed">Whether the tool used the event.</param>
    /// <returns>True if the method executed correctly.</returns>
    public bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
    {
      DoInvalidate = false;
      EventUsed = false;

      return true;
    } //End of method KeyDownEvent

    /// <summary>
    /// This method will pass a Key up event to the tool to handle
    /// </summary>
    /// <param name="e">The event data.</param>
    /// <returns>Always false.</returns>
    public bool KeyUpEvent(KeyEventArgs e)
    {
      return false;
    } //End of method KeyUpEvent

    /// <summary>
    /// This method will pass a mouse down event to the tool to handle
    /// </summary>
    /// <param name="e">The event data.</param>
    /// <returns>True if the method executed correctly.</returns>
    public bool MouseDownEvent(MouseEventArgs e)
    {
      if (m_ControlActive == true)
      {
        if (e.X < this.Width + this.Location.X)
        {
          if (e.X > Location.X)
          {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
              // Offsets relative to the edges are what a region drag uses. They are replaced below
              // when a flag is grabbed.
              m_XPosLeftOffset = e.X - m_LeftPosition;
              m_XPosRightOffset = e.X - m_RightPosition;
              m_LastXPos = e.X;
              if (m_Grafx != null)
              {
                  m_Grafx.Dispose();
              }
              m_Grafx = m_HostControl.CreateGraphics();
              // Without an ICurveControl host, the tool's own bounds are used as the draw area.
              int XPos = this.Location.X;
              m_ActiveYPos = this.Location.Y;
              int XSize = this.Width;
              m_ActiveHeight = this.Height;
              ICurveControl CurveControl = this.m_HostControl as ICurveControl;
              if (CurveControl != null)
              {
                CurveControl.GetDrawArea(ref XPos, ref m_ActiveYPos, ref XSize, ref m_ActiveHeight);
                GetControlForMove(m_PeaksUp, e.X, e.Y, ref m_PointState);
                if (m_PointState == PointControlStates.PointInMainLeft ||
                  m_PointState == PointControlStates.PointInMainRight)
                {
                  // For a flag drag the offset is measured from the triangle's shifted origin
                  // (edge ± FlagOffset). The move handler undoes this when it sets the edge.
                  m_XPosLeftOffset = e.X - (m_LeftPosition + m_FlagOffset);
                  m_XPosRightOffset = e.X - (m_RightPosition - m_FlagOffset);
                }
              }
              m_HostControl.Refresh();
              // Set after Refresh, so the repaint inside this handler still sees the previous
              // flag.
              m_ValidPoints = true;
            }
          }
        }

        if (m_PointState == PointControlStates.PointNotInControl)
        {
          MouseDownEventRZ(e);
        }
      }
      return true;
    } //End of method MouseDownEvent

    /// <summary>
    /// This method will pass a mouse move event to the tool to handle.
    /// </summary>
    /// <param name="e">The event data.</param>
    /// <returns>True if the method executed correctly.</returns>
    public bool MouseMoveEvent(MouseEventArgs e)
    {
      ICurveControl pCurveControl = this.m_HostControl as ICurveControl;
      if (m_ControlActive == true)
      {
        if (m_PointState != PointControlStates.PointNotInControl)
        {
          if(pCurveControl != null)
          {
            if (e.X < this.Width + this.Location.X)
            {
              if(e.X > Location.X)
              {
                // The first switch swaps which edge is held when it crosses the other, carrying
                // the grab offset over so the flag does not jump. For a region drag it moves both
                // edges by the mouse offsets. E.g. edges 330 and 360 grabbed at 345 give offsets
                // 15 and -15; at 355 the edges become 340 and 370.
                switch(m_PointState)
                {
                  case PointControlStates.PointInMainLeft:
                    if(m_RightPosition <= e.X)
                    {
                      m_PointState = PointControlStates.PointInMainRight;
                      m_XPosRightOffset = m_XPosLeftOffset;
                    }
                    break;

                  case PointControlStates.PointInMainRight:
                    if(m_LeftPosition >= e.X)
                    {
                      m_PointState = PointControlStates.PointInMainLeft;
                      m_XPosLeftOffset = m_XPosRightOffset;
                    }
                    break;

                  case PointControlStates.PointInRegion:
                    m_LeftPosition = e.X - m_XPosLeftOffset;
                    m_RightPosition = e.X - m_XPosRightOffset;
                    m_LastXPos = e.X;
                    break;
                }
                // The second switch places the held edge, undoing FlagOffset. E.g. with FlagOffset
                // 5, left edge 330 and a click at 333, the offset is -2, and a move to 343 puts
                // the edge at 343 + 2 - 5 = 340.
                switch(m_PointState)
                {
                  case PointControlStates.PointInMainLeft:
                    m_LeftPosition = e.X - m_XPosLeftOffset - m_FlagOffset;
                    break;

                  case PointControlStates.PointInMainRight:
                    m_RightPosition = e.X - m_XPosRightOffset + m_FlagOffset;
                    break;
                }
                // Both values are recomputed on every step, since a region drag moves both edges.
                pCurveControl.GetXValueAtXPos(m_LeftPosition, ref m_LeftXValue);
                pCurveControl.GetXValueAtXPos(m_RightPosition, ref m_RightXValue);
                if (OnRegionChangedHandler != null)
                {
                  ICurveDisplayInterface pCurve = pCurveControl.SelectedCurve as ICurveDisplayInterface;
                  if (pCurve != null)
                  {
                    OnRegionChangedHandler(pCurve.DataVector, m_LeftXValue, m_RightXValue);
                  }
                }
                m_HostControl.Refresh();
              }
            }
          }
        }
        else
        {
          MouseMoveEventRZ(e);
        }
      }
      return true;
    } //End of method MouseMoveEvent

    /// <summary>
    /// This method will pass a mouse up event to the tool to handle.
    /// </summary>
    /// <param name="e">The event data.</param>
    /// <returns>True if the method executed correctly.</returns>
    public bool MouseUpEvent(MouseEventArgs e)
    {
      if (m_ControlActive == true)
      {
        if (m_PointState != PointControlStates.PointNotInControl)
        {
          // Ends the drag and repaints before reporting. The reported values are those from the
          // last move step.
          m_PointState = PointControlStates.PointNotInControl;
          m_HostControl.Refresh();
          ICurveControl CurveControl = this.m_HostControl as ICurveControl;
          if (OnRegionChangeCompleteHandler != null && CurveControl != null)
          {
            ICurveDisplayInterface pCurve = CurveControl.SelectedCurve as ICurveDisplayInterface;
            if (pCurve != null)
            {
              OnRegionChangeCompleteHandler(pCurve.DataVector, m_LeftXValue, m_RightXValue);
            }
          }
        }
        else
        {
          MouseUpEventRZ(e);
        }
      }
      return true;
    } //End of method MouseUpEvent

    /// <summary>
    /// This property determines which type of tool this class will be.
    /// </summary>
    public DisplayInterfaces.DisplayToolTypes ToolType
    {
      get { return DisplayToolTypes.RegionTool; }
    }

    public bool IsInputKey(Keys keyData)
    {
      return false;
    } //End of method IsInputKey

    public void SelectionChanged()
    {

    } //End of method SelectionChanged

    public bool HasPendingMouseDown
    {
      get { return false; }
    } // End of property HasPendingMouseDown

    public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
    {

    } //End of method GetToolRangeForScale
  } // End of class RZ_RegionTool


} // End of namespace Display2DTools
