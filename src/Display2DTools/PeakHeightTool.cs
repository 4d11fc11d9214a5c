using System;
using System.Windows.Forms;
using System.Drawing;

using DataVectorInterfaces;
using DisplayBaseItems;
using DataVectorOperations;

using Display2DControls;
using DisplayInterfaces;

namespace Display2DTools
{
	/// <summary>
	/// A class implementing a peak height tool.  This tool consists of a pair of arrows pointing
	/// up at two bottom positions and a separate arrow at the top middle of these positions.  All
	/// three values are movable with the left mouse button.
	/// 
	/// To use it with the display control, you must set the control to look for additional events.
	/// 
	/// When any of the three pointers is moved, an OnPeakHeightChanged event is fired with the current
	/// values of each.
	/// 
	/// Finally, this tool implements the two calls to check for keyboard inputs that need to remain
	/// with the control.
	/// </summary>
	[DisplayPlugin]
	public class PeakHeightTool : IDrawingToolInterface
	{
		/// <summary>
		/// A delegate for peak changed events
		/// </summary>
		/// <param name="DataVector"></param>
		/// <param name="X"></param>
		/// <param name="BaseLeft"></param>
		/// <param name="BaseRight"></param>
		public delegate void PeakHeightChangedHandler(IDataVector DataVector, double X, double BaseLeft, double BaseRight);

		/// <summary>
		/// A delegate for peak change complete events
		/// </summary>
		/// <param name="DataVector"></param>
		/// <param name="X"></param>
		/// <param name="BaseLeft"></param>
		/// <param name="BaseRight"></param>
		public delegate void PeakHeightChangeCompleteHandler(IDataVector DataVector, double X, double BaseLeft, double BaseRight);

		/// <summary>
		/// Event fired when any for the peak tool edges moves.
		/// </summary>
		public event PeakHeightChangedHandler OnPeakHeightChangedHandler;

		/// <summary>
		/// Event fired when a peak edge has moved and its final position is set.
		/// </summary>
		public event PeakHeightChangeCompleteHandler OnPeakHeightChangeCompleteHandler;

		/// <summary>
		/// An internal enum to keep track of the tool states for mouse operations
		/// </summary>
		public enum PointControlStates
		{
			PointNotInControl,
			PointInBaseLeft,
			PointInBaseRight,
			PointInMainFlag
		}
		/// <summary>
		/// The vertical display for an arrow in pixels from the point
		/// </summary>
		private const int ARROW_HEIGHT = 19;

		/// <summary>
		/// The horizontal display for an arrow in pixels from the point
		/// </summary>
		private const int ARROW_HALFWIDTH = 9;

		/// <summary>
		/// Draws a vertical flag to the left of the arrow head at XPos, YPos
		/// </summary>
		private const int FLAGTYPE_LEFT = 1;

		/// <summary>
		/// Draws a vertical flag to the right of the arrow head
		/// </summary>
		private const int FLAGTYPE_RIGHT = 2;

		/// <summary>
		/// Draws a horizontal flag above the well
		/// </summary>
		private const int FLAGTYPE_BOTH = 3;

		/// <summary>
		/// The flag and horizontal below flag are for the upward pointing curve
		/// </summary>
		private const int FLAGTYPE_UP = 4;

		/// <summary>
		/// The flag is for a downward pointing curve
		/// </summary>
		private const int FLAGTYPE_DOWN = 8;

		/// <summary>
		/// The flag length in pixels
		/// </summary>
		private const int FLAG_HEIGHT = 19;

		/// <summary>
		/// The horizontal flag width in pixels
		/// </summary>
		private const int FLAG_WIDTH = 9;

		/// <summary>
		/// The vertical displacement from the top of the viewport to the top of the flag
		/// </summary>
		private const int FLAGDISTANCEFROMTOP = 19;

		/// <summary>
		/// The vertical displacement from the bottom of the viewport to the bottom of the flag
		/// </summary>
		private const int FLAGDISTANCEFROMBOTTOM = -10;

		private UserControl m_HostControl = null;
		private Color m_DrawColor = Color.Black;
		private Color m_BackgroundColor = Color.White;
		private Color m_FillColor = Color.Red;
		private Pen m_DrawPen;
		private Graphics m_Grafx;
		/// <summary>
		/// Pixel defaults, used only to seed the data values on the first click when no initial
		/// values were set.
		/// </summary>
		private Point m_BaseLeftPosition = new Point(250, 0);
		private Point m_BaseRightPosition = new Point(350, 0);
		private int m_MainPosition = 300;
		private Point m_Location = new Point(0, 0);
		private bool m_ControlActive = false;
		/// <summary>
		/// Starts as PointNotInControl, the enum's first member.
		/// </summary>
		private PointControlStates m_PointState;

		// Is the tool currently displayed?
		private bool m_ValidPoints;
		private int m_ActiveXPos;
		private int m_ActiveYPos;
		private int m_ActiveWidth;
		private int m_ActiveHeight;
		
		/// <summary>
		/// Arrow extents are written by DrawArrow on each paint and read by the hit test.
		/// </summary>
		private int m_BaseLeftTop;
		private int m_BaseLeftBottom;
		private int m_BaseRightTop;
		private int m_BaseRightBottom;
		private double m_BaseLeftValue;
		private double m_BaseRightValue;
		private double m_PeakValue;
		private int m_Width;
		private int m_Height;

		/// <summary>
		/// The constructor for PeakHeightTool
		/// </summary>
		public PeakHeightTool()
		{
			m_DrawPen = new Pen(m_DrawColor);
		}
		/// <summary>
		/// Drawing routine for the tool
		/// </summary>
		/// <param name="dc"></param>
		private bool DrawPeakTool(Graphics dc, ICurveControl Curve)
		{
			bool Result = true;
			// Without a curve the flag takes the upward form.
			int FlagType = FLAGTYPE_UP;

			if(null != Curve)
			{
				FlagType = (Curve.PeaksUp) ? FLAGTYPE_UP : FLAGTYPE_DOWN;
			}

			int YPos = 0;
			// Check if the points are on the curve
			Curve.GetYPosAtXPos(m_BaseLeftPosition.X, ref YPos);
			m_BaseLeftPosition.Y = YPos;
			Curve.GetYPosAtXPos(m_BaseRightPosition.X, ref YPos);
			m_BaseRightPosition.Y = YPos;

			// Arrows point up only on a downward-peaking curve. On an upward-peaking one they hang
			// above the base points and point down onto them.
			bool PointUp = (FlagType == FLAGTYPE_DOWN);
			bool RPointUp = (FlagType == FLAGTYPE_DOWN);

			// An arrow hung downward onto a point less than FLAG_HEIGHT below the top of the draw
			// area would cross that edge, so it is flipped to point up from below. A point above
			// the area is pinned to its top row.
			if(m_BaseLeftPosition.Y - FLAG_HEIGHT < m_ActiveYPos)
			{
				PointUp = true;
				if(m_BaseLeftPosition.Y < m_ActiveYPos)
				{
					m_BaseLeftPosition.Y = m_ActiveYPos;
				}
			}
			if(m_BaseRightPosition.Y - FLAG_HEIGHT < m_ActiveYPos)
			{
				RPointUp = true;
				if(m_BaseRightPosition.Y < m_ActiveYPos)
				{
					m_BaseRightPosition.Y = m_ActiveYPos;
				}
			}

			//Draw line between points
			dc.DrawLine(m_DrawPen, m_BaseLeftPosition.X, m_BaseLeftPosition.Y, m_BaseRightPosition.X, m_BaseRightPosition.Y);

			// Draw the two base arrows
			DrawArrow(dc, m_BaseLeftPosition.X, m_BaseLeftPosition.Y, PointUp, out m_BaseLeftTop, out m_BaseLeftBottom);
			DrawArrow(dc, m_BaseRightPosition.X, m_BaseRightPosition.Y, RPointUp, out m_BaseRightTop, out m_BaseRightBottom);

			// Draw the peak flag
			DrawFlag(dc, m_MainPosition, m_ActiveYPos, m_ActiveYPos + m_ActiveHeight, FLAGTYPE_BOTH + FlagType);
 
			return Result;
		}
		/// <summary>
		/// Draws an arrow with the properties shown
		/// </summary>
		/// <param name="dc">GDI+ display object</param>
		/// <param name="XPos">Arrow head X</param>
		/// <param name="YPos">Arrow head Y</param>
		/// <param name="PointUp">Boolean for pointing up</param>
		/// <param name="YTop">The arrow head top</param>
		/// <param name="YBottom">The arrow head bottom</param>
		/// <returns>True if drawn, false otherwise</returns>
		private bool DrawArrow(Graphics dc, int XPos, int YPos, bool PointUp, out int YTop, out int YBottom)
		{
			bool Result = true;
			int Height;
			int YAdd = 2;
			int i, Sign;
			if(PointUp)
			{
				YAdd = -2;
				Sign = -2;
				Height = ARROW_HEIGHT;
				// YTop and YBottom return the arrow's vertical extent. PointInArrow tests clicks
				// against them, so they must match what is drawn.
				YTop = YPos;
				YBottom = YPos + Height;
			}
			else
			{
				YAdd = 2;
				Sign = 2;
				Height = -ARROW_HEIGHT;
				YBottom = YPos;
				YTop = YPos + Height;
			}

			// Draw a vertical line 19 pixels long
			dc.DrawLine(m_DrawPen, XPos, YPos, XPos, YPos + Height);
			// Fills the head one column pair at a time. Column i starts 2+2i pixels back from the
			// tip and ends at the far end, so the centre column is 17 pixels and the outermost (i
			// = 8) is 1 pixel. This gives a triangle 17 pixels wide.
			for(i = 0; i < ARROW_HALFWIDTH; i ++)
			{
				dc.DrawLine(m_DrawPen, XPos + i, YPos - YAdd, XPos + i, YPos + Height);
				dc.DrawLine(m_DrawPen, XPos - i, YPos - YAdd, XPos - i, YPos + Height);
				YAdd += Sign;
			}

			return Result;
		}
		/// <summary>
		/// Draws a flag with the properties shown
		/// </summary>
		/// <param name="dc">GDI+ display object</param>
		/// <param name="XPos">Arrow head X</param>
		/// <param name="YMin">Min value in Y</param>
		/// <param name="YMax">Max value in Y</param>
		/// <param name="FlagType">A mask for which parts to draw</param>
		/// <returns>True if drawn, false otherwise</returns>
		private bool DrawFlag(Graphics dc, int XPos, int YMin, int YMax, int FlagType)
		{
			int XRowSize;
			int XAdd = 2;
			int i, YSign, Sign;
			// FLAGTYPE_BOTH includes the FLAGTYPE_RIGHT bit. A BOTH flag (mask 7 or 11 from
			// DrawPeakTool) draws its right half here and its left half in the block further down.
			if((FlagType & FLAGTYPE_RIGHT) == 0)
			{
				XAdd = -1;
				Sign = 2;
				XRowSize = -FLAG_HEIGHT;
			}
			else
			{
				XAdd = 1;
				Sign = -2;
				XRowSize = FLAG_HEIGHT;
			}

			YSign = 1;
			int Disp;
			// For a downward curve the ends are swapped so the flag sits at the bottom of the
			// range. Disp is then -10, putting the flag centre 10 pixels above the bottom edge.
			if((FlagType & FLAGTYPE_DOWN) != 0)
			{
				int YVal = YMin;
				YMin = YMax;
				YMax = YVal;
				YSign = -1;
				Disp = GetVertFlagDispl(false);
			}
			else
			{
				Disp = GetVertFlagDispl(true);
			}

			// Vertical line from the well to the min curve value
			dc.DrawLine(m_DrawPen, XPos, YMin + Disp + YSign*FLAGDISTANCEFROMBOTTOM, XPos, YMax);

			//The top of the flag
			dc.DrawLine(m_DrawPen, XPos + XAdd, YMin + Disp, XPos + XRowSize + XAdd, YMin + Disp);

			//Now from the top to the left for 9 rows
			for(i = 0; i < FLAG_WIDTH; i ++)
			{
				dc.DrawLine(m_DrawPen, XPos + XAdd, YMin + Disp + (YSign*i), XPos + XRowSize + XAdd, YMin + Disp + (YSign*i));
				dc.DrawLine(m_DrawPen, XPos + XAdd, YMin + Disp - (YSign*i), XPos + XRowSize + XAdd, YMin + Disp - (YSign*i));
				XRowSize += Sign;
			}


			// Draw the horizontal line
			if((FlagType & (FLAGTYPE_BOTH)) == (FLAGTYPE_BOTH))
			{
				XAdd = -1;
				Sign = -2;
				XRowSize = FLAG_HEIGHT;

				dc.DrawLine(m_DrawPen, XPos - XRowSize + XAdd + 1, YMin + Disp, XPos + XAdd + 1, YMin + Disp);

				//Now from the top to the left for 9 rows
				for(i = 0; i < FLAG_WIDTH; i ++)
				{
					dc.DrawLine(m_DrawPen, XPos + XAdd, YMin + Disp + (YSign*i), XPos - XRowSize + XAdd, YMin + Disp + (YSign*i));
					dc.DrawLine(m_DrawPen, XPos + XAdd, YMin + Disp - (YSign*i), XPos - XRowSize + XAdd, YMin + Disp - (YSign*i));
					XRowSize += Sign;
				}
			}
			return true;
		}
		private int GetVertFlagDispl(bool bUp)
		{
			if(bUp)
			{
				return FLAGDISTANCEFROMTOP;
			}
			else
			{
				return FLAGDISTANCEFROMBOTTOM;
			}
		}
		private bool PointInArrow(int XPos, int YPos, Point Arrow, int YTop, int YBottom)
		{
			bool bInArrow = false;
			bool bInX = false;
			int i;
			//Check if the X distance is in
			for(i = -ARROW_HALFWIDTH; i <= ARROW_HALFWIDTH; i ++)
			{
				// Equivalent to |XPos - Arrow.X| <= ARROW_HALFWIDTH.
				if(i + Arrow.X == XPos)
				{
					bInX = true;
					break;
				}
			}

			if(bInX)
			{
				// The top edge is excluded and the bottom included.
				if(YPos > YTop && YPos <= YBottom)
				{
					bInArrow = true;
				}
			}

			return bInArrow;
		}
		private bool PointInFlag(int XPos, int YPos, int XFlag, int YFlagMin, int YFlagMax, int FlagType)
		{
			bool bInFlag = false;
			bool bMatched = false;
			int i, j;
			int MinLen = 0;
			int RowLen;
			int YCurrent;
			bMatched = false;
			// Only the UP bit selects the top. Any mask without it, including DOWN, measures from
			// YFlagMax.
			if((FlagType & FLAGTYPE_UP) != 0)
			{
				YCurrent = YFlagMin + GetVertFlagDispl(true);
			}
			else
			{
				YCurrent = YFlagMax + GetVertFlagDispl(false);
			}
			// The hit band is centred where DrawFlag centres the flag, offset by the draw area's
			// top. i spans ±9, one row more each way than is drawn. MinLen keeps the matched row's
			// distance from the centre.
			for(i = -FLAG_WIDTH; i <= FLAG_WIDTH; i ++)
			{
				if(i + YCurrent + m_ActiveYPos == YPos)
				{
					bMatched = true;
					MinLen = Math.Abs(i);
				}
			}

			if(bMatched)
			{
				int XAdd;
				// Row length mirrors the drawn taper. Example: 3 rows from the centre gives 19 - 6
				// = 13, so the click must lie in XFlag to XFlag + 12, or also XFlag - 12 to XFlag
				// for a BOTH flag. At 9 rows only XFlag itself matches.
				RowLen = FLAG_HEIGHT - (MinLen*2);
				//Now the X line
				j = XFlag;
				if((FlagType & FLAGTYPE_RIGHT) == 0)
				{
					XAdd = -1;
				}
				else
				{
					XAdd = 1;
				}
				for(i = 0; i < RowLen; i ++)
				{
					if(j == XPos)
					{
						bInFlag = true;
						break;
					}
					j += XAdd;
				}

				if((FlagType & FLAGTYPE_BOTH) == FLAGTYPE_BOTH)
				{
					XAdd = -1;
					j = XFlag;
					for(i = 0; i < RowLen; i ++)
					{
						if(j == XPos)
						{
							bInFlag = true;
							break;
						}
						j += XAdd;
					}
				}
			}
			return bInFlag;
		}
		/// <summary>
		/// Determines if the tool is within the proper GUI control.  Returns with
		/// an indication of which point in the tool the click is on.  The control
		/// middle flag is needed to determine the number and direction of peaks
		/// </summary>
		/// <param name="Curve"></param>
		/// <param name="XPos"></param>
		/// <param name="YPos"></param>
		/// <param name="PointState"></param>
		/// <returns></returns>
		private bool GetControlForMove(ICurveControl Curve, int XPos, int YPos, 
			ref PointControlStates PointState)
		{
			bool bControlFound = false;
			bool bPeaksUp = true;
			int FlagType = 0;

			PointState = PointControlStates.PointNotInControl;

			if(null != Curve)
			{
				bPeaksUp = Curve.PeaksUp;
			}
			FlagType = (bPeaksUp) ? FLAGTYPE_UP : FLAGTYPE_DOWN;

			//We use the saved points since they've already been drawn
			if(PointInArrow(XPos, YPos, m_BaseLeftPosition, m_BaseLeftTop, m_BaseLeftBottom))
			{
				PointState = PointControlStates.PointInBaseLeft;
				bControlFound = true;
			}
			else if(PointInArrow(XPos, YPos, m_BaseRightPosition, m_BaseRightTop, m_BaseRightBottom))
			{
				PointState = PointControlStates.PointInBaseRight;
				bControlFound = true;
			}
			//Check the flag
			else if(PointInFlag(XPos, YPos, m_MainPosition, 0, Height, FLAGTYPE_BOTH + FlagType))
			{
				PointState = PointControlStates.PointInMainFlag;
				bControlFound = true;
			}

			return bControlFound;
		}
		/// <summary>
		/// An extern routine to set initial values and draw the tool based upon the FWHM routine
		/// </summary>
		/// <param name="PeakValue"></param>
		/// <param name="BaseLeftValue"></param>
		/// <param name="BaseRightValue"></param>
		public void SetInitialValues(double PeakValue, double BaseLeftValue, double BaseRightValue)
		{
			// Values are in curve X units, not pixels, and Draw converts them. Setting them makes
			// the tool visible on the next paint.
			this.m_BaseLeftValue = BaseLeftValue;
			this.m_BaseRightValue = BaseRightValue;
			this.m_PeakValue = PeakValue;
			m_ValidPoints = true;
			if(null != m_HostControl)
			{
				m_HostControl.Refresh();
			}
		}
		#region IDrawingToolInterface Members

		/// <summary>
		/// Set by the display control when the current tool changes.  Enables mouse and
		/// keyboard events.
		/// </summary>
		public bool ControlActive
		{
			set
			{
				m_ControlActive = value;
				if(!m_ControlActive)
				{
					if (m_Grafx != null)
					{
						m_Grafx.Dispose();
					}
					// Deactivating needs a host control, since a fresh Graphics is taken from it
					// before erasing.
					m_Grafx = m_HostControl.CreateGraphics();
					this.Erase(m_Grafx);
				}
			}
			get
			{
				return m_ControlActive;
			}
		}

		/// <summary>
		/// Read only property returning False here, the whole surface is not used
		/// </summary>
		public bool ToolUsesWholeSurface
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Implements the CloneTo call for the ICloneableCurveObject interface
		/// </summary>
		/// <param name="ToolObject">An output object created based upon this tool</param>
		/// <returns>True if successful</returns>
		public bool	CloneTo(out IDrawingToolInterface ToolObject)
		{
			ToolObject = new PeakHeightTool();
			// Copy the current data to the new object
			return CopyTo(ToolObject);
		}
		/// <summary>
		/// Implements the CopyTo call for the tool.
		/// </summary>
		/// <param name="ToolObject"></param>
		/// <returns></returns>
		public bool		CopyTo(IDrawingToolInterface ToolObject)
		{
			// Copy the current colors to the other object
			ToolObject.BackgroundColor = this.BackgroundColor;
			// Only the colours are copied. Positions, values and host stay at the new tool's
			// defaults.
			ToolObject.DrawColor = this.DrawColor;
			ToolObject.FillColor = this.FillColor;

			return true;
		}
		/// <summary>
		/// Implements the draw method for this tool
		/// </summary>
		/// <param name="dc"></param>
		/// <returns></returns>
		public bool Draw(Graphics dc)
		{
			if(m_ControlActive && m_ValidPoints)
			{
				ICurveControl Curve = m_HostControl as ICurveControl;
				if(null != Curve)
				{
					// The draw area is fetched first because DrawPeakTool and the hit tests
					// measure against it.
					Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
				}
				int XPos = 0;
				// Positions are rebuilt from the stored data values on every paint, so the tool
				// follows the curve's current scaling. The values, not the pixels, are the lasting
				// state.
				Curve.GetXPosAtXValue(m_BaseLeftValue, ref XPos);
				m_BaseLeftPosition.X = XPos;
				Curve.GetXPosAtXValue(m_BaseRightValue, ref XPos);
				m_BaseRightPosition.X = XPos;
				Curve.GetXPosAtXValue(m_PeakValue, ref m_MainPosition);
				DrawPeakTool(dc, Curve);
			}
			return true;
		}
		/// <summary>
		/// Implements the routine for erase on this tool.  Invalidates the
		/// control to force a redraw 
		/// </summary>
		/// <param name="dc"></param>
		/// <returns></returns>
		public bool Erase(Graphics dc)
		{
			if(m_ValidPoints)
			{
				m_ValidPoints = false;
				m_HostControl.Refresh();
			}
			return true;
		}
		/// <summary>
		/// Property holding the control that hosts the tool
		/// </summary>
		public UserControl HostControl
		{
			set
			{
				m_HostControl = value;
				if(null != m_HostControl)
				{
					if (m_Grafx != null)
					{
						m_Grafx.Dispose();
					}
					m_Grafx = m_HostControl.CreateGraphics();
				}
			}
			get
			{
				return m_HostControl;
			}
		}
		/// <summary>
		/// Width (in pixels) of the tool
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
			}
		}
		/// <summary>
		/// Height (in pixels) of the tool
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
			}
		}
		/// <summary>
		/// Location of the center of the tool in pixels 
		/// </summary>
		public Point Location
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
		/// The primary pen color
		/// </summary>
		public Color DrawColor
		{
			get
			{
				return this.m_DrawColor;
			}
			set
			{
				m_DrawColor = value;
				// The old pen is disposed before being replaced. The constructor creates the first
				// one, so a pen is always present here.
				m_DrawPen.Dispose();
				m_DrawPen = new Pen(m_DrawColor);
			}
		}
		/// <summary>
		/// The current background color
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
		/// The primary fill color
		/// </summary>
		public Color FillColor
		{
			get
			{
				return this.m_FillColor;
			}
			set
			{
				m_FillColor = value;
			}
		}
		/// <summary>
		/// Verifies a click is in this tool, returning true if it is
		/// </summary>
		/// <param name="X"></param>
		/// <param name="Y"></param>
		/// <returns></returns>
		public bool IsPointInTool(int X, int Y)
		{
			// Every click is claimed; which part was hit is decided in MouseDownEvent.
			return true;
		}
		/// <summary>
		/// Implements the KeyDown event call for the tool.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="DoInvalidate"></param>
		/// <param name="EventUsed"></param>
		/// <returns></returns>
		public bool KeyDownEvent(System.Windows.Forms.KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
		{
			DoInvalidate = false;
			EventUsed = false;
			return true;
		}
		/// <summary>
		/// Implements the KeyUp event call for the tool
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public bool KeyUpEvent(System.Windows.Forms.KeyEventArgs e)
		{
			return false;
		}
		/// <summary>
		/// Implements the left mouse click event for the tool
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public bool MouseDownEvent(MouseEventArgs e)
		{
			if(m_ControlActive && e.Button == MouseButtons.Left)
			{
				// Clicks are taken only strictly between 0 and Width, so the host must set Width.
				// While it is 0, every click is ignored.
				if(e.X < this.Width && e.X > 0)
				{
					if (m_Grafx != null)
					{
						m_Grafx.Dispose();
					}
					m_Grafx = m_HostControl.CreateGraphics();
					ICurveControl Curve = m_HostControl as ICurveControl;
					if(null != Curve)
					{
						Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
						// With no values yet, the pixel defaults (250, 300, 350) are converted to
						// data values, so the tool first appears there.
						if(!m_ValidPoints)
						{
							//Initialize from current values

							Curve.GetXValueAtXPos(m_BaseLeftPosition.X, ref m_BaseLeftValue);
							Curve.GetXValueAtXPos(m_BaseRightPosition.X, ref m_BaseRightValue);
							Curve.GetXValueAtXPos(m_MainPosition, ref m_PeakValue);
						}
						m_ValidPoints = true;
						// Runs before Refresh, so the hit test uses the arrow extents from the
						// previous paint.
						this.GetControlForMove(Curve, e.X, e.Y, ref m_PointState);
					}
					m_HostControl.Refresh();
				}
			}
			return true;
		}
		/// <summary>
		/// Implements the mouse move event.  Determines the limits of the
		/// tool and moves the appropriate pointer.  If the tool is not in 
		/// control (entry of the mouse down event), ignores this call
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public bool MouseMoveEvent(MouseEventArgs e)
		{
			ICurveControl Curve = m_HostControl as ICurveControl;
			if(m_ControlActive && e.Button == MouseButtons.Left)
			{
				if(e.X < this.Width && e.X > 0)
				{
					// Keep the points in the correct order
					switch(m_PointState)
					{
						case PointControlStates.PointInBaseLeft:
							// Keeps left at or before right: once the left arrow is dragged onto
							// or past the right one, the drag switches to the right arrow.
							// Example: left 250, right 350, mouse reaches 360; the right arrow
							// moves to 360 and the left stays where it last was.
							if(m_BaseRightPosition.X <= e.X)
							{
								m_PointState = PointControlStates.PointInBaseRight;
							}
							break;
						case PointControlStates.PointInBaseRight:
							if(m_BaseLeftPosition.X >= e.X)
							{
								m_PointState = PointControlStates.PointInBaseLeft;
							}
							break;
					}
					switch(m_PointState)
					{
						case PointControlStates.PointInBaseLeft:
							m_BaseLeftPosition.X = e.X;
							break;
						case PointControlStates.PointInBaseRight:
							m_BaseRightPosition.X = e.X;
							break;
						case PointControlStates.PointInMainFlag:
							m_MainPosition = e.X;
							break;
					}
					// Values are recomputed from pixels even when nothing is grabbed. A
					// left-button drag off the tool still fires the change event and repaints.
					Curve.GetXValueAtXPos(m_BaseLeftPosition.X, ref m_BaseLeftValue);
					Curve.GetXValueAtXPos(m_BaseRightPosition.X, ref m_BaseRightValue);
					Curve.GetXValueAtXPos(m_MainPosition, ref m_PeakValue);

					// No event fires unless the selected curve is an ICurveDisplayInterface.
					if(null != this.OnPeakHeightChangedHandler)
					{
						ICurveDisplayInterface Display = Curve.SelectedCurve as ICurveDisplayInterface;
						if(null != Display)
						{
							this.OnPeakHeightChangedHandler(Display.DataVector, this.m_PeakValue, this.m_BaseLeftValue, this.m_BaseRightValue);
						}
					}

					this.m_HostControl.Refresh();
				}
			}
			return true;
		}
		/// <summary>
		/// Implements the mouse up event in this tool
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		/// 
		public bool MouseUpEvent(MouseEventArgs e)
		{
			if(m_ControlActive && e.Button == MouseButtons.Left)
			{
				switch(m_PointState)
				{
					case PointControlStates.PointInBaseLeft:
					case PointControlStates.PointInBaseRight:
					case PointControlStates.PointInMainFlag:
						m_PointState = PointControlStates.PointNotInControl;
						break;
				}
				// Fires on every active left release, whether or not a pointer was grabbed.
				if(null != this.OnPeakHeightChangeCompleteHandler)
				{
					ICurveControl Curve = m_HostControl as ICurveControl;
					ICurveDisplayInterface Display = Curve.SelectedCurve as ICurveDisplayInterface;
					if(null != Display)
					{
						this.OnPeakHeightChangeCompleteHandler(Display.DataVector, this.m_PeakValue, this.m_BaseLeftValue, this.m_BaseRightValue);
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Returns the tool type (DrawingTools::DisplayToolTypes)
		/// </summary>
		public DisplayToolTypes ToolType
		{
			get
			{
				return DisplayToolTypes.ToolTypePeakHeight;
			}
		}
		/// <summary>
		/// This routine implements the arrow key moves available in this tool.  If the current
		/// tool does not accept arrow key events, it is not called
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		public bool IsInputKey(Keys keyData)
		{
			return false;
		}
		// The selected curve changed
		public void SelectionChanged()
		{
			ICurveControl Curve = m_HostControl as ICurveControl;

			if(null != this.OnPeakHeightChangedHandler && null != Curve)
			{
				ICurveDisplayInterface Display = Curve.SelectedCurve as ICurveDisplayInterface;
				if(null != Display)
				{
					// Re-sends the current values with the newly selected curve's vector, so
					// listeners can recompute for it.
					this.OnPeakHeightChangedHandler(Display.DataVector, this.m_PeakValue, this.m_BaseLeftValue, this.m_BaseRightValue);
				}
			}
		}

		// Will the tool pend a mouse down event to the control
		public bool HasPendingMouseDown
		{
			get
			{
				return false;
			}
		}

		public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
		{
		}
		#endregion
	}
}
