/*
 * Draws a peak-height marker over a curve host: a line between two base arrows that sit on the
 * curve, and a double-sided flag that marks the peak's x position across the full plot height. The
 * user can drag any of the three markers with the mouse. Each marker has a pixel x position and a
 * data x value, converted through ICurveControl. Draw turns values into pixels, while mouse down
 * and mouse move turn pixels back into values. MouseDown finds the marker under the cursor and
 * stores it in m_PointState; MouseMove moves that marker and raises OnPeakHeightChangedHandler;
 * MouseUp clears the state and raises the completion event. Mouse events that hit no marker go to
 * the base roll-zoom handlers, and property setters copy their values into the base's RZ
 * properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using DisplayInterfaces;
using DataVectorInterfaces;
using NorleriaDefines;



namespace Display2DTools
{
	/// <summary>
	/// The wide graphical data display tool to find the peak height of
	/// some data in between two constraints.
	/// Assumptions:
	///		Left and Right Hand points for the tool must have different x values
	///		Upward or downward pointing 'peaks' cannot be mixed in the same data tool
	/// </summary>
	[DisplayPlugin]
	public class RZ_PeakHeightTool : BaseRollZoomTool, IDrawingToolInterface
	{
		#region Public_Interface
		/// <summary>
		/// Called when the height of the peak between the alignment points is changed
		/// </summary>
		public event PeakHeightChangedHandler     OnPeakHeightChangedHandler;
		/// <summary>
		/// Raised while a marker is dragged and from SelectionChanged. X is the peak's data x
		/// value, and the data vector comes from the host's selected curve.
		/// </summary>
		public delegate void PeakHeightChangedHandler(
			IDataVector DataVector,
			double X, double BaseLeft, double BaseRight);
		
		/// <summary>
		/// Called when a change of the peak height has been completed
		/// </summary>
		public event PeakHeightChangeCompleteHandler   OnPeakHeightChangeCompleteHandler;
		/// <summary>
		/// Raised once on mouse up, after a drag that started on one of the markers.
		/// </summary>
		public delegate void PeakHeightChangeCompleteHandler(
			IDataVector DataVector,
			double X, double BaseLeft, double BaseRight);

		#endregion Public_Interface
		#region Private_Types
		/// <summary>
		/// Marks which marker is being dragged. GetControlForMove sets it on mouse down,
		/// MouseMoveEvent can swap the two base states, and MouseUpEvent sets it back to
		/// PointNotInControl.
		/// </summary>
		public enum PointControlStates
		{
			PointNotInControl,
			PointInBaseLeft,
			PointInBaseRight,
			PointInMainFlag
		};
		#endregion Private_Types
		#region Private_Data_Members
		//---------- channel drawing control ----------
		private UserControl m_HostControl = null;
		/// <summary>
		/// Used for every line the tool draws. The DrawColor setter disposes it and replaces it.
		/// </summary>
		private Pen m_DrawPen = null;
		private Color m_DrawColor = Color.Black;
		private Color m_BackgroundColor = Color.White;
		private Color m_FillColor = Color.Red;
		/// <summary>
		/// Graphics from the host. It is disposed and created again each time the host is set, on
		/// each left click, and on deactivation.
		/// </summary>
		private Graphics m_Grafx = null;
		
		//--------- Activation and Valid --------------
		private bool m_ControlActive = false;
		/// <summary>
		/// Set once the three data values are filled in. Draw paints the marker only while this is
		/// set, and Erase clears it.
		/// </summary>
		private bool m_ValidPoints = false;

		//---- Drawing and Point detection members ----
		private PointControlStates m_PointState = PointControlStates.PointNotInControl;
		private const int ARROW_HEIGHT = 19;
		private const int ARROW_HALFWIDTH = 9;
		/// <summary>
		/// Flag bits: LEFT|RIGHT gives BOTH (3), and UP or DOWN chooses the orientation. Callers
		/// add BOTH to UP or DOWN, for example 3+4=7. Addition gives the same result as OR here
		/// because the bits do not overlap.
		/// </summary>
		private const int FLAGTYPE_LEFT = 0x1;
		private const int FLAGTYPE_RIGHT = 0x2;
		private const int FLAGTYPE_BOTH = 0x3;
		private const int FLAGTYPE_UP = 0x4;
		private const int FLAGTYPE_DOWN = 0x8;
		private const int FLAG_HEIGHT = 19;
		private const int FLAG_HALFWIDTH = 9;
		/// <summary>
		/// Offset of the flag centre from its starting edge: 19 pixels below the top for upward
		/// flags, and -(19-9) = -10, so 10 pixels above the bottom, for downward flags.
		/// </summary>
		private const int FLAGDISTANCEFROMTOP = FLAG_HEIGHT;				//distance that arrow is below top of curve
		private const int FLAGDISTANCEFROMBOTTOM = -(FLAG_HEIGHT-FLAG_HALFWIDTH);	//distance that arrow is above bottom of curve

		//----- Graphicsal Stuff (position relative to display host)
		private int m_ActiveXPos, m_ActiveYPos, m_ActiveWidth, m_ActiveHeight;
		/// <summary>
		/// Vertical extent of each arrow as last reported by DrawArrow. PointInArrow reads these,
		/// so hit testing matches the arrow as it was last drawn.
		/// </summary>
		private int m_BaseLeftTop, m_BaseLeftBottom;
		private int m_BaseRightTop, m_BaseRightBottom;
		
		
		/// <summary>
		/// Pixel positions relative to the host. If no values have been set, the first left click
		/// converts these defaults (250, 350 and 300) into data values.
		/// </summary>
		private Point m_BaseLeftPosition = new Point(250, 0);
		private Point m_BaseRightPosition = new Point(350, 0);
		private int m_MainPosition = 300;
		/// <summary>
		/// Data-space x values. While m_ValidPoints is set, Draw recomputes the pixel positions
		/// from these, so the marker follows the curve's scale.
		/// </summary>
		private double m_BaseLeftValue;
		private double m_BaseRightValue;
		private double m_PeakValue;
		
		//--- RZ Stuff ---
		private int m_Width = 0;
		private int m_Height = 0;
		private Point m_Location = new Point(0, 0);
		#endregion Private_Data_Members
		/// <summary>
		/// Only the pen needs creating; it uses the default black draw colour.
		/// </summary>
		public RZ_PeakHeightTool(  )
		{
			m_DrawPen = new Pen( m_DrawColor );
		}
		
		#region Drawing_Region
		/// <summary>
		/// Places each base arrow on the curve's y at its x. Arrows point up by default only when
		/// the curve's peaks point down. If a base point lies within FLAG_HEIGHT of the plot top,
		/// its arrow is forced to point up, and a y above the top is clamped to it. Example: with
		/// m_ActiveYPos 10 and y 20, 20-19=1 is less than 10, so the arrow points up, and y stays
		/// 20 because it is not above 10.
		/// </summary>
		private bool DrawPeakTool(Graphics dc, ICurveControl Curve)
		{
			bool Success = true;

			//---- Get points and determine orientation -----
			int FlagType = FLAGTYPE_UP;
			if (Curve != null)
			{
				FlagType = Curve.PeaksUp ? FLAGTYPE_UP : FLAGTYPE_DOWN;
			}

			//------- Ensure not to hit the top or bottom of the display ------
			int YPos = 0;
			// YPos is reused as the ref output for both lookups, so the second call overwrites it
			// after the first result is stored.
			Curve.GetYPosAtXPos(m_BaseLeftPosition.X, ref YPos);
			m_BaseLeftPosition.Y = YPos;
			Curve.GetYPosAtXPos(m_BaseRightPosition.X, ref YPos);
			m_BaseRightPosition.Y = YPos;
			bool LeftPointUp = (FlagType == FLAGTYPE_DOWN);
			bool RightPointUp = (FlagType == FLAGTYPE_DOWN);
			if ((m_BaseLeftPosition.Y-FLAG_HEIGHT) < m_ActiveYPos)
			{
				LeftPointUp = true;
				if ((m_BaseLeftPosition.Y) < m_ActiveYPos)
					m_BaseLeftPosition.Y = m_ActiveYPos;
			}
			if ((m_BaseRightPosition.Y-FLAG_HEIGHT) < m_ActiveYPos)
			{
				RightPointUp = true;
				if ((m_BaseRightPosition.Y) < m_ActiveYPos)
					m_BaseRightPosition.Y = m_ActiveYPos;
			}

			//---- Draw the base line then the two points ----
			dc.DrawLine( m_DrawPen, 
				m_BaseLeftPosition.X, m_BaseLeftPosition.Y, 
				m_BaseRightPosition.X, m_BaseRightPosition.Y);

			DrawArrow(dc, m_BaseLeftPosition.X, m_BaseLeftPosition.Y, 
				LeftPointUp, out m_BaseLeftTop, out m_BaseLeftBottom);

			DrawArrow(dc, m_BaseRightPosition.X, m_BaseRightPosition.Y, 
				RightPointUp, out m_BaseRightTop, out m_BaseRightBottom);

			//---- Draw the middle arrow (or Flag) within full extents of range ----
			DrawFlag(dc, m_MainPosition, m_ActiveYPos, m_ActiveYPos+m_ActiveHeight, FLAGTYPE_BOTH + FlagType);

			return Success;
		}

		/// <summary>
		/// Draws a stem of ARROW_HEIGHT pixels plus a column of lines on each side at XPos±I. Each
		/// column starts NextHalf further from the tip, so the columns shorten toward the edges.
		/// Pointing up, column 0 runs from YPos+2 to YPos+19 and column 8 from YPos+18 to YPos+19.
		/// That makes a triangle with its tip at YPos, and reports YTop=YPos and YBottom=YPos+19.
		/// Pointing down, the same shape is mirrored above YPos.
		/// </summary>
		private bool DrawArrow(Graphics dc, int XPos, int YPos, bool PointUp,
								out int YTop, out int YBottom)
		{
			bool Success = true;
			// This starting value is replaced in both branches below.
			int NextHalf = ARROW_HALFWIDTH-7;
			int Height;
			int Difference = 2;
			int I;

			if (PointUp)
			{
				NextHalf = -2;
				Difference = -2;
				Height = ARROW_HEIGHT;
				YTop = YPos;
				YBottom = YPos+Height;
			}
			else
			{
				NextHalf = 2;
				Difference = 2;
				Height = -ARROW_HEIGHT;
				YBottom = YPos;
				YTop = YPos+Height;
			}

			dc.DrawLine(m_DrawPen, XPos, YPos, XPos, YPos+Height);

			//--- Draw a close to filled in arrow ---
			for (I=0; I<ARROW_HALFWIDTH; I++)
			{
				dc.DrawLine(m_DrawPen, XPos+I,YPos-NextHalf, XPos+I, YPos+Height);
				dc.DrawLine(m_DrawPen, XPos-I,YPos-NextHalf, XPos-I, YPos+Height);					
				NextHalf += Difference;
			}
			return Success;
		}

		/// <summary>
		/// Draws a vertical line and a triangular flag head centred YMinExtent from YMin. Each head
		/// row is shorter by 2, so Width goes 19, 17, … 3 over rows centre±0..8. For DOWN the y
		/// ends are swapped and Direction becomes -1, so the head sits 10 pixels above the bottom.
		/// With UP, the line runs from YMin+19-10 = YMin+9 down to YMax. With DOWN, it runs from
		/// the bottom up to the top.
		/// </summary>
		private bool DrawFlag(Graphics dc, int XPos, int YMin, 
						int YMax, int FlagType)
		{
			int NextHalf = 2;
			int Width;
			int Difference = 2;
			int I;
			int Direction = 1;
			int YMinExtent;

			//---- Change to allow a vertical flag type/selector -------
			if ((FlagType & FLAGTYPE_RIGHT) == 0)
			{
				NextHalf = -1;
				Difference = 2;
				Width = -FLAG_HEIGHT;
			}
			else
			{
				NextHalf = 1;
				Difference = -2;
				Width = FLAG_HEIGHT;
			}

			if ((FlagType & FLAGTYPE_DOWN)!= 0)
			{
				int Temp = YMin;
				//--- Inverse Values ---
				YMin = YMax;
				YMax = Temp;
				Direction = -1;
				YMinExtent = GetVertFlagDispl(false);
			}
			else
			{
				YMinExtent = GetVertFlagDispl(true);
			}
			
			//---- Draw the vertical flag line + an extent below the flag (lollypop) ----
			dc.DrawLine(m_DrawPen, XPos, YMin+YMinExtent-Direction*(FLAG_HEIGHT-FLAG_HALFWIDTH), 
									XPos, YMax);

			//---- Draw the top of the flag ----
			dc.DrawLine(m_DrawPen, XPos+NextHalf, YMin+YMinExtent, 
									XPos+Width+NextHalf, YMin+YMinExtent);	

			//----- Draw the filled in part of the flag -----
			for (I=0; I<FLAG_HALFWIDTH; I++)
			{
				dc.DrawLine(m_DrawPen, XPos+NextHalf, YMin+YMinExtent+Direction*I, 
									XPos+Width+NextHalf, YMin+YMinExtent+Direction*I);

				dc.DrawLine(m_DrawPen, XPos+NextHalf, YMin+YMinExtent-Direction*I, 
									XPos+Width+NextHalf, YMin+YMinExtent-Direction*I);
				Width += Difference;
			}

			//---- Any additional drawing for types that point both left and right ----
			if ((FlagType & FLAGTYPE_BOTH) == FLAGTYPE_BOTH)
			{
				NextHalf = -1;
				Difference = -2;
				Width = FLAG_HEIGHT;
				dc.DrawLine(m_DrawPen, XPos-Width+NextHalf+1, YMin+YMinExtent, 
									XPos+NextHalf+1, YMin+YMinExtent);	
				//----- Draw the filled in part of the flag -----
				for (I=0; I<FLAG_HALFWIDTH; I++)
				{
					dc.DrawLine(m_DrawPen, XPos+NextHalf, YMin+YMinExtent+Direction*I, 
										XPos-Width+NextHalf, YMin+YMinExtent+Direction*I);
					dc.DrawLine(m_DrawPen, XPos+NextHalf, YMin+YMinExtent-Direction*I, 
										XPos-Width+NextHalf, YMin+YMinExtent-Direction*I);
					Width += Difference;
				}
			}	//End if both directions
			return true;
		}
		/// <summary>
		/// Returns 19 for upward flags and -10 for downward ones.
		/// </summary>
		private int GetVertFlagDispl(bool bUp)
		{
			
			if (!bUp)
				return FLAGDISTANCEFROMBOTTOM;
			else
				return FLAGDISTANCEFROMTOP;
		}

		/// <summary>
		/// Hit if XPos is within Arrow.X±9 and YPos lies in (YTop, YBottom]. The loop is the same
		/// as that range test. Example: for an arrow at x 250 with YTop 100, the point (255, 100)
		/// misses and (255, 101) hits.
		/// </summary>
		private bool PointInArrow(int XPos, int YPos, Point Arrow, int YTop, int YBottom)
		{
			bool Inside = false;
			bool AtX = false;
			int I;
			for (I=-ARROW_HALFWIDTH; I<=ARROW_HALFWIDTH; I++)
			{
				if ((I+Arrow.X) == XPos)
				{
					AtX = true;
					break;
				}
			}
			if (AtX && (YPos > YTop) && (YPos <= YBottom))
			{
				Inside = true;
			}
			return Inside;
		}

		/// <summary>
		/// Finds the head row the cursor is on, relative to the flag centre shifted by
		/// m_ActiveYPos, and keeps |I| for that row. A row at offset |I| is 19-2|I| pixels wide.
		/// Example: offset 3 gives 13 pixels, so with XFlag 300 it covers x 300..312 to the right
		/// and, for BOTH flags, 288..300 to the left. The vertical line itself is not a hit area.
		/// </summary>
		private bool PointInFlag(int XPos, int YPos, int XFlag, int YFlagMin, 
									int YFlagMax,int FlagType)
		{
			bool Inside = false;
			bool AtVert = false;
			int I;
			int HorzVal;
			int YDisplace;
			int YPositions = 0;

			AtVert = false;
			//---- Find out if along the pointer max ----
			if ((FlagType & FLAGTYPE_UP)!= 0)
				YDisplace = YFlagMin + GetVertFlagDispl(true);
			else
				YDisplace = YFlagMax + GetVertFlagDispl(false);

			for (I=-FLAG_HALFWIDTH; I<=FLAG_HALFWIDTH; I++)
			{
				if ((I+YDisplace + m_ActiveYPos) == YPos)
				{
					AtVert = true;
					YPositions = Math.Abs(I);
				}
			}

			//---- Now I have if at the vertical range of the flag -----
			if (AtVert)
			{
				YPositions = FLAG_HEIGHT-YPositions*2;
				HorzVal = XFlag;
				int HorzMult;

				if ((FlagType & FLAGTYPE_RIGHT) == 0)
				{
					HorzMult = -1;
				}
				else
				{
					HorzMult = 1;
				}
				for (I=0; I<YPositions; I++)
				{
					if (HorzVal == XPos)
					{
						Inside = true;
					}
					HorzVal += HorzMult;		
				}
				//---- Allow both types to be allowed in the tool ----
				if ((FlagType & FLAGTYPE_BOTH) == FLAGTYPE_BOTH)
				{
					HorzMult = -1;
					HorzVal = XFlag;
					for (I=0; I<YPositions; I++)
					{
						if (HorzVal == XPos)
						{
							Inside = true;
						}
						HorzVal += HorzMult;		
					}
				}
			}
			return Inside;
		}

		/// <summary>
		/// Tests the left arrow, then the right arrow, then the flag, and keeps the first hit.
		/// PointState is reset first, so a miss leaves PointNotInControl. The flag is tested
		/// against 0..Height, using the tool's Height property.
		/// </summary>
		private bool GetControlForMove(ICurveControl Curve, int XPos, int YPos, ref PointControlStates PointState)
		{
			bool Success = false;
			bool bUp = true;
			int FlagType = 0;
			PointState = PointControlStates.PointNotInControl;

			if (Curve != null)
				bUp = Curve.PeaksUp;

			FlagType = bUp ? FLAGTYPE_UP : FLAGTYPE_DOWN;


			if (PointInArrow(XPos, YPos, m_BaseLeftPosition, m_BaseLeftTop, m_BaseLeftBottom))
			{
				PointState = PointControlStates.PointInBaseLeft;
				Success = true;
			}
			else if (PointInArrow(XPos, YPos, m_BaseRightPosition, m_BaseRightTop, m_BaseRightBottom))
			{
				PointState = PointControlStates.PointInBaseRight;
				Success = true;
			}
			else if (PointInFlag(XPos, YPos, m_MainPosition, 
					0, Height, FLAGTYPE_BOTH+FlagType))
			{
				PointState = PointControlStates.PointInMainFlag;
				Success = true;
			}
			return Success;
		}

		#endregion Drawing_Region
		#region RZ_And_ExternalInterfaces
		/// <summary>
		/// Stores the data values and marks them valid, then asks the host to repaint so the marker
		/// appears at the new values.
		/// </summary>
		public void SetInitialValues(double PeakValue, double BaseLeftValue, double BaseRightValue)
		{
			m_BaseLeftValue = BaseLeftValue;
			m_BaseRightValue = BaseRightValue;
			m_PeakValue = PeakValue;
			m_ValidPoints = true;

			if (m_HostControl != null)
			{
				m_HostControl.Refresh();
			}

		}
		#endregion RZ_And_ExternalInterfaces
		#region IDrawingToolInterface_Members
		/// <summary>
		/// On deactivation this creates fresh Graphics from the host, so m_HostControl must be set.
		/// It then calls Erase, which clears m_ValidPoints and refreshes the host before the state
		/// is passed to the base.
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
				if (!m_ControlActive )
				{
					if (m_Grafx != null)
					{
						m_Grafx.Dispose();
					}
					m_Grafx = m_HostControl.CreateGraphics ();
					Erase(m_Grafx);
				}
				ControlActiveRZ = value;
			}
		}
		public bool ToolUsesWholeSurface
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The clone gets only the three colours. Its positions, values and host are left at their
		/// defaults.
		/// </summary>
		public bool CloneTo(out IDrawingToolInterface ToolObject)
		{
			ToolObject = new RZ_PeakHeightTool( );
			return CopyTo (ToolObject);
		}
		public bool CopyTo(IDrawingToolInterface ToolObject)
		{
			ToolObject.BackgroundColor = this.BackgroundColor;
			ToolObject.DrawColor = this.DrawColor;
			ToolObject.FillColor = this.FillColor;

			return true;
		}
		/// <summary>
		/// Reads the draw area and converts the stored values to pixels before drawing, so the
		/// marker follows any change of scale. The roll-zoom part is drawn whenever the tool is
		/// active, even without valid points.
		/// </summary>
		public bool Draw (Graphics dc)
		{
			if (ControlActive)
			{
				if( m_ValidPoints)
				{
					ICurveControl Curve = m_HostControl as ICurveControl;
					if (Curve != null)
					{
						Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, 
							ref m_ActiveHeight);
					}

					int XPos = 0;
					Curve.GetXPosAtXValue( m_BaseLeftValue, ref XPos );
					m_BaseLeftPosition.X = XPos;
					Curve.GetXPosAtXValue( m_BaseRightValue, ref XPos);
					m_BaseRightPosition.X = XPos;
					Curve.GetXPosAtXValue(m_PeakValue, ref m_MainPosition);

					DrawPeakTool (dc, Curve);
				}

				DrawRZ( dc );
			}
			return true;
		}
		/// <summary>
		/// Clears the valid flag and refreshes the host only if the marker was showing; the
		/// roll-zoom part is erased either way.
		/// </summary>
		public bool Erase(Graphics dc)
		{
			if ( m_ValidPoints )
			{
				m_ValidPoints = false;
				m_HostControl.Refresh();
			}
			EraseRZ( dc );
			return true;
		}
		/// <summary>
		/// Setting a non-null host replaces m_Grafx with Graphics from the new host. Setting null
		/// keeps the old Graphics object.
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
					m_Grafx = m_HostControl.CreateGraphics ();
				}

				HostControlRZ = value;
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
				WidthRZ = value;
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
				HeightRZ = value;
			}
		}

		public Point Location
		{
			get
			{
				return m_Location;
			}
			set
			{
				m_Location = value;
				LocationRZ = value;
			}
		}

		/// <summary>
		/// The old pen is disposed before a new one is made in the new colour.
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
				m_DrawPen.Dispose();
				m_DrawPen = new Pen( m_DrawColor );
				DrawColorRZ = value;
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
				BackgroundColorRZ = value;
			}
		}

		public Color FillColor
		{
			get
			{
				return m_FillColor;
			}
			set
			{
				m_FillColor = value;
				FillColorRZ = value;
			}
		}

		/// <summary>
		/// Returns true for any point.
		/// </summary>
		public bool IsPointInTool( int X, int Y )
		{	
			return true;
		}

		public bool KeyDownEvent( KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
		{
			DoInvalidate = false;
			EventUsed = false;
			return true;
		}

		public bool KeyUpEvent( KeyEventArgs e)
		{
			return false;
		}

		/// <summary>
		/// Acts only on left clicks strictly between Location.X and Location.X+Width. If no values
		/// exist yet, the current pixel positions become the data values, so the first click
		/// creates the marker. The hit test then sets m_PointState. A click that hits no marker
		/// goes to the base roll-zoom handler.
		/// </summary>
		public bool MouseDownEvent( MouseEventArgs e)
		{
			if (ControlActive)
			{
				if (e.X < (Width+Location.X))
				{
					if ( (e.X > Location.X) && (e.Button == MouseButtons.Left))
					{						
						if (m_Grafx != null)
						{
							m_Grafx.Dispose();
						}
						m_Grafx = m_HostControl.CreateGraphics ();
						ICurveControl Curve = m_HostControl as ICurveControl;
						if (Curve != null)
						{
							Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, 
								ref m_ActiveHeight);
							if (!m_ValidPoints)
							{
								Curve.GetXValueAtXPos( m_BaseLeftPosition.X, ref m_BaseLeftValue );
								Curve.GetXValueAtXPos( m_BaseRightPosition.X, ref m_BaseRightValue );
								Curve.GetXValueAtXPos( m_MainPosition, ref m_PeakValue );
							}
							m_ValidPoints = true;
							GetControlForMove(Curve, e.X,e.Y, ref m_PointState);
						}

						m_HostControl.Refresh();
					}
				}
				if ( m_PointState == PointControlStates.PointNotInControl)
				{
					MouseDownEventRZ(e);
				}
			}
			return true;
		}

		/// <summary>
		/// While a base arrow is dragged past the other one, control swaps to the other arrow.
		/// Example: left 250, right 350, and dragging left to x 360 moves the right arrow to 360
		/// while left stays at 250. After any move, all three values are recomputed from pixels.
		/// The change event fires only if the selected curve is an ICurveDisplayInterface.
		/// </summary>
		public bool MouseMoveEvent( MouseEventArgs e)
		{
			ICurveControl Curve = m_HostControl as ICurveControl;
			if (ControlActive)
			{
				if (m_PointState != PointControlStates.PointNotInControl)
				{
					if (e.X < (Width+Location.X))
					{
						if (e.X > Location.X)
						{
							switch (m_PointState)
							{
								case PointControlStates.PointInBaseLeft:
									if (m_BaseRightPosition.X <= e.X)
									{
										m_PointState  = PointControlStates.PointInBaseRight;
									}
									break;
								case PointControlStates.PointInBaseRight:
									if (m_BaseLeftPosition.X >= e.X)
									{
										m_PointState = PointControlStates.PointInBaseLeft;
									}
									break;
								default:
									break;
							}
							switch (m_PointState)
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
								default:
									break;
							}
							Curve.GetXValueAtXPos(m_BaseLeftPosition.X, ref m_BaseLeftValue);
							Curve.GetXValueAtXPos(m_BaseRightPosition.X, ref m_BaseRightValue);
							Curve.GetXValueAtXPos(m_MainPosition, ref m_PeakValue);
							if ( OnPeakHeightChangedHandler != null)
							{
								ICurveDisplayInterface CurveObj = Curve.SelectedCurve as ICurveDisplayInterface;
								if (CurveObj != null)
								{
									OnPeakHeightChangedHandler(CurveObj.DataVector, m_PeakValue, m_BaseLeftValue, m_BaseRightValue);
								}
							}

							m_HostControl.Refresh();
						}
					}
				}
				else
				{
					MouseMoveEventRZ(e);
				}
			}
			return true;
		}

		/// <summary>
		/// Ends a marker drag and reports the final values, or passes the release to the base when
		/// no marker was held.
		/// </summary>
		public bool MouseUpEvent( MouseEventArgs e)
		{
			if (ControlActive)
			{
				if (m_PointState != PointControlStates.PointNotInControl)
				{
					m_PointState = PointControlStates.PointNotInControl;
					if (OnPeakHeightChangeCompleteHandler != null)
					{
						ICurveControl Curve = m_HostControl as ICurveControl;
						ICurveDisplayInterface CurveObj = Curve.SelectedCurve as ICurveDisplayInterface;
						if (CurveObj != null)
						{
							OnPeakHeightChangeCompleteHandler(
								CurveObj.DataVector, m_PeakValue, m_BaseLeftValue, m_BaseRightValue);
						}
					}
				}
				else
				{
					MouseUpEventRZ(e);
				}
			}
			return true;
		}

		public DisplayToolTypes ToolType
		{
			get
			{
				return DisplayToolTypes.PeakSelection;
			}
		}

		public bool IsInputKey(Keys keyData)
		{
			return false;
		}
		/// <summary>
		/// Reports the current values against the newly selected curve's data vector. No marker
		/// positions change here.
		/// </summary>
		public void SelectionChanged()
		{
			ICurveControl Curve = m_HostControl as ICurveControl;
			if (( OnPeakHeightChangedHandler != null)&&
				(Curve != null))
			{
				ICurveDisplayInterface CurveObj = Curve.SelectedCurve as ICurveDisplayInterface;
				if (CurveObj != null)
				{
					OnPeakHeightChangedHandler(CurveObj.DataVector, m_PeakValue, m_BaseLeftValue, m_BaseRightValue);
				}
			}
		}
		public bool HasPendingMouseDown
		{
			get { return false; }
		}

		/// <summary>
		/// Leaves TopValue and BottomValue unchanged.
		/// </summary>
		public void GetToolRangeForScale(double LeftValue, double RightValue,
								ref double TopValue, ref double BottomValue)
		{
		}

		#endregion IDrawingToolInterface_Members

	}
}
