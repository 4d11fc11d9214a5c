using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DisplayInterfaces;
using DataVectorInterfaces;



namespace Display2DTools
{
    /// <summary>
    /// Area Drawing Tool.
    /// </summary>
    [DisplayInterfaces.DisplayPlugin]
    public class AreaTool : IDrawingToolInterface
        {
        /// <summary>
        /// Event delegates
        /// </summary>
        public delegate void AreaChangedHandler(IDataVector DataVector, double XLeft, double XRight,
                                                           double BaseLeft, double BaseRight);
        public delegate void AreaChangeCompleteHandler(IDataVector DataVector, double XLeft, double XRight,
                                                           double BaseLeft, double BaseRight);
        /// <summary>
        /// Event handlers for this control. Called whenever cursor position/size is modified.
        /// </summary>
        public event AreaChangedHandler OnAreaChangedHandler;
        public event AreaChangeCompleteHandler OnAreaChangeCompleteHandler;

        /// <summary>
        /// Enumeration for control of point under mouse
        /// </summary>
        public enum PointControlStates {  // On what part of the control is the point?
            PointNotInControl = 0,
            PointInBaseLeft = 1,
            PointInBaseRight = 2,
            PointInMainLeft = 3,
            PointInMainRight = 4
            };

        /// <summary>
        /// Members to implement the interface
        /// </summary>
        private System.Windows.Forms.UserControl m_HostControl;      /// Curve control that will host the draw
        private Pen m_DrawPen;                    /// Color of the drawing pen
        private Pen m_FillPen;                    /// Color of the filling pen
        private Pen m_ExtraFillPen;
        private Graphics m_Grafx;                        /// Graphics object for draw
        private bool m_ControlActive;
        private Color m_DrawColor = Color.Black;         /// Pen color for interface object
        private Color m_BackgroundColor = Color.White;   /// Background color for interface object
        private Color m_FillColor = Color.LightGray;     /// Filling area color
        private int m_MainLeftPosition = 30;
        private int m_MainRightPosition = 60;
        private Color m_ExtraFillColor = Color.Gray;
        private Point m_Location = new Point(0, 0);    /// Location of this gauge on this control
        private PointControlStates m_PointState;
        private int m_OldWidth;

        // Control Variables
        private Point m_BaseLeftPosition;
        private Point m_BaseRightPosition;
        private const int ARROW_HEIGHT = 19;
        private const int ARROW_HALFWIDTH = 9;
        /// <summary>
        /// The LEFT and RIGHT bits combine with UP or DOWN, for example 1 + 4 = 5. FLAGTYPE_BOTH is
        /// LEFT | RIGHT.
        /// </summary>
        private const int FLAGTYPE_LEFT = 1;
        private const int FLAGTYPE_RIGHT = 2;
        private const int FLAGTYPE_BOTH = 3;
        private const int FLAGTYPE_UP = 4;
        private const int FLAGTYPE_DOWN = 8;
        private const int FLAG_HEIGHT = 19;
        private const int FLAG_WIDTH = 9;
        private const int FLAGDISTANCEFROMTOP = 19;
        /// <summary>
        /// The value is negative because the flag center sits above the bottom edge, and screen Y
        /// grows downward.
        /// </summary>
        private const int FLAGDISTANCEFROMBOTTOM = -10;
        private int m_ActiveXPos;    /// X position of the area;
        private int m_ActiveYPos;    /// Y position of the area;
        private int m_ActiveWidth;   /// Width of the area;
        private int m_ActiveHeight;  /// Height of the area;
        private int m_BaseLeftTop;
        private int m_BaseLeftBottom;
        private int m_BaseRightTop;
        private int m_BaseRightBottom;
        private double m_BaseLeftValue;
        private double m_BaseRightValue;
        private double m_LeftValue;
        private double m_RightValue;
        private int m_XOffset;
        private int m_Width;             /// Control Width
        private int m_Height;            /// Control Height

        /// <summary>
        /// Constructor. Creates drawing pen and fill pen
        /// </summary>
        public AreaTool()
            {
            m_DrawPen = new Pen(m_DrawColor);
            m_FillPen = new Pen(m_FillColor);
            m_ExtraFillPen = new Pen(m_ExtraFillColor);
            }

        private void FindInitialLocation(ICurveControl Curve)
            {
            // Default placement happens only while all four values are exactly zero.
            // SetInitialValues(0,0,0,0) therefore also triggers it on the next draw.
            if (m_BaseLeftValue == 0 && m_BaseRightValue == 0 && m_LeftValue==0 && m_RightValue == 0)
                {
                // With an active width of 300, the base points land at pixels 75 and 225 and the
                // main flags at 100 and 200. The integer division happens before multiplying, so
                // width 301 still gives 75 * 3 = 225.
                Curve.GetXValueAtXPos(m_ActiveWidth / 4, ref m_BaseLeftValue);
                Curve.GetXValueAtXPos(m_ActiveWidth / 4 * 3, ref m_BaseRightValue);
                Curve.GetXValueAtXPos(m_ActiveWidth / 3, ref m_LeftValue);
                Curve.GetXValueAtXPos(m_ActiveWidth / 3 * 2, ref m_RightValue);
                }
            }

        /// <summary>
        /// Main Drawing function
        /// </summary>
        /// <param name="dc">Drawing Context</param>
        /// <returns></returns>
        private bool DrawAreaTool(Graphics dc, ICurveControl Curve)
            {
            int UpDown = 0;
            int XPos = 0;
            int YPos = 0; 

            if (Curve == null)
                return false;
            
            // UpDown is a bit flag, 4 or 8. It is added to FLAGTYPE_LEFT or FLAGTYPE_RIGHT, for
            // example 1 + 8 = 9 for a left flag on a curve whose peaks point down.
            UpDown = Curve.PeaksUp ? FLAGTYPE_UP : FLAGTYPE_DOWN;

            FindInitialLocation(Curve);

            // XPos and YPos are reused as scratch for each conversion. The base Y always comes
            // from the curve at the base X, so the base line ends sit on the curve.
            Curve.GetXPosAtXValue(m_BaseLeftValue, ref XPos);
            m_BaseLeftPosition.X = XPos;
            Curve.GetXPosAtXValue(m_BaseRightValue, ref XPos);
            m_BaseRightPosition.X = XPos;

            Curve.GetYPosAtXPos(m_BaseLeftPosition.X, ref YPos);
            m_BaseLeftPosition.Y = YPos;
            Curve.GetYPosAtXPos(m_BaseRightPosition.X, ref YPos);
            m_BaseRightPosition.Y = YPos;

            // Pixel positions are rebuilt from the stored X values on every draw. A pixel change
            // only survives a redraw once it has been converted back into a value.
            Curve.GetXPosAtXValue(m_LeftValue, ref m_MainLeftPosition); 
            Curve.GetXPosAtXValue(m_RightValue, ref m_MainRightPosition);

            DrawFlag(dc, m_MainLeftPosition, m_ActiveYPos, m_ActiveYPos+m_ActiveHeight, FLAGTYPE_LEFT + UpDown);
            DrawFlag(dc, m_MainRightPosition, m_ActiveYPos, m_ActiveYPos+m_ActiveHeight, FLAGTYPE_RIGHT + UpDown);

            // The arrow flips when the peaks point down, or when fewer than ARROW_HEIGHT (19)
            // pixels remain above the base point. For example, top 10 and base Y 20 gives 20 - 19
            // = 1 < 10. A point above the area is pinned to its top edge.
            bool bLeftOpposite = UpDown == FLAGTYPE_DOWN;
            if (m_BaseLeftPosition.Y - ARROW_HEIGHT < m_ActiveYPos)
                {
                bLeftOpposite = true;
                if (m_BaseLeftPosition.Y < m_ActiveYPos)
                    m_BaseLeftPosition.Y = m_ActiveYPos;
                }
            bool bRightOpposite = UpDown == FLAGTYPE_DOWN;
            if (m_BaseRightPosition.Y - ARROW_HEIGHT < m_ActiveYPos)
                {
                bRightOpposite = true;
                if (m_BaseRightPosition.Y < m_ActiveYPos)
                    m_BaseRightPosition.Y = m_ActiveYPos;
                }

            // The fill is painted before the base line and arrows so they stay visible over it.
            FillArea(dc, Curve, m_MainLeftPosition, m_MainRightPosition, m_BaseLeftPosition.X, m_BaseRightPosition.X);
            dc.DrawLine(m_DrawPen, m_BaseLeftPosition.X, m_BaseLeftPosition.Y, m_BaseRightPosition.X, m_BaseRightPosition.Y);


            // YTop and YBottom are kept for PointInArrow. Hit testing is only correct after a draw
            // has run.
            this.DrawArrow(dc, m_BaseRightPosition, bRightOpposite, FLAGTYPE_RIGHT, out m_BaseRightTop, out m_BaseRightBottom);
            this.DrawArrow(dc, m_BaseLeftPosition, bLeftOpposite, FLAGTYPE_LEFT, out m_BaseLeftTop, out m_BaseLeftBottom);

 
            return true;
            }

        /// <summary>
        /// Draws a suite of arrows starting in Pos and going up or down according to the moderator PointUp
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="Pos"></param>
        /// <param name="PointUp"></param>
        /// <returns></returns>
        private bool DrawArrow(Graphics dc, Point Pos, bool PointUp, int Direction, out int YTop, out int YBottom)
            {
            int Vert = ARROW_HEIGHT;
            int XOfs = 2;
            int Count;
            int UpDownMultiplier;

            // When PointUp is true the arrow body lies below Pos and its tip touches Pos.
            // Otherwise the body lies above Pos.
            if (PointUp)
                {
                XOfs = -2;
                UpDownMultiplier = -2;
                Vert = ARROW_HEIGHT;
                YTop = Pos.Y;
                YBottom = Pos.Y + Vert;
                }
            else
                {
                XOfs = 2;
                UpDownMultiplier = 2;
                Vert = -ARROW_HEIGHT;
                YBottom = Pos.Y;
                YTop = Pos.Y + Vert;
                }

            dc.DrawLine(m_DrawPen, Pos.X, Pos.Y, Pos.X, Pos.Y + Vert);

            for (Count = 0; Count < ARROW_HALFWIDTH; Count++)
                {
                // Each column starts 2 pixels further from Pos than the previous one, which builds
                // a triangle. Column 0 spans Pos.Y+2 to Pos.Y+19, and column 8 spans only Pos.Y+18
                // to Pos.Y+19.
                dc.DrawLine(m_DrawPen, Pos.X + Count, Pos.Y - XOfs, Pos.X + Count, Pos.Y + Vert);
                dc.DrawLine(m_DrawPen, Pos.X - Count, Pos.Y - XOfs, Pos.X - Count, Pos.Y + Vert);
                XOfs += UpDownMultiplier;
                }


            return true;
            }

        /// <summary>
        /// Draws a flag for a LesserEqual,GreaterEqual  on Display Control 
        /// The flag has upper and lower boundries YMin and YMax
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="XPos"></param>
        /// <param name="YMin"></param>
        /// <param name="YMax"></param>
        /// <param name="FlagType"> This defines the two flags, the up/down position plus the direction 
        /// of the arrow</param>
        /// <returns></returns>
        private bool DrawFlag(Graphics dc, int XPos, int YMin, int YMax, int FlagType)
            {
            int Direction;
            int XOfs=2;
            int Count;
            int VertDispl; 
            int Forward=-1;
            int VertMultiplier=1;

            // A clear RIGHT bit means a flag extending left, with VertDispl = -19. Direction moves
            // the width back toward the pole by 2 each row.
            if ((FlagType & FLAGTYPE_RIGHT) == 0)
                {
                XOfs = -1;
                Direction = 2;
                VertDispl = -FLAG_HEIGHT;
                }
            else
                {
                XOfs = 1;
                Direction = -2;
                VertDispl = FLAG_HEIGHT;
                }

            // A downward flag swaps YMin and YMax so it hangs from the bottom of the area, and it
            // mirrors the row direction. Its center sits FLAGDISTANCEFROMBOTTOM (-10) from that
            // edge, while an upward flag centers 19 below the top.
            if ((FlagType & FLAGTYPE_DOWN) != 0)
                {
                int Temporary = YMin;
                YMin = YMax;
                YMax = Temporary;
                VertMultiplier = -1;
                Forward=GetVertFlagDispl(false); 
                }
            else
                {
                Forward= GetVertFlagDispl(true);
                }

            // For an upward flag the pole starts at YMin + 19 - 10 = YMin + 9. For a downward
            // flag, -10 + (-1)(-10) = 0, so the pole starts exactly at the bottom edge and runs to
            // the top.
            dc.DrawLine(m_DrawPen, XPos, YMin + Forward + VertMultiplier * FLAGDISTANCEFROMBOTTOM, XPos, YMax);
            dc.DrawLine(m_DrawPen, XPos + XOfs, YMin + Forward, XPos + VertDispl+XOfs, YMin + Forward);

            // Each pass draws the rows Count above and below the center. The width shrinks from 19
            // pixels at the center to 3 at Count 8, forming a pennant.
            for (Count = 0; Count < FLAG_WIDTH; Count++)
                {
                dc.DrawLine(m_DrawPen, XPos + XOfs, YMin + Forward + VertMultiplier * Count, XPos + VertDispl + XOfs, YMin + Forward + VertMultiplier * Count);
                dc.DrawLine(m_DrawPen, XPos + XOfs, YMin + Forward - VertMultiplier * Count, XPos + VertDispl + XOfs, YMin + Forward - VertMultiplier * Count);
                VertDispl += Direction;
                }

            // When both direction bits are set, a second, right-facing pennant is drawn on the
            // same pole.
            if ((FlagType & (FLAGTYPE_LEFT | FLAGTYPE_RIGHT)) == (FLAGTYPE_LEFT | FLAGTYPE_RIGHT))
                {
                XOfs = 1;
                Direction = -2;
                VertDispl = FLAG_HEIGHT;
                dc.DrawLine(m_DrawPen, XPos + XOfs, YMin + Forward, XPos + VertDispl+XOfs, YMin + Forward);
                for (Count = 0; Count < FLAG_WIDTH; Count++)
                    {
                    dc.DrawLine(m_DrawPen, XPos + XOfs, YMin + Forward + VertMultiplier * Count, XPos + VertDispl + XOfs, YMin + Forward + VertMultiplier * Count);
                    dc.DrawLine(m_DrawPen, XPos + XOfs, YMin + Forward - VertMultiplier * Count, XPos + VertDispl + XOfs, YMin + Forward - VertMultiplier * Count);
                    VertDispl += Direction;
                    }
                }
            return true;
            } 

        /// <summary>
        /// Fills the area between the main control points and the base
        /// </summary>
        /// <param name="dc">Drawing Context</param>
        /// <returns></returns>
        private bool FillArea(Graphics dc, 
                              ICurveControl Curve,
                              int XStart, int XEnd, int XBaseStart, int XBaseEnd)
            {
            bool Ret = false;
            bool UpDown = false;
            int YBaseStart=0;
            int YBaseEnd=0;

            if (Curve != null)
                {
                Curve.GetYPosAtXPos(XBaseStart, ref YBaseStart);
                Curve.GetYPosAtXPos(XBaseEnd, ref YBaseEnd);
                UpDown = Curve.PeaksUp; 
                Ret = FillAreaBetween(dc, Curve, XStart, XEnd, XBaseStart, XBaseEnd,
                                 YBaseStart, YBaseEnd, m_ActiveYPos, m_ActiveHeight + m_ActiveYPos, UpDown);
                }

            return Ret;
            }
        /// <summary>
        /// Fills a polygon defined by:
        /// (XStart,Top)-(XEnd,Top)-(XEnd,Bottom)-(XStart,Bottom) and (XBaseStart, YBaseBottom), (XBaseEnd, YBaseEnd)
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="XStart"></param>
        /// <param name="XEnd"></param>
        /// <param name="XBaseStart"></param>
        /// <param name="XBaseEnd"></param>
        /// <param name="YBaseStart"></param>
        /// <param name="YBaseEnd"></param>
        /// <param name="Top"></param>
        /// <param name="Bottom"></param>
        /// <param name="UpDirection"></param>
        /// <returns></returns>
        private bool FillAreaBetween(Graphics dc, 
                              ICurveControl Curve,
                              int XStart, int XEnd, int XBaseStart, int XBaseEnd,
                              int YBaseStart, int YBaseEnd, int Top, int Bottom, 
                              bool UpDirection)
            {
            bool Ret = false;
            // A zero-width base would make the slope divide by zero, so nothing is filled and the
            // call counts as done.
            if (XBaseStart == XBaseEnd)
                return true;

            int RealY;
            int YConv = 0; 
            double t;
            double m;

            int tmp; 
            if (XStart > XEnd)
                {
                tmp = XStart;
                XStart = XEnd;
                XEnd = tmp;
                }

            // The base endpoints are swapped together with their Y values, so each Y stays paired
            // with its own X after sorting.
            if (XBaseStart > XBaseEnd)
                {
                tmp = XBaseStart;
                XBaseStart = XBaseEnd;
                XBaseEnd = tmp;

                tmp = YBaseStart;
                YBaseStart = YBaseEnd;
                YBaseEnd = tmp;

                }
            // Line defining the base.
            m = (double)(YBaseStart-1 - YBaseEnd) / (double)(XBaseStart - XBaseEnd);
            // The fill boundary runs through (XBaseStart, YBaseStart - 1) and (XBaseEnd,
            // YBaseEnd). For example, a base from (100,200) to (200,150) gives m = (199 - 150) /
            // (100 - 200) = -0.49 and t = 199 + 49 = 248. At X = 150 that is 174.5, and the int
            // cast later truncates it to 174.
            t = YBaseStart-1 - m * XBaseStart;
            // The column at XStart holds the left flag pole, which is drawn before the fill.
            // Starting one column later, with an exclusive bound at XEnd, keeps the fill off both
            // poles.
            XStart++; 
            for (int Count = XStart; Count < XEnd; Count++)
                {
                RealY = (int)((Count * m) + t);
                if (RealY < Top)
                    RealY = Top;
                if (RealY > Bottom)
                    RealY = Bottom;

                Curve.GetYPosAtXPos(Count, ref YConv);
                // The curve Y is moved down one pixel before comparing. Both Ys are then clamped
                // to [Top, Bottom] so the fill never leaves the plot area.
                YConv++;
                if (YConv < Top)
                    YConv = Top;
                if (YConv > Bottom)
                    YConv = Bottom;

                // Screen Y grows downward, so YConv < RealY means the curve lies above the base
                // line. Only those columns get the main fill.
                if (YConv < RealY)
                    dc.DrawLine(m_FillPen, Count, RealY, Count, YConv);
                }
            // The second pass starts two columns right of the original XStart. It compares against
            // the base line moved 2 pixels down.
            XStart = 1 + XStart;

            for (int Count = XStart; Count < XEnd; Count++)
                {
                RealY = (int)((Count * m) + t)+2;
                if (RealY < Top)
                    RealY = Top;
                if (RealY > Bottom)
                    RealY = Bottom;

                Curve.GetYPosAtXPos(Count, ref YConv);
                if (YConv < Top)
                    YConv = Top;
                if (YConv > Bottom)
                    YConv = Bottom;

                // The extra fill covers columns where the curve dips more than 2 pixels below the
                // base line, using the extra fill pen.
                if (YConv > RealY)
                    dc.DrawLine(m_ExtraFillPen, Count, RealY, Count, YConv);

                }


            return Ret;
            }

        /// <summary>
        /// Checks to see if the Flag is down or up. If down it returns the distance from bottom
        /// otherwise, the distance from the top
        /// </summary>
        /// <param name="bUp"></param>
        /// <returns></returns>
        private int GetVertFlagDispl(bool bUp)
            {
            return bUp ? FLAGDISTANCEFROMTOP : FLAGDISTANCEFROMBOTTOM;
            }

        /// <summary>
        /// Determines if the point is in teh Arrow. Returns true if it is, false otherwise
        /// </summary>
        /// <param name="XPos"></param>
        /// <param name="YPos"></param>
        /// <param name="Arrow"></param>
        /// <param name="YTop"></param>
        /// <param name="YBottom"></param>
        /// <returns></returns>
        private bool PointInArrow(int XPos, int YPos, Point Arrow, int YTop, int YBottom)
            {
            bool Ret = false;
            bool Found = false;
            int Offset;

            // The loop is equivalent to |XPos - Arrow.X| <= ARROW_HALFWIDTH. Y must lie in (YTop,
            // YBottom], so the top row is excluded.
            for (Offset = -ARROW_HALFWIDTH; Offset <= ARROW_HALFWIDTH; Offset++)
                {
                if (Offset + Arrow.X == XPos)
                    {
                    Found = true;
                    break;
                    }
                }
            if (Found && YPos > YTop && YPos <= YBottom)
                Ret = true;
            return Ret;
            }

        /// <summary>
        /// Determines if the point is inside the Flag or not
        /// </summary>
        /// <param name="XPos"></param>
        /// <param name="YPos"></param>
        /// <param name="XFlag"></param>
        /// <param name="YFlagMin"></param>
        /// <param name="YFlagMax"></param>
        /// <param name="FlagType"></param>
        /// <returns></returns>
        private bool PointInFlag(int XPos, int YPos, int XFlag, int YFlagMin, int YFlagMax, int FlagType)
            {
            bool Ret = false;
            int Offset, HorzMult, HorzVal;
            bool Found;
            int Width;
            int WidthDispl=0; 
            int Vert; 
            Found = false;

            // The flag center must match the one DrawFlag uses: top + 19 for upward flags, bottom
            // - 10 for downward ones.
            Vert = ((FlagType & FLAGTYPE_UP) != 0) ? YFlagMin + GetVertFlagDispl(true) : YFlagMax + GetVertFlagDispl(false);


            // The scan finds the row distance from the flag center, up to FLAG_WIDTH (9). That
            // distance narrows the hit width below.
            for (Offset = -FLAG_WIDTH; Offset <= FLAG_WIDTH; Offset++)
                {
                if (Offset + Vert == YPos)
                    {
                    Found = true;
                    WidthDispl = Math.Abs(Offset);
                    }
                }

            if (Found)
                {
                // The hit width is 19 at the center row and 1 at distance 9. This matches the
                // pennant taper.
                Width = FLAG_HEIGHT - WidthDispl * 2;
                HorzVal = XFlag;
                if ((FlagType & FLAGTYPE_RIGHT) == 0)
                    HorzMult = -1;
                else
                    HorzMult = 1;

                for (Offset = 0; Offset < Width; Offset++)
                    {
                    if (HorzVal == XPos)
                        {
                        Ret = true;
                        // m_XOffset records how far the hit pixel lies from the pole, measured
                        // from XFlag.
                        m_XOffset = XFlag - HorzVal;
                        }
                    HorzVal += HorzMult;
                    }

                if ((FlagType & FLAGTYPE_BOTH) == FLAGTYPE_BOTH)
                    {
                    HorzMult = 1;
                    HorzVal = XFlag;
                    for (Offset = 0; Offset < Width; Offset++)
                        {
                        if (HorzVal == XPos)
                            {
                            Ret = true;
                            m_XOffset = XFlag - HorzVal;
                            }
                        HorzVal += HorzMult;
                        }
                    }
                }
            return Ret;
            }

        /// <summary>
        /// This function checks which of the main control points is in this coordinate.
        /// DrawArea needs to be called before using this, so that all the coordinates are updated. 
        /// </summary>
        /// <param name="Curve"></param>
        /// <param name="XPos">X Screen coordinate</param>
        /// <param name="YPos">Y Screen coordinate</param>
        /// <param name="PointState">Where is the point in relation to the control?</param>
        /// <returns>true if the point is in the control, false otherwise</returns>
        private bool GetControlForMove(ICurveControl Curve, int XPos, int YPos, ref PointControlStates PointState)
            {
            bool Ret = false;
            bool Positive = true;
            int UpDown = 0;

            PointState = PointControlStates.PointNotInControl;
            if (Curve != null)
                Positive = Curve.PeaksUp;

            // With no curve the tool assumes upward peaks, so hovering still works with a null
            // Curve.
            UpDown = Positive ? FLAGTYPE_UP : FLAGTYPE_DOWN;

            // Base arrows are tested before flags, and left before right. Where shapes overlap,
            // the first match wins.
            if (PointInArrow(XPos, YPos, m_BaseLeftPosition, m_BaseLeftTop, m_BaseLeftBottom))
                {
                PointState = PointControlStates.PointInBaseLeft;
                Ret = true;
                }
            else if (PointInArrow(XPos, YPos, m_BaseRightPosition, m_BaseRightTop, m_BaseRightBottom))
                {
                PointState = PointControlStates.PointInBaseRight;
                Ret = true;
                }
            else if (PointInFlag(XPos, YPos, m_MainLeftPosition, m_ActiveYPos, m_ActiveYPos+m_ActiveHeight, FLAGTYPE_LEFT + UpDown))
                {
                PointState = PointControlStates.PointInMainLeft;
                Ret = true;
                }
            else if (PointInFlag(XPos, YPos, m_MainRightPosition, m_ActiveYPos, m_ActiveYPos+m_ActiveHeight, FLAGTYPE_RIGHT + UpDown))
                {
                PointState = PointControlStates.PointInMainRight;
                Ret = true;
                }

            return Ret;
            }
        /// <summary>
        /// Sets the initial X values of the area limits and of the base line.
        /// </summary>
        /// <param name="LeftValue"></param>
        /// <param name="RightValue"></param>
        /// <param name="BaseLeftValue"></param>
        /// <param name="BaseRightValue"></param>
        public void SetInitialValues(double LeftValue, double RightValue, double BaseLeftValue, double BaseRightValue)
            {
            m_BaseLeftValue = BaseLeftValue;
            m_BaseRightValue = BaseRightValue;
            m_LeftValue = LeftValue;
            m_RightValue = RightValue;
            if (m_HostControl != null)
                m_HostControl.Refresh();
            }
        /// <summary>
        /// ControlActive property. True if the tool is selected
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
                if (m_Grafx != null)
                    m_Grafx.Dispose();
                // This needs a host control to be set first, or CreateGraphics fails. The previous
                // Graphics is disposed so only one is held.
                m_Grafx = m_HostControl.CreateGraphics();
                if (m_ControlActive)
                    Draw(m_Grafx);
                else
                    Erase(m_Grafx);
                }
            }

        /// <summary>
        /// Quick check whether the whole surface is to be used to capture the mouse
        /// </summary>
        public bool ToolUsesWholeSurface
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Clone this tool object
        /// </summary>
        /// <param name="ToolObject"></param>
        /// <returns>True if cloned correctly</returns>
        public bool CloneTo(out IDrawingToolInterface ToolObject)
            {
            ToolObject = new AreaTool();
            return CopyTo(ToolObject);
            }

        /// <summary>
        /// Only the colors are copied. The area values, host control and event subscribers stay
        /// with the source.
        /// </summary>
        public bool CopyTo(IDrawingToolInterface ToolObject)
            {
            ToolObject.BackgroundColor = BackgroundColor;
            ToolObject.DrawColor = DrawColor;
            ToolObject.FillColor = FillColor;
            return true;
            }

        /// <summary>
        /// Draws the tool on this control's surface using graphics
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public bool Draw(Graphics dc)
            {
            m_OldWidth = this.Width;
            if (m_ControlActive)
                {
                // If the host is not an ICurveControl, the active area is left unchanged and
                // DrawAreaTool draws nothing.
                ICurveControl Curve = m_HostControl as ICurveControl;
                if (Curve != null)
                    Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                DrawAreaTool(dc, Curve);
                }
            return true;
            }

        /// <summary>
        /// Erases this component from the screen. 
        /// This is asked frequently when the size of the control has been modified or it is no longer selected
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public bool Erase(Graphics dc)
            {
            // Erasing relies on the host repainting itself. The tool draws nothing over the old
            // image.
            m_HostControl.Refresh();
            return true;
            }

        /// <summary>
        /// Gets or sets the Host Control
        /// </summary>
        public System.Windows.Forms.UserControl HostControl
            {
            set
                {
                m_HostControl = value;
                // Setting a null host keeps the previous Graphics object undisposed and unchanged.
                if (m_HostControl != null)
                    {
                    if (m_Grafx != null)
                        m_Grafx.Dispose();
                    m_Grafx = m_HostControl.CreateGraphics();
                    }
                }
            get
                {
                return m_HostControl;
                }
            }

        /// <summary>
        /// Width Property -- Width of this control in pixels;
        /// </summary>
        public int Width
            {
            set
                {
                m_Width = value;
                }
            get
                {
                return m_Width;
                }
            }

        /// <summary>
        /// Height Property -- Height of this control in pixels;
        /// </summary>
        public int Height
            {
            set
                {
                m_Height = value;
                }
            get
                {
                return m_Height;
                }
            }

        /// <summary>
        /// Location Property -- Location of this control in host client coordinates
        /// </summary>
        public Point Location
            {
            set
                {
                m_Location = value;
                }
            get
                {
                return m_Location;
                }
            }

        /// <summary>
        /// Draw color -- Pen color for drawing elements of this control
        /// </summary>
        public System.Drawing.Color DrawColor
            {
            set
                {
                m_DrawColor = value;
                // The old pen is disposed before it is replaced, so each color change releases its
                // GDI+ handle.
                m_DrawPen.Dispose();
                m_DrawPen = new Pen(m_DrawColor);
                }
            get
                {
                return m_DrawColor;
                }
            }

        /// <summary>
        /// Background color -- Background color for erasing
        /// </summary>
        public System.Drawing.Color BackgroundColor
            {
            set
                {
                m_BackgroundColor = value;
                }
            get
                {
                return m_BackgroundColor;
                }
            }
        public System.Drawing.Color FillColor
            {
            set
                {
                m_FillColor = value;
                // The old pen is disposed before it is replaced, so each color change releases its
                // GDI+ handle.
                m_FillPen.Dispose();
                m_FillPen = new Pen(m_FillColor);
                }
            get
                {
                return m_FillColor;
                }
            }

        /// <summary>
        /// IsPointInGauge 
        /// </summary>
        /// <USERREMARKS>
        /// Returns wether the point is in this object -- e.g. the mouse pointer when clicked.
        /// Used for knowing whether a drawing tools has been selected after clicking.
        /// The host control will only call this function if the tool type is DrawingTool.
        ///</USERREMARKS>
        public bool IsPointInTool(int X, int Y)
            {
            // Every point counts as inside the tool, so any click on the host can select it.
            return true;
            }

        /// <summary>
        /// KeyDownEvent. 
        /// </summary>
        /// <USERREMARKS>
        /// User must include code to do something when a key is hit;
        /// The host control will only call this function if the tool is selected.
        ///</USERREMARKS>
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

        /// <summary>
        /// MouseDownEvent
        /// </summary>
        /// <USERREMARKS>
        /// User can include actions to undertake when the source control detects a mouse click
        /// This control does not need to react.
        /// Only called when the tool object is selected
        /// </USERREMARKS>
        public bool MouseDownEvent(System.Windows.Forms.MouseEventArgs e)
            {
            ICurveControl Curve;
            if (m_ControlActive)
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    if (e.X < this.Width && e.X > 0)
                        {
                        if (m_Grafx != null)
                            m_Grafx.Dispose();
                        m_Grafx = m_HostControl.CreateGraphics();
                        Curve = m_HostControl as ICurveControl;
                        if (Curve != null)
                            {
                            Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                            // Which part the press hit is decided from the coordinates stored by
                            // the last draw.
                            GetControlForMove(Curve, e.X, e.Y, ref m_PointState);
                            }
                        m_HostControl.Refresh();
                        }
            return true;
            }

        /// <summary>
        /// MouseMoveEvent
        /// </summary>
        /// <USERREMARKS>
        /// User can include actions to undertake when the source control detects a mouse move
        /// Only called when the tool object is selected
        /// </USERREMARKS>
        public bool MouseMoveEvent(System.Windows.Forms.MouseEventArgs e)
            {
            ICurveControl Curve = m_HostControl as ICurveControl;
            if (m_ControlActive)
                {
                if (e.Button == System.Windows.Forms.MouseButtons.Left && Curve!=null)
                    {
                    if (e.X < this.Width && e.X > 0)
                        {
                        switch (m_PointState)
                            {
                            case PointControlStates.PointInBaseLeft:
                                // If a handle is dragged past its partner, the drag hands over to
                                // the partner. The left position then never ends up right of the
                                // right one.
                                if (m_BaseRightPosition.X <= e.X)
                                    m_PointState = PointControlStates.PointInBaseRight;
                                break;

                            case PointControlStates.PointInBaseRight:
                                if (m_BaseLeftPosition.X >= e.X)
                                    m_PointState = PointControlStates.PointInBaseLeft;
                                break;

                            case PointControlStates.PointInMainLeft:
                                if (m_MainRightPosition <= e.X)
                                    m_PointState = PointControlStates.PointInMainRight;
                                break;

                            case PointControlStates.PointInMainRight:
                                if (m_MainLeftPosition >= e.X)
                                    m_PointState = PointControlStates.PointInMainLeft;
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
                            case PointControlStates.PointInMainLeft:
                                m_MainLeftPosition = e.X;
                                break;
                            case PointControlStates.PointInMainRight:
                                m_MainRightPosition = e.X;
                                break;
                            }
                        // All four positions are converted back to X values here. The refresh
                        // below rebuilds positions from these values, so skipping this would snap
                        // the handles back.
                        Curve.GetXValueAtXPos(m_BaseLeftPosition.X, ref m_BaseLeftValue);
                        Curve.GetXValueAtXPos(m_BaseRightPosition.X, ref m_BaseRightValue);
                        Curve.GetXValueAtXPos(m_MainLeftPosition, ref m_LeftValue);
                        Curve.GetXValueAtXPos(m_MainRightPosition, ref m_RightValue);
                        if (OnAreaChangedHandler != null)
                            {
                            // The event fires only when the selected curve implements
                            // ICurveDisplayInterface.
                            ICurveDisplayInterface CurveOb = Curve.SelectedCurve as ICurveDisplayInterface;
                            if (CurveOb != null)
                                OnAreaChangedHandler(CurveOb.DataVector, m_LeftValue, m_RightValue,
                                                                          m_BaseLeftValue, m_BaseRightValue);
                            }
                        m_HostControl.Refresh();
                        }
                    }
                else
                    {
                    // With no left button held, the hover only updates which part lies under the
                    // pointer. The next drag then uses that part.
                    GetControlForMove(Curve, e.X, e.Y, ref m_PointState);
                    }
                }
            return true;
            }


        /// <summary>
        /// MouseUpEvent
        /// </summary>
        /// <USERREMARKS>
        /// User can include actions to undertake when the source control detects a mouse button release
        /// Only called when the tool object is selected
        /// </USERREMARKS> 
        public bool MouseUpEvent(System.Windows.Forms.MouseEventArgs e)
            {
            ICurveControl Curve = m_HostControl as ICurveControl;
            if (m_ControlActive)
                {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                    // Positions are set here but not converted to values. The completion event
                    // reports the values from the last MouseMoveEvent.
                    switch (m_PointState)
                        {
                        case PointControlStates.PointInBaseLeft:
                            m_BaseLeftPosition.X = e.X;
                            break;
                        case PointControlStates.PointInBaseRight:
                            m_BaseRightPosition.X = e.X;
                            break;
                        case PointControlStates.PointInMainLeft:
                            m_MainLeftPosition = e.X;
                            break;
                        case PointControlStates.PointInMainRight:
                            m_MainRightPosition = e.X;
                            break;
                        }
                    m_HostControl.Refresh();
                    // The drag target is cleared after the refresh, so a later move without a
                    // press starts from no part.
                    m_PointState = PointControlStates.PointNotInControl;
                    if (OnAreaChangeCompleteHandler != null)
                        {
                        ICurveDisplayInterface CurveOb = Curve.SelectedCurve as ICurveDisplayInterface;
                        if (CurveOb != null)
                            OnAreaChangeCompleteHandler(CurveOb.DataVector, m_LeftValue, m_RightValue,
                                                                      m_BaseLeftValue, m_BaseRightValue);
                        }
                    }
                }
            return true;
            }

        /// <summary>
        /// Reports the tool type.
        /// </summary>
        public DisplayToolTypes ToolType
            {
            get
                {
                return DisplayToolTypes.DrawingTool;
                }
            }

        public bool IsInputKey(Keys keyData)
		    {
		    return false;
		    }

        public void SelectionChanged()
            {
            // The current values are raised again so listeners get them paired with the newly
            // selected curve's data vector.
            if (OnAreaChangedHandler != null)
                {
                ICurveControl Curve = m_HostControl as ICurveControl;
                if (Curve != null)
                    {
                    ICurveDisplayInterface CurveOb = Curve.SelectedCurve as ICurveDisplayInterface;
                    if (CurveOb != null)
                        OnAreaChangedHandler(CurveOb.DataVector, m_LeftValue, m_RightValue,
                                                                  m_BaseLeftValue, m_BaseRightValue);
                    }
                }
            }
        public bool HasPendingMouseDown
            {
            get
                {
                return false;
                }
            }

        public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
            {
            return;
            }
        }

    }
