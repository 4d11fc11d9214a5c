using System;
using System.Drawing;
using System.Windows.Forms;
using DisplayInterfaces;
using DataVectorInterfaces;

namespace Display2DTools
{
	[DisplayPlugin]
	public class RegionTool : IDrawingToolInterface
	{
		#region Constants

		// Application Messages
		public delegate void RegionChangedHandler(IDataVector DataVector, double XLeft, double XRight);
		public event RegionChangedHandler OnRegionChangedHandler;

		public delegate void RegionChangeCompleteHandler(IDataVector DataVector, double XLeft, double XRight);
		public event RegionChangeCompleteHandler OnRegionChangeCompleteHandler;

		// Indexes of tool controls
		public enum PointControlStates
		{
			PointNotInControl,
			PointInMainLeft,
			PointInMainRight
		}

		// Flag types to be drawn
		const int FLAGTYPE_LEFT = 0x01;  //0000 0001
		const int FLAGTYPE_RIGHT = 0x02;  //0000 0010
		const int FLAGTYPE_BOTH = 0x03;  //0000 0011
		// General constants
		const int FLAG_HEIGHT = 19; // heigth of the flags that are drawn.
		const int FLAG_WIDTH = 9;   // width of the flags that are drawn.
		const int FLAGTYPE_UP = 0x04;     // Type is up
		const int FLAGTYPE_DOWN = 0x08;     // Type is down
		const int FLAGDISTANCEFROMTOP = 19; // How far is the flag distance from the top when type is up
		const int FLAGDISTANCEFROMBOTTOM = -10; // How far is the flag distance from the bottom when type is down

		#endregion

		#region Private Datafields
		private Color m_DrawColor = Color.Black;
		private Color m_BackgroundColor = Color.White;
		private Color m_FillColor = Color.LightGray;

		private Pen m_DrawPen;              // pen class that does the drawing.
		private Pen m_FillPen;
		private Brush m_FillBrush;

		private bool m_ControlActive = false; // Is the control active;
		private bool m_ValidPoints = false;	// Are the current points valid

		// Drawing positions
		private int m_LeftPosition = 330;   // Left region position received in from setting the data
		private int m_RightPosition = 360;   // Right region position received in from setting the data
		private int m_ActiveYPos;           // Current y pos
		private int m_ActiveHeight;         // Current height of control

		// Data dependent values
		private double m_LeftXValue;    // The value on the x-axes for the left point in the tool
		private double m_RightXValue;   // The value on the x-axes for the right point in the tool

		private bool m_PeaksUp = true;

		PointControlStates m_PointState = PointControlStates.PointNotInControl;

		private int m_Width;
		private int m_Height;

		UserControl m_HostControl;
		Point m_Location = new Point(0, 0);

		int m_FillTransparency=112;

		Graphics m_Grafx;

		#endregion

		#region Constructors
		public RegionTool()
		{
			// Create pens for drawing
			Color FillColor = Color.FromArgb(m_FillTransparency, m_FillColor);
			m_DrawPen = new Pen(m_DrawColor);
			m_FillPen = new Pen(FillColor);
			m_FillBrush = new SolidBrush(FillColor);

		}
		#endregion

		#region Public Properties 

		public int FillTransparency
		{
			get { return m_FillTransparency; }
			// The alpha must be between 0 and 255, or Color.FromArgb throws. The old pen and brush
			// are disposed before they are replaced.
			set
			{
				m_FillTransparency = value;
				Color FillColor = Color.FromArgb(m_FillTransparency, m_FillColor);
				m_FillPen.Dispose();
				m_FillPen = new Pen(FillColor);
				m_FillBrush.Dispose();
				m_FillBrush = new SolidBrush(FillColor);
			}
		}

		private bool DrawRegionTool(Graphics dc, bool PeaksUp, bool DrawLeftFlag, bool DrawRightFlag)
		{

			int iVertUpDown = 0;    // Depending if the peaks is up or down then either use the
															// up or the down constant for the flags.

			if (PeaksUp)
				iVertUpDown = FLAGTYPE_UP;
			else
				iVertUpDown = FLAGTYPE_DOWN;

			int yTop;           // Location of the top y-part of the line
			int yBottom;        // Location of the bottom y-part of the line

			yTop = m_ActiveYPos;
			yBottom = m_ActiveYPos + m_ActiveHeight;

			if (DrawLeftFlag)
			{
				// Draw the left line
				DrawFlag(dc, m_LeftPosition, yTop, yBottom, FLAGTYPE_LEFT + iVertUpDown);
			}
			if (DrawRightFlag)
			{
				DrawFlag(dc, m_RightPosition, yTop, yBottom, FLAGTYPE_RIGHT + iVertUpDown);
			}
			return true;
		}

		private bool DrawFillTool(Graphics dc)
		{

			int yTop;           // Location of the top y-part of the line
			int yBottom;        // Location of the bottom y-part of the line

			yTop = m_ActiveYPos;
			yBottom = m_ActiveYPos + m_ActiveHeight;

			FillRegionBetween(dc, m_LeftPosition, m_RightPosition, yTop, yBottom);
			return true;
		}

		private bool DrawFlag(Graphics dc, int XPos, int YMin, int YMax, int FlagType)
		{
			int iFlagWidth; 
			// Direction that the flag should be drawn to
			int iHorzDirection = 2;
			int iWidthStep;

			int i;

			if ((FlagType & FLAGTYPE_RIGHT) == 0)
			{
				iHorzDirection = -1;
				iWidthStep = 2;
				iFlagWidth = -FLAG_HEIGHT;
			}
			else
			{
				iHorzDirection = 1;
				iWidthStep = -2;
				iFlagWidth = FLAG_HEIGHT;
			}

			int iVertUpDown = 1;    // 1 for going up -1 for going down.
													// Is part of the calculation of where to draw the bottom lines.

			int iVertPosDisplacement;           // The calc. distance from top to the top of the line

			// Determine if the flag tops should be below a up parabola
			// or below the down parabola.
			if ((FlagType & FLAGTYPE_DOWN) != 0)
			{
				// For a down flag the ends are swapped and iVertUpDown becomes -1, so the same
				// drawing code measures from the bottom and runs upwards.
				int iDummy = YMin;
				YMin = YMax;
				YMax = iDummy;
				iVertUpDown = -1;
				iVertPosDisplacement = GetVertFlagDispl(false);
			}
			else
			{
				iVertPosDisplacement = GetVertFlagDispl(true);
			}

			//Draw the left line
			dc.DrawLine(m_DrawPen, XPos,
				YMin + iVertPosDisplacement + (iVertUpDown * FLAGDISTANCEFROMBOTTOM),
				XPos,
				YMax);

			// Draw the top line on the flags.

			dc.DrawLine(m_DrawPen, XPos + iHorzDirection,
					YMin + iVertPosDisplacement,
					XPos + iFlagWidth + iHorzDirection,
					YMin + iVertPosDisplacement);


			// Each pass draws one row above and one row below the top line, and each row is 2
			// pixels narrower than the last. With FLAG_HEIGHT 19 and FLAG_WIDTH 9, the widths run
			// 19, 17 … 3, so the flag is a triangle 17 rows tall pointing away from the line.
			for (i = 0; i < FLAG_WIDTH; i++)
			{
				dc.DrawLine(m_DrawPen, XPos + iHorzDirection,
						YMin + iVertPosDisplacement + iVertUpDown * i,
						XPos + iFlagWidth + iHorzDirection,
						YMin + iVertPosDisplacement + iVertUpDown * i);

				dc.DrawLine(m_DrawPen, XPos + iHorzDirection,
						YMin + iVertPosDisplacement - iVertUpDown * i,
						XPos + iFlagWidth + iHorzDirection,
						YMin + iVertPosDisplacement - iVertUpDown * i);

				iFlagWidth += iWidthStep;
			}
			return true;
		}

		private int GetVertFlagDispl(bool bUp)
		{
			if (bUp)
				return FLAGDISTANCEFROMTOP;
			else
				return FLAGDISTANCEFROMBOTTOM;
		}


		private bool FillRegionBetween(Graphics dc, int XStart, int XEnd, int Top, int Bottom)
		{
			bool bOK = false;

			if (XStart > XEnd)
			{
				int iDummy = XStart;
				XStart = XEnd;
				XEnd = iDummy;
			}
			// The swap gives the rectangle a positive width. Starting one pixel right of the left
			// flag line keeps the fill off that line.
			XStart++;
			int iVertUp, iVertDown;

			iVertDown = Bottom;
			iVertUp = Top;

			dc.FillRectangle(m_FillBrush,
				XStart, iVertUp, XEnd - XStart, iVertDown - iVertUp);

			return bOK;
		}



		private bool PointInFlag(int XPos, int YPos, int XFlag, int YFlagMin, int YFlagMax, int FlagType)
		{
			bool bResult = false;
			bool bOK = false;

			int i, iHorzVal, iVertFlag;
			int iWidth = 0;

			bOK = false;

			// Test first if value is in line of the flag
			if ((FlagType & FLAGTYPE_UP) != 0)
			{
				iVertFlag = YFlagMin + GetVertFlagDispl(true);
			}
			else
			{
				iVertFlag = YFlagMax + GetVertFlagDispl(false);
			}

			// The hit band spans i = -9 … 9, so 19 rows around the flag's top line. The row's
			// distance from that line sets the hit width, 19 - 2*|i|, which is 1 pixel at the
			// outer rows.
			for (i = -FLAG_WIDTH; i <= FLAG_WIDTH; i++)
			{
				// YFlagMin and YFlagMax are taken relative to the draw area, so m_ActiveYPos is
				// added here to compare in control coordinates.
				if (i + iVertFlag + m_ActiveYPos == YPos)
				{
					bOK = true;
					iWidth = System.Math.Abs(i);
				}
			}
			if (bOK)
			{
				int iFlagWidth = FLAG_HEIGHT - iWidth * 2;
				iHorzVal = XFlag;
				int iDir;
				if ((FlagType & FLAGTYPE_RIGHT) == 0)
				{
					iDir = -1;
				}
				else
				{
					iDir = 1;
				}

				// This loop counts iFlagWidth pixels from XFlag in direction iDir and checks
				// whether XPos is among them.
				for (i = 0; i < iFlagWidth; i++)
				{
					if (iHorzVal == XPos)
						bResult = true;
					iHorzVal += iDir;
				}
				if ((FlagType & FLAGTYPE_BOTH) == FLAGTYPE_BOTH)
				{
					iDir = 1;
					iHorzVal = XFlag;
					for (i = 0; i < iFlagWidth; i++)
					{
						if (iHorzVal == XPos)
							bResult = true;
						iHorzVal += iDir;
					}
				}
			}
			return bResult;
		}

		private bool GetControlForMove(bool PeaksUp, int XPos, int YPos, ref PointControlStates PointState)
		{
			bool bResult = false;
			int iFlagType = 0;

			PointState = PointControlStates.PointNotInControl;


			if (PeaksUp)
				iFlagType = FLAGTYPE_UP;
			else
				iFlagType = FLAGTYPE_DOWN;


			// The left flag is tested first, so where the two flags overlap, the left one wins.
			if (PointInFlag(XPos, YPos, m_LeftPosition, 0, Height, FLAGTYPE_LEFT + iFlagType))
			{

				PointState = PointControlStates.PointInMainLeft;

				bResult = true;
			}
			else if (PointInFlag(XPos, YPos, m_RightPosition, 0, Height, FLAGTYPE_RIGHT + iFlagType))
			{

				PointState = PointControlStates.PointInMainRight;

				bResult = true;
			}
			return bResult;
		}


		/// <summary>
		/// The values are in data units. Their pixel positions are computed on the next Draw.
		/// </summary>
		public void SetInitialValues(double LeftXValue, double RightXValue)
		{
			m_LeftXValue = LeftXValue;
			m_RightXValue = RightXValue;

			m_ValidPoints = true;
			if (m_HostControl != null)
				m_HostControl.Refresh();
		}

		#endregion

		#region IDrawingToolInterface Members


		public bool ControlActive
		{
			get
			{
				return m_ControlActive;
			}

			// Deactivating needs HostControl to be set, because CreateGraphics is called on it.
			// Erase then clears m_ValidPoints, so Draw paints nothing until SetInitialValues or a
			// mouse down.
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
			}
		}
		public bool ToolUsesWholeSurface
		{
			get { return false; }
		}
		public bool CloneTo(out IDrawingToolInterface ToolObject)
		{
			ToolObject = new RegionTool();
			return CopyTo(ToolObject);
		}

		/// <summary>
		/// Only the colours are copied. Positions, values and FillTransparency keep their defaults
		/// in the target.
		/// </summary>
		public bool CopyTo(IDrawingToolInterface ToolObject)
		{
			ToolObject.BackgroundColor = BackgroundColor;
			ToolObject.DrawColor = DrawColor;
			ToolObject.FillColor = FillColor;
			return true;
		}

		public bool Draw(Graphics dc)
		{
			if (m_ControlActive && m_ValidPoints)
			{
				if (m_HostControl as ICurveControl != null)
				{
					int left = 0;
					int width = 0;
					((ICurveControl)m_HostControl).GetDrawArea(ref left, ref m_ActiveYPos, ref width, ref m_ActiveHeight);
					((ICurveControl)m_HostControl).GetXPosAtXValue(m_LeftXValue, ref m_LeftPosition);
					((ICurveControl)m_HostControl).GetXPosAtXValue(m_RightXValue, ref m_RightPosition);
				}

				// The flags are drawn before the fill, so they show through the semi-transparent
				// fill (alpha 112 of 255).
				DrawRegionTool(dc, m_PeaksUp, true, true);
				DrawFillTool(dc);
			}
			return true;
		}

		public bool Erase(Graphics dc)
		{
			// The host is refreshed only while the points are valid, and m_ValidPoints is cleared
			// after that. A second Erase therefore does nothing.
			if (m_ValidPoints)
			{ 
				//ovvercame the issue of regions disappearing by
				//refreshing the control.
				m_HostControl.Refresh();
				m_ValidPoints = false;
			}
			return true;
		}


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

		public int Width { get => m_Width; set => m_Width = value; }
		public int Height { get => m_Height; set => m_Height = value; }
		public Point Location { get => m_Location; set => m_Location = value; }

		public Color DrawColor
		{
			get
			{
				return m_DrawColor;
			}
			set
			{
				m_DrawColor = value;
				m_DrawPen.Dispose();
				m_DrawPen = new System.Drawing.Pen(m_DrawColor);
			}
		}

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
		/// Color that the tool should have when filling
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
				Color FillColor = Color.FromArgb(m_FillTransparency, m_FillColor);
				m_FillPen.Dispose();
				m_FillPen = new Pen(FillColor);
				m_FillBrush.Dispose();
				m_FillBrush = new SolidBrush(FillColor);
			}
		}

		public bool IsPointInTool(int X, int Y)
		{
			return true;
		}

		public bool KeyDownEvent(System.Windows.Forms.KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
		{
			DoInvalidate = false;
			EventUsed = false;
			return true;
		}

		public bool KeyUpEvent(System.Windows.Forms.KeyEventArgs e)
		{
			return false;
		}

		public bool MouseDownEvent(System.Windows.Forms.MouseEventArgs e)
		{
			// Clicks at X = 0 or X >= Width are ignored, so Width must be set by the host. A Width
			// of zero blocks every click.
			if (m_ControlActive && e.Button == MouseButtons.Left && e.X < Width && e.X > 0)
			{
				if (m_Grafx != null)
				{
					m_Grafx.Dispose();
				}
				m_Grafx = m_HostControl.CreateGraphics();

				// Location and Size are the starting values. GetDrawArea replaces them when the
				// host is a curve control.
				int left = Location.X;
				m_ActiveYPos = Location.Y;
				int width = Width;
				m_ActiveHeight = Height;

				if (m_HostControl as ICurveControl != null)
				{
					((ICurveControl)m_HostControl).GetDrawArea(ref left, ref m_ActiveYPos, ref width, ref m_ActiveHeight);
				}

				m_HostControl.Refresh();
				m_ValidPoints = true;
			}

			return true;
		}


		public bool MouseMoveEvent(System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ControlActive && e.Button == MouseButtons.Left && m_HostControl as ICurveControl != null)
			{


				if (e.X < Width && e.X > 0)
				{
					switch (m_PointState)
					{
						// If the dragged flag would cross the other one, the state switches. The
						// other flag then follows the cursor, so the flags never swap sides.
						// Example: left 330, right 360, cursor at 365. The right flag moves to 365
						// and the left one stays where it was.
						case PointControlStates.PointInMainLeft:
						{
							// Selected spike is the left
							if (m_RightPosition <= e.X)
								m_PointState = PointControlStates.PointInMainRight;

							break;
						}
						case PointControlStates.PointInMainRight:
						{
							if (m_LeftPosition >= e.X)
								m_PointState = PointControlStates.PointInMainLeft;

							break;
						}
					}

					switch (m_PointState)
					{
						case PointControlStates.PointInMainLeft:
						{
							m_LeftPosition = e.X;
							break;
						}
						case PointControlStates.PointInMainRight:
						{
							m_RightPosition = e.X;
							break;
						}
					}
				}

				((ICurveControl)m_HostControl).GetXValueAtXPos(m_LeftPosition, ref m_LeftXValue);
				((ICurveControl)m_HostControl).GetXValueAtXPos(m_RightPosition, ref m_RightXValue);
				// OnRegionChangedHandler fires on every drag step. OnRegionChangeCompleteHandler
				// fires only once, on mouse up.
				if (OnRegionChangedHandler != null)
				{
					if (((ICurveControl)m_HostControl).SelectedCurve as ICurveDisplayInterface != null)
						OnRegionChangedHandler((((ICurveControl)m_HostControl).SelectedCurve as ICurveDisplayInterface).DataVector, m_LeftXValue, m_RightXValue);
				}

				m_HostControl.Refresh();
			}
			else
			{
				// Without the left button held, hovering only runs the hit test. The flag chosen
				// here is the one a later drag moves, because MouseDownEvent does not set
				// m_PointState.
				GetControlForMove(m_PeaksUp, e.X, e.Y, ref m_PointState);
			}

			return true;
		}


		public bool MouseUpEvent(System.Windows.Forms.MouseEventArgs e)
		{
			if (m_ControlActive && e.Button == MouseButtons.Left)
			{
				if (m_Grafx != null)
				{
					m_Grafx.Dispose();
				}
				m_Grafx = m_HostControl.CreateGraphics();

				// The flag being dragged snaps to the release X, without the crossing check used
				// during the move.
				switch (m_PointState)
				{
					case PointControlStates.PointInMainLeft:
					{
						m_LeftPosition = e.X;
						break;
					}
					case PointControlStates.PointInMainRight:
					{
						m_RightPosition = e.X;
						break;
					}
				}

				// The state is reset so that the next drag has to start with a new hover hit test.
				m_PointState = PointControlStates.PointNotInControl;

				if (m_HostControl as ICurveControl != null)
				{
					((ICurveControl)m_HostControl).GetXValueAtXPos(m_LeftPosition, ref m_LeftXValue);
					((ICurveControl)m_HostControl).GetXValueAtXPos(m_RightPosition, ref m_RightXValue);
				}

				m_HostControl.Refresh();

				if (OnRegionChangeCompleteHandler != null)
				{
					if (((ICurveControl)m_HostControl).SelectedCurve as ICurveDisplayInterface != null)
						OnRegionChangeCompleteHandler((((ICurveControl)m_HostControl).SelectedCurve as ICurveDisplayInterface).DataVector,
							m_LeftXValue, m_RightXValue);
				}

			}
			return true;
		}

		public DisplayToolTypes ToolType
		{
			get { return DisplayToolTypes.RegionTool; }
		}

		public bool IsInputKey(Keys keyData)
		{
			return false;
		}

		public void SelectionChanged()
		{
		}

		public bool HasPendingMouseDown
		{
			get { return false; }
		}

		public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
		{
		}
		#endregion
	}
}
