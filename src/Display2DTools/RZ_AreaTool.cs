/*
 * Draws an interactive area overlay on a curve control: two full-height pennant flags mark the
 * left and right limits, two arrows on the curve mark the ends of a straight baseline, and the
 * columns between the flags are shaded above and below that baseline. The four positions are kept
 * as curve x values, and each Draw converts them to pixels and stores them along with the arrow
 * extents. MouseDownEvent hit-tests those stored pixels to choose the handle held in m_PointState.
 * MouseMoveEvent then drags it, converts back to x values and raises OnAreaChangedHandler, and
 * MouseUpEvent raises OnAreaChangeCompleteHandler; all other mouse input goes to the
 * BaseRollZoomTool handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataVectorInterfaces;
using DisplayInterfaces;
using NorleriaDefines;
using NorleriaUtilities;

namespace Display2DTools
{
    /// <summary>
    /// Class to draw the area tool on curves.
    /// </summary>
    [DisplayPlugin()]
    public class RZ_AreaTool : BaseRollZoomTool, IDrawingToolInterface
    {
        #region Private Member Variables

        private Color m_DrawColor = Color.Black;
        private Color m_BackgroundColor = Color.White;
        private Color m_FillColor = Color.LightGray;
        /// <summary>
        /// Pixel x of the left and right limit flags. DrawAreaTool overwrites them from m_LeftValue
        /// and m_RightValue on each draw, and MouseMoveEvent writes them directly while dragging.
        /// </summary>
        private int m_MainLeftPosition = 30;
        private int m_MainRightPosition = 60;
        /// <summary>
        /// Host control. ControlActive and MouseDownEvent call CreateGraphics on it, so it must be
        /// set before either is used.
        /// </summary>
        private UserControl m_HostControl = null;
        private Pen m_DrawPen;
        private Pen m_FillPen;
        /// <summary>
        /// Pen for the shading below the baseline; it keeps Color.Gray because no property replaces
        /// it.
        /// </summary>
        private Color m_ExtraFillColor = Color.Gray;
        private Pen m_ExtraFillPen;
        /// <summary>
        /// Graphics created from the host control; each replacement disposes the previous one
        /// first.
        /// </summary>
        private Graphics m_Grafx = null;

        private Point m_Location = new Point(0, 0);
        private bool m_ControlActive = false;

        /// <summary>
        /// Handle grabbed by the last mouse down. It starts as PointNotInControl, the enum's first
        /// member, and MouseUpEvent resets it there.
        /// </summary>
        private PointControlStates m_PointState;

        /// <summary>
        /// Width as recorded at the start of each Draw.
        /// </summary>
        private int m_OldWidth = 0;

        /// <summary>
        /// Pixel points where the baseline meets the curve. X comes from the base values, or from
        /// the mouse while dragging, and Y is the curve height at that X, raised to the top of the
        /// draw area if it lies above it.
        /// </summary>
        private Point m_BaseLeftPosition;
        private Point m_BaseRightPosition;
        /// <summary>
        /// Each arrow body runs 19 pixels from its point, and its columns reach 8 pixels either
        /// side of center.
        /// </summary>
        const int ARROW_HEIGHT = 19;
        const int ARROW_HALFWIDTH = 9;

        /// <summary>
        /// Flag bits are combined by addition, which equals OR here because each is a separate bit:
        /// LEFT + UP gives 5 and RIGHT + DOWN gives 10. The side bits choose which way the pennant
        /// points, and UP/DOWN choose whether it sits near the top or the bottom of the draw area.
        /// </summary>
        private const int FLAGTYPE_LEFT = 1;
        private const int FLAGTYPE_RIGHT = 2;
        private const int FLAGTYPE_BOTH = 3;
        private const int FLAGTYPE_UP = 4;
        private const int FLAGTYPE_DOWN = 8;

        /// <summary>
        /// A pennant is 19 pixels long at its center row and has rows up to 8 pixels either side of
        /// that row.
        /// </summary>
        private const int FLAG_HEIGHT = ARROW_HEIGHT;
        private const int FLAG_WIDTH = ARROW_HALFWIDTH;

        /// <summary>
        /// Offset from the flag's reference edge to the pennant's center row. It is 19 pixels below
        /// the top edge for upward flags, and -10, meaning 10 pixels above the bottom edge, for
        /// downward flags.
        /// </summary>
        private const int FLAGDISTANCEFROMTOP = ARROW_HEIGHT;
        private const int FLAGDISTANCEFROMBOTTOM = -(FLAG_WIDTH + 1);
        /// <summary>
        /// Plot area returned by GetDrawArea, refreshed in Draw and MouseDownEvent. Flags span from
        /// m_ActiveYPos to m_ActiveYPos + m_ActiveHeight.
        /// </summary>
        private int m_ActiveXPos;
        private int m_ActiveYPos;
        private int m_ActiveWidth;
        private int m_ActiveHeight;

        /// <summary>
        /// Vertical span of each base arrow as last drawn. DrawArrow writes these and PointInArrow
        /// reads them, so hit tests match the last drawing.
        /// </summary>
        private int m_BaseLeftTop;
        private int m_BaseLeftBottom;
        private int m_BaseRightTop;
        private int m_BaseRightBottom;

        /// <summary>
        /// Positions in the curve's x units; these are the state that survives redraws. When all
        /// four are zero, FindInitialLocation treats the tool as unplaced and seeds them.
        /// </summary>
        private double m_BaseLeftValue;
        private double m_BaseRightValue;
        private double m_LeftValue;
        private double m_RightValue;
        /// <summary>
        /// Set by PointInFlag to XFlag minus the matched column. The result is zero or negative for
        /// a right flag and zero or positive for a left flag.
        /// </summary>
        private int m_XOffset;
        /// <summary>
        /// Stored here and forwarded to the base tool. Width together with Location bounds the x
        /// range that the mouse handlers accept.
        /// </summary>
        private int m_Width;
        private int m_Height;
        /// <summary>
        /// Mouse x minus each limit flag's x, taken at mouse down. A region drag subtracts these
        /// from the new mouse x, so both flags move by the same amount and keep their spacing.
        /// </summary>
        private int m_XPosLeftOffset;
        private int m_XPosRightOffset;

        /// <summary>
        /// Mouse x of the last left-button mouse down or region drag step.
        /// </summary>
        private int m_LastXPos;

        #endregion

        #region events

        /// <summary>
        /// Result of hit testing a mouse down against the handles. GetControlForMove checks them in
        /// order: left arrow, right arrow, left flag, right flag, region.
        /// </summary>
        public enum PointControlStates
        {
            PointNotInControl,
            PointInBaseLeft,
            PointInBaseRight,
            PointInMainLeft,
            PointInMainRight,
            PointInRegion
        }

        /// <summary>
        /// Raised on each drag step with the selected curve's data vector and four x values: the
        /// left and right limits, then the left and right baseline ends.
        /// </summary>
        public delegate void AreaChangedHandler(IDataVector DataVector, double XLeft, double XRight, double BaseLeft, double BaseRight);

        /// <summary>
        /// Event is triggered when area within area tool changes
        /// </summary>
        public event AreaChangedHandler OnAreaChangedHandler;

        /// <summary>
        /// Raised once at mouse up after a handle drag, with the same arguments as
        /// OnAreaChangedHandler.
        /// </summary>
        public delegate void AreaChangeCompleteHandler(IDataVector DataVector, double XLeft, double XRight, double BaseLeft, double BaseRight);
        public event AreaChangeCompleteHandler OnAreaChangeCompleteHandler;

        #endregion

        /// <summary>
        /// Creates the area tool and its pens.
        /// </summary>
        public RZ_AreaTool()
        {
            // Pens start from the default colors. The DrawColor and FillColor setters dispose and
            // rebuild the matching pen.
            m_DrawPen = new Pen(m_DrawColor);
            m_FillPen = new Pen(m_FillColor);
            m_ExtraFillPen = new Pen(m_ExtraFillColor);
        }

        /// <summary>
        /// Finds the initial location of the area tool
        /// </summary>
        private void FindInitialLocation(ICurveControl Curve)
        {
            // All four values at zero means the tool was never placed, including when
            // SetInitialValues passed four zeros. Positions are then seeded from m_ActiveWidth by
            // integer division: baseline ends at 1/4 and 3/4, flags at 1/3 and 2/3. For example, a
            // width of 600 gives base pixels 150 and 450 and flag pixels 200 and 400.
            // m_ActiveWidth must already hold the plot area, which Draw fetches first.
            if (m_BaseLeftValue == 0 && m_BaseRightValue == 0 && m_LeftValue == 0 && m_RightValue == 0)
            {
                Curve.GetXValueAtXPos(m_ActiveWidth / 4, ref m_BaseLeftValue);
                Curve.GetXValueAtXPos((m_ActiveWidth / 4) * 3, ref m_BaseRightValue);
                Curve.GetXValueAtXPos(m_ActiveWidth / 3, ref m_LeftValue);
                Curve.GetXValueAtXPos((m_ActiveWidth / 3) * 2, ref m_RightValue);
            }
        }

        /// <summary>
        /// Draws the area tool
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="Curve"></param>
        /// <returns></returns>
        private bool DrawAreaTool(Graphics dc, ICurveControl Curve)
        {
            int FlagOrientation = 0;
            if (Curve == null) return false;

            // Flags hang from the top when the curve peaks up and rise from the bottom when it
            // peaks down.
            FlagOrientation = Curve.PeaksUp ? FLAGTYPE_UP : FLAGTYPE_DOWN;

            FindInitialLocation(Curve);

            int XPos = 0;


            // Values are converted to pixels on every draw, so any change in the curve's
            // value-to-pixel mapping shows on the next draw.
            Curve.GetXPosAtXValue(m_BaseLeftValue, ref XPos);
            m_BaseLeftPosition.X = XPos;
            Curve.GetXPosAtXValue(m_BaseRightValue, ref XPos);
            m_BaseRightPosition.X = XPos;

            int Pos = 0;

            // Each baseline end takes the curve's own height at its x, so the baseline always
            // joins two points on the curve.
            Curve.GetYPosAtXPos(m_BaseLeftPosition.X, ref Pos);
            m_BaseLeftPosition.Y = Pos;
            Curve.GetYPosAtXPos(m_BaseRightPosition.X, ref Pos);
            m_BaseRightPosition.Y = Pos;

            // The flag pixel fields are overwritten here, so a drag only lasts through the values
            // MouseMoveEvent converts back.
            Curve.GetXPosAtXValue(m_LeftValue, ref m_MainLeftPosition);
            Curve.GetXPosAtXValue(m_RightValue, ref m_MainRightPosition);

            // Both flags span the full height of the draw area. The side bit plus the orientation
            // bit gives, for example, LEFT + UP = 5.
            DrawFlag(dc, m_MainLeftPosition, m_ActiveYPos, (m_ActiveYPos + m_ActiveHeight), FLAGTYPE_LEFT + FlagOrientation);
            DrawFlag(dc, m_MainRightPosition, m_ActiveYPos, (m_ActiveYPos + m_ActiveHeight), FLAGTYPE_RIGHT + FlagOrientation);


            //if the curves point down
            bool bLeftArrowPointUp = (FlagOrientation == FLAGTYPE_DOWN);
            // An arrow pointing up from a spot within 19 pixels of the top would leave the draw
            // area, so it is flipped to extend downward, and a spot above the top is pulled down
            // to it. For example, with a top of 10 and a point at 20, 20 - 19 = 1 < 10, so the
            // arrow flips, while 20 is not above 10, so Y stays.
            if (m_BaseLeftPosition.Y - ARROW_HEIGHT < m_ActiveYPos) 
            {
                bLeftArrowPointUp = true; //point the arrow downward to accomodate top area
                if (m_BaseLeftPosition.Y < m_ActiveYPos)
                {
                    m_BaseLeftPosition.Y = m_ActiveYPos;
                }
            }

            // Same rule for the right end, checked separately so each arrow can flip on its own.
            bool bRightArrowPointUp = (FlagOrientation == FLAGTYPE_DOWN);
            if (m_BaseRightPosition.Y - ARROW_HEIGHT < m_ActiveYPos)
            {
                bRightArrowPointUp = true;
                if (m_BaseRightPosition.Y < m_ActiveYPos)
                {
                    m_BaseRightPosition.Y = m_ActiveYPos;
                }
            }


            // Shading is drawn before the baseline and arrows, so those stay visible on top of it.
            FillArea(dc, Curve, m_MainLeftPosition, m_MainRightPosition, m_BaseLeftPosition.X, m_BaseRightPosition.X);
            dc.DrawLine(m_DrawPen, m_BaseLeftPosition.X, m_BaseLeftPosition.Y, m_BaseRightPosition.X, m_BaseRightPosition.Y);

            // The out arguments record each arrow's vertical span, which PointInArrow uses for hit
            // testing.
            DrawArrow(dc, m_BaseRightPosition, bRightArrowPointUp, FLAGTYPE_RIGHT, out m_BaseRightTop, out m_BaseRightBottom);
            DrawArrow(dc, m_BaseLeftPosition, bLeftArrowPointUp, FLAGTYPE_LEFT, out m_BaseLeftTop, out m_BaseLeftBottom);

            return true;
        }

        /// <summary>
        /// Draws a solid triangle with its apex at Pos. With PointUp the body runs 19 pixels below
        /// Pos, since screen y grows downward; otherwise it runs 19 pixels above. YTop and YBottom
        /// return that span.
        /// </summary>
        private bool DrawArrow(Graphics dc, Point Pos, bool PointUp, int Direction, out int YTop, out int YBottom)
        {
            int ArrowHeight;
            int HorzMult = 2;
            int Index;
           

            int HorzAdjust;
            if (PointUp)
            {
                HorzMult = -2;
                HorzAdjust = -2;
                ArrowHeight = ARROW_HEIGHT;

                YTop = Pos.Y;
                YBottom = Pos.Y + ArrowHeight;
            }
            else
            {
                HorzMult = 2;
                HorzAdjust = 2;
                ArrowHeight = -ARROW_HEIGHT;

                YBottom = Pos.Y;
                YTop = Pos.Y + ArrowHeight;
            }

            // The center column runs from the apex itself to the far end.
            dc.DrawLine(m_DrawPen, Pos.X, Pos.Y, Pos.X, Pos.Y + ArrowHeight);

            // Each column Index pixels off center starts 2 pixels further from the apex, so the
            // head tapers. With PointUp, Index 0 starts at Pos.Y+2 and Index 8 at Pos.Y+18, and
            // all columns end at Pos.Y+19, giving a triangle 17 columns wide.
            for (Index = 0; Index < ARROW_HALFWIDTH; Index++)
            {
                dc.DrawLine(m_DrawPen,
                    Pos.X + Index, Pos.Y - HorzMult,
                    Pos.X + Index, Pos.Y + ArrowHeight);
                dc.DrawLine(m_DrawPen,
                    Pos.X - Index, Pos.Y - HorzMult,
                    Pos.X - Index, Pos.Y + ArrowHeight);
                HorzMult += HorzAdjust;
            }
            
            return true;
        }

        /// <summary>
        /// Draws the flags
        /// </summary>
        /// <param name="dc"></param>
        private bool DrawFlag(Graphics dc, int XPos, int YMin, int YMax, int FlagType)
        {

            int FlagLength;
            int HorzMult = 2;
            int Index;
            int VertSign = 1;
            int VertDispl;

            int HorzAdjust;
            // Without the right bit, rows start 1 pixel left of the pole and reach 19 pixels
            // leftward; with it, they extend rightward.
            if ((FlagType & FLAGTYPE_RIGHT) == 0)
            {
                HorzMult = -1;
                HorzAdjust = +2;
                FlagLength = -FLAG_HEIGHT;
            }
            else
            {
                HorzMult = +1;
                HorzAdjust = -2;
                FlagLength = FLAG_HEIGHT;
            }

            // For downward flags the ends are swapped so YMin is the bottom edge, and VertSign
            // mirrors the row offsets.
            if ((FlagType & FLAGTYPE_DOWN) != 0)
            {
                int TempY = YMin;
                YMin = YMax;
                YMax = TempY;
                VertSign = -1;
                VertDispl = GetVertFlagDispl(false);
            }
            else
            {
                VertDispl = GetVertFlagDispl(true);
            }

            // The pole starts at YMin + VertDispl + VertSign*(-10). For upward flags that is
            // top+9, running to the bottom; for downward flags it is -10 + 10 = 0 from the bottom,
            // so it runs the whole height.
            dc.DrawLine(m_DrawPen,
                XPos, YMin + VertDispl + VertSign * FLAGDISTANCEFROMBOTTOM,
                XPos, YMax);

            // The center row sits at top+19 for upward flags and at bottom-10 for downward ones.
            dc.DrawLine(m_DrawPen,
                XPos + HorzMult, YMin + VertDispl,
                XPos + FlagLength + HorzMult, YMin + VertDispl);
            // Rows above and below the center shrink by 2 pixels per step, with lengths 19, 17,
            // ... 3 for Index 0 to 8, forming a pennant 17 rows tall that points away from the
            // pole.
            for (Index = 0; Index < FLAG_WIDTH; Index++)
            {
                dc.DrawLine(m_DrawPen,
                    XPos + HorzMult, YMin + VertDispl + VertSign * Index,
                    XPos + FlagLength + HorzMult, YMin + VertDispl + VertSign * Index);
                dc.DrawLine(m_DrawPen,
                    XPos + HorzMult, YMin + VertDispl - VertSign * Index,
                    XPos + FlagLength + HorzMult, YMin + VertDispl - VertSign * Index);
                FlagLength += HorzAdjust;
            }

            // When both side bits are set, a second right-pointing pennant with the same rows is
            // drawn.
            if ((FlagType & (FLAGTYPE_LEFT | FLAGTYPE_RIGHT)) == (FLAGTYPE_LEFT | FLAGTYPE_RIGHT))
            {
                HorzMult = +1;
                HorzAdjust = -2;
                FlagLength = FLAG_HEIGHT;
                dc.DrawLine(m_DrawPen,
                    XPos + HorzMult, YMin + VertDispl,
                    XPos + FlagLength + HorzMult, YMin + VertDispl);
                for (Index = 0; Index < FLAG_WIDTH; Index++)
                {
                    dc.DrawLine(m_DrawPen,
                        XPos + HorzMult, YMin + VertDispl + VertSign * Index,
                        XPos + FlagLength + HorzMult, YMin + VertDispl + VertSign * Index);
                    dc.DrawLine(m_DrawPen,
                        XPos + HorzMult, YMin + VertDispl - VertSign * Index,
                        XPos + FlagLength + HorzMult, YMin + VertDispl - VertSign * Index);
                    FlagLength += HorzAdjust;
                }
            }

            return true;
        }

        /// <summary>
        /// Fills the area between the curve and the base line
        /// </summary>
        /// <param name="dc"></param>
        private bool FillArea(Graphics dc, ICurveControl Curve, int XStart, int XEnd, int XBaseStart, int XBaseEnd)
        {
            bool Filled = false;
            bool bUp = false;
            int YStart = 0;
            int YEnd = 0;
            // The base heights are read again from the curve here, unclamped, rather than taken
            // from m_BaseLeftPosition. The draw area's top and bottom are passed as limits, and
            // the result is false when there is no curve.
            if (Curve != null)
            {
                Curve.GetYPosAtXPos(XBaseStart, ref YStart);
                Curve.GetYPosAtXPos(XBaseEnd, ref YEnd);
                bUp = Curve.PeaksUp;
                Filled = FillAreaBetween(dc, Curve, XStart, XEnd, XBaseStart, XBaseEnd, YStart, YEnd, m_ActiveYPos, m_ActiveHeight + m_ActiveYPos, bUp);
            }

            return Filled;
        }

        private bool FillAreaBetween(Graphics dc, ICurveControl Curve, int XStart, int XEnd, int XBaseStart, int XBaseEnd, int YBaseStart, int YBaseEnd, int Top, int Bottom, bool UpDirection)
        {
            bool Status = false;
            // Equal base x values would make the slope's divisor zero, so nothing is filled.
            if (XBaseStart == XBaseEnd) return true;
            

            // Sorting lets callers pass the flags and base ends in either order; each base Y moves
            // with its x.
            if (XStart > XEnd)
            {
                int Temp = XStart;
                XStart = XEnd;
                XEnd = Temp;
            }
            if (XBaseStart > XBaseEnd)
            {
                int Temp = XBaseStart;
                XBaseStart = XBaseEnd;
                XBaseEnd = Temp;
                Temp = YBaseStart;
                YBaseStart = YBaseEnd;
                YBaseEnd = Temp;
            }
            // The line runs through (XBaseStart, YBaseStart-1) and (XBaseEnd, YBaseEnd). For base
            // points (100,200) and (300,100), slope = 99/-200 = -0.495 and intercept = 199 + 49.5
            // = 248.5, which gives 100 at x=300.
            double Slope = (double)(YBaseStart - 1 - YBaseEnd) / (double)(XBaseStart - XBaseEnd);
            double Intercept = YBaseStart - 1 - Slope * XBaseStart;
            // Starting one column right of the left flag and stopping before the right flag keeps
            // the shading off both poles.
            XStart++;
            for (int Index = XStart; Index < XEnd; Index++)
            {
                // The cast truncates toward zero, and both heights are held within the draw area.
                int BaseY = (int)(Index * Slope + Intercept);
                if (BaseY < Top) BaseY = Top;
                if (BaseY > Bottom) BaseY = Bottom;
                int Y = 0;
                Curve.GetYPosAtXPos(Index, ref Y);
                Y++;
                if (Y < Top) Y = Top;
                if (Y > Bottom) Y = Bottom;
                // Where the curve lies above the baseline (smaller screen y), the column from the
                // baseline up to the curve is shaded with the fill pen.
                if (Y < BaseY)
                {
                    dc.DrawLine(m_FillPen, Index, BaseY, Index, Y);
                }
            }

            for (int Index = XStart; Index < XEnd; Index++)
            {
                // The second pass uses the baseline moved 2 pixels down and shades with the extra
                // pen wherever the curve lies below it.
                int BaseY = (int)(Index * Slope + Intercept) + 2;
                if (BaseY < Top) BaseY = Top;
                if (BaseY > Bottom) BaseY = Bottom;
                int Y = 0;
                Curve.GetYPosAtXPos(Index, ref Y);
                if (Y < Top) Y = Top;
                if (Y > Bottom) Y = Bottom;
                if (Y > BaseY)
                {
                    dc.DrawLine(m_ExtraFillPen, Index, BaseY, Index, Y);
                }
            }
            return Status;
        }

        private int GetVertFlagDispl(bool bUp)
        {
            // Returns -10 for downward flags and 19 for upward ones, the same offsets DrawFlag
            // uses for the pennant's center row.
            if (!bUp) return FLAGDISTANCEFROMBOTTOM;
            return FLAGDISTANCEFROMTOP;
        }

        private bool PointInArrow(int XPos, int YPos, Point Arrow, int YTop, int YBottom)
        {
            bool PointInTool = false;

            bool InLateral = false;
            // The loop amounts to |XPos - Arrow.X| <= 9. Y must satisfy YTop < Y <= YBottom from
            // the last draw. For an arrow at x=150 spanning 200 to 219, the point (155,210) hits,
            // while (160,210) and (150,200) miss.
            for (int Index = -ARROW_HALFWIDTH; Index <= ARROW_HALFWIDTH; Index++)
            {
                if (Index + Arrow.X == XPos)
                {
                    InLateral = true;
                    break; 
                }
            }
            if (InLateral && YPos > YTop && YPos <= YBottom)
            {
                PointInTool = true;
            }

            return PointInTool;
        }

        private bool PointInFlag(int XPos, int YPos, int XFlag, int YFlagMin, int YFlagMax, int FlagType)
        {
            bool PointInTool = false;

            bool InVert = false;
            int VertArrow;
            int Index, HorzVal;
            int Lines;
            int HorzMult;
            int Direction = 0;

            int YFlag;

            InVert = false;
            // YFlag is the pennant's center row placed as DrawFlag places it: top+19 for upward
            // flags, bottom-10 for downward ones.
            if ((FlagType & FLAGTYPE_UP) != 0)
            {
                YFlag = YFlagMin + GetVertFlagDispl(true);
            }
            else
            {
                YFlag = YFlagMax + GetVertFlagDispl(false);
            }

            // A hit needs a row within 9 of the center; Direction is its distance from the center.
            for (Index = -ARROW_HALFWIDTH; Index <= ARROW_HALFWIDTH; Index++)
            {
                if (Index + YFlag == YPos)
                {
                    InVert = true;
                    Direction = Math.Abs(Index);
                }
            }
            if (InVert)
            {
                // Lines = 19 - 2*Direction is that row's length, so the hit area tapers like the
                // drawn pennant, scanned from the pole outward. For a right flag at x=200 and a
                // row 3 off center, Lines = 13, so x from 200 to 212 hits.
                Lines = FLAG_HEIGHT - Direction * 2;
                HorzVal = XFlag;
                if ((FlagType & FLAGTYPE_RIGHT) == 0)
                {
                    HorzMult = -1;
                }
                else
                {
                    HorzMult = +1;
                }
                for (VertArrow = 0; VertArrow < Lines; VertArrow++)
                {
                    if (HorzVal == XPos)
                    {
                        PointInTool = true;
                        m_XOffset = XFlag - HorzVal;
                    }
                    HorzVal += HorzMult;
                }

                // When both side bits are set, the row is also scanned rightward.
                if ((FlagType & (FLAGTYPE_LEFT | FLAGTYPE_RIGHT)) == (FLAGTYPE_LEFT | FLAGTYPE_RIGHT))
                {
                    HorzMult = +1;
                    HorzVal = XFlag;
                    for (VertArrow = 0; VertArrow < Lines; VertArrow++)
                    {
                        if (HorzVal == XPos)
                        {
                            PointInTool = true;
                            m_XOffset = XFlag - HorzVal;
                        }
                        HorzVal += HorzMult;
                    }
                }
            }

            return PointInTool;
        }

        private bool PointInRegion(int XPos, int YPos)
        {
            bool InRegion = false;
            // Any point whose x lies between the two flags, inclusive, counts, whatever its y and
            // whichever flag is leftmost.
            int FlagMin = Math.Min(m_MainLeftPosition, m_MainRightPosition);
            int FlagMax = Math.Max(m_MainLeftPosition, m_MainRightPosition);
            if (XPos >= FlagMin && XPos <= FlagMax)
            {
                InRegion = true;
            }
            return InRegion;
        }

        private bool GetControlForMove(ICurveControl Curve, int XPos, int YPos, ref PointControlStates PointState)
        {
            bool PointChanged = false;
            bool bPeaksUp = true;

            int FlagType = 0;

            // The state is cleared first, so a miss leaves PointNotInControl.
            PointState = PointControlStates.PointNotInControl;

            // Without a curve, flags are assumed to point up, matching the default drawing
            // orientation.
            if (Curve != null) bPeaksUp = Curve.PeaksUp;
            FlagType = bPeaksUp ? FLAGTYPE_UP : FLAGTYPE_DOWN;

            // The first match wins, so arrows take precedence over flags and flags over the region
            // where they overlap.
            if (PointInArrow(XPos, YPos, m_BaseLeftPosition, m_BaseLeftTop, m_BaseLeftBottom))
            {
                PointState = PointControlStates.PointInBaseLeft;
                PointChanged = true;
            }
            else if (PointInArrow(XPos, YPos, m_BaseRightPosition, m_BaseRightTop, m_BaseRightBottom))
            {
                PointState = PointControlStates.PointInBaseRight;
                PointChanged = true;
            }
            else if (PointInFlag(XPos, YPos, m_MainLeftPosition, m_ActiveYPos, (m_ActiveYPos + m_ActiveHeight),
                FLAGTYPE_LEFT + FlagType))
            {
                PointState = PointControlStates.PointInMainLeft;
                PointChanged = true;
            }
            else if (PointInFlag(XPos, YPos, m_MainRightPosition, m_ActiveYPos, (m_ActiveYPos + m_ActiveHeight),
                FLAGTYPE_RIGHT + FlagType))
            {
                PointState = PointControlStates.PointInMainRight;
                PointChanged = true;
            }
            else if(PointInRegion(XPos, YPos))
            {
                PointState = PointControlStates.PointInRegion;
                PointChanged = true;
            }

            return PointChanged;
        }

        /// <summary>
        /// Sets antitative values of the x and y values for display on the associated control.
        /// </summary>
        /// <param name="LeftValue">The left point of the area tool specified in x position in the units specified by the numberproperties for x 
        /// of the parent graph for the ocurve associated with this arear tool.
        /// </param>
        /// <param name="RightValue">The rigth point of the area tool specified in x position in the units specified by the numberproperties for x 
        /// of the parent graph for the ocurve associated with this arear tool.</param>
        /// <param name="BaseLeftValue">The left  point of the base of the noise measurement tool.</param>
        /// <param name="BaseRightValue">The right point of the base of the noise measurement tool.
        /// Values are specified in x position in the units specified by the numberproperties for x 
        /// of the parent graph for the ocurve associated with this arear tool.
        ///</param>
        public void SetInitialValues(double LeftValue, double RightValue, double BaseLeftValue, double BaseRightValue)
        {
            // Values are in the curve's x units and take effect on the next draw. Four zeros count
            // as unplaced and are re-seeded there.
            m_BaseLeftValue = BaseLeftValue;
            m_BaseRightValue = BaseRightValue;
            m_LeftValue = LeftValue;
            m_RightValue = RightValue;

            //force a refresh
            if (m_HostControl != null)
            {
                // The refresh makes the host redraw with the new values; without a host they are
                // only stored.
                m_HostControl.Refresh();
            }
        }

        #region IDrawingToolInterface Members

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
                {
                    m_Grafx.Dispose();
                }
                // HostControl must be set before this setter runs, because graphics are created
                // from it.
                m_Grafx = m_HostControl.CreateGraphics();
                // Deactivating erases by repainting the host; activating draws straight away with
                // the fresh graphics.
                if (!m_ControlActive)
                {
                    Erase(m_Grafx);
                }
                else
                {
                    Draw(m_Grafx);
                }
                // The state is forwarded to the roll-zoom base tool.
                ControlActiveRZ = value;
            }
        }

        /// <summary>
        /// True if tool is active over whole surface of control.
        /// </summary>
        public bool ToolUsesWholeSurface
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Duplicates this tool and returns the new one
        /// </summary>
        /// <param name="ToolObject">Newly duplicated object</param>
        /// <returns>true if success</returns>
        public bool CloneTo(out IDrawingToolInterface ToolObject)
        {
            // Only the colors reach the new tool; its positions, values, host and event handlers
            // start empty.
            ToolObject = new RZ_AreaTool();
            return this.CopyTo(ToolObject);
        }


        /// <summary>
        /// Copies propeties of this object to the object provided
        /// </summary>
        /// <param name="ToolObject">Already created tool to copy data to</param>
        /// <returns>true=success</returns>
        public bool CopyTo(IDrawingToolInterface ToolObject)
        {
            // The target's DrawColor and FillColor setters rebuild its pens.
            ToolObject.BackgroundColor = this.BackgroundColor;
            ToolObject.DrawColor = this.DrawColor;
            ToolObject.FillColor = this.FillColor;
            return true;
        }

        /// <summary>
        /// Draws the tool using the graphics object provided
        /// </summary>
        /// <param name="dc">Graphucs object to drraw with</param>
        /// <returns>True is success, false otherwise</returns>
        public bool Draw(Graphics dc)
        {
            m_OldWidth = Width;
            // An inactive tool draws nothing but still returns true.
            if (m_ControlActive)
            {
                ICurveControl Curve = this.m_HostControl as ICurveControl;
                if (Curve != null)
                {
                    // The plot area is fetched before drawing, because the seeding, clamping and
                    // flag spans all depend on it.
                    Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                }
                // When the host is not an ICurveControl, DrawAreaTool draws nothing, but the
                // roll-zoom part still draws.
                DrawAreaTool(dc, Curve);
                DrawRZ(dc);
            }
            return true;
        }


        /// <summary>
        /// Erases the tool using the graphics object provided
        /// </summary>
        /// <param name="dc">Graphucs object to erase with</param>
        /// <returns>True is success, false otherwise</returns>
        public bool Erase(Graphics dc)
        {
            // Repaints the host, then lets the base tool erase its own part.
            this.m_HostControl.Refresh();
            EraseRZ(dc);
            return true;
        }

        /// <summary>
        /// Parent control to tbe tool
        /// </summary>
        public UserControl HostControl
        {
            get { return m_HostControl; }
            set
            {
                m_HostControl = value;

                // A null host leaves the existing graphics in place.
                if (m_HostControl != null)
                {
                    if (m_Grafx != null)
                    {
                        m_Grafx.Dispose();
                    }
                    m_Grafx = m_HostControl.CreateGraphics();
                }
                HostControlRZ = value;
            }
        }


        /// <summary>
        /// The width of the tool. .
        /// </summary>
        public int Width
        {
            get { return m_Width; }
            set
            {
                m_Width = value;
                WidthRZ = value;
            }
        }


        /// <summary>
        /// The height of the tool.
        /// </summary>
        public int Height
        {
            get { return m_Height; }
            set
            {
                m_Height = value;
                HeightRZ = value;
            }
        }

        /// <summary>
        /// The location of the tool
        /// </summary>
        public Point Location
        {
            get { return m_Location; }
            set
            {
                m_Location = value;
                LocationRZ = value;
            }
        }


        /// <summary>
        /// The drawing color to use with the draw pen.
        /// </summary>
        public Color DrawColor
        {
            get { return m_DrawColor; }
            set
            {
                m_DrawColor = value;
                // The old pen is disposed before it is replaced.
                m_DrawPen.Dispose();
                m_DrawPen = new Pen(m_DrawColor);
                DrawColorRZ = value;
            }
        }


        /// <summary>
        /// The background color
        /// </summary>
        public Color BackgroundColor
        {
            get { return m_BackgroundColor; }
            set
            {
                m_BackgroundColor = value;
                BackgroundColorRZ = value;
            }
        }


        /// <summary>
        /// The fill color to use with the fill pen.
        /// </summary>
        public Color FillColor
        {
            get { return m_FillColor; }
            set
            {
                m_FillColor = value;
                // Same pen replacement as DrawColor, for the shading above the baseline.
                m_FillPen.Dispose();
                m_FillPen = new Pen(m_FillColor);
                FillColorRZ = value;
            }
        }

        /// <summary>
        /// Determines whether the tool is at the point specified by the x and y values provided.
        /// </summary>
        /// <param name="X">x pos to test</param>
        /// <param name="Y">y pos to test</param>
        /// <returns>true if point is inside tool</returns>
        public bool IsPointInTool(int X, int Y)
        {
            // Every point counts as inside; handle hit testing is done by GetControlForMove.
            return true;
        }

        /// <summary>
        /// Handles the key down event. Inheriting tools should override
        /// and use this function to handle key persses.
        /// </summary>
        /// <param name="e">The event arguemnts from the key down event.</param>
        /// <param name="DoInvalidate">Must be set to true if the host control needs a refresh.</param>
        /// <param name="EventUsed">Set to true if the event was used.</param>
        /// <returns>true if event needs refreshing.</returns>
        public bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
        {
            // No keys are handled and no invalidation is requested.
            DoInvalidate = false;
            EventUsed = false;
            return true;
        }

        /// <summary>
        /// Handles the key up eevent.
        /// </summary>
        /// <param name="e">Event arguments for the key up event.</param>
        /// <returns>true if event used.</returns>
        public bool KeyUpEvent(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Handles the mouse down event
        /// </summary>
        /// <param name="e">Mouse event arguemnts for the down event.</param>
        /// <returns>true if event used</returns>
        public bool MouseDownEvent(MouseEventArgs e)
        {
            if (m_ControlActive)
            {
                //
                // Roll zoom tools move when the button is clicked.
                //

                if (e.X < this.Width + this.Location.X)
                {
                    if (e.X > Location.X)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            // For example, with the mouse at 250 and flags at 200 and 400, the
                            // offsets are 50 and -150; a region drag to 270 then puts the flags at
                            // 220 and 420.
                            m_XPosLeftOffset = e.X - m_MainLeftPosition;
                            m_XPosRightOffset = e.X - m_MainRightPosition;
                            m_LastXPos = e.X;
                            if (m_Grafx != null)
                            {
                                m_Grafx.Dispose();
                            }
                            m_Grafx = m_HostControl.CreateGraphics();
                            ICurveControl Curve = this.m_HostControl as ICurveControl;
                            if (Curve != null)
                            {
                                // The plot area is refreshed before the hit test, which uses the
                                // pixel positions and arrow spans from the last draw.
                                Curve.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                                GetControlForMove(Curve, e.X, e.Y, ref m_PointState);
                            }
                            this.m_HostControl.Refresh();
                        }
                    }
                }
                // When nothing was grabbed, including clicks outside the x range or with other
                // buttons, the roll-zoom base handles the click.
                if (m_PointState == PointControlStates.PointNotInControl)
                {
                    MouseDownEventRZ(e);
                }

            }
            return true;
        }

        /// <summary>
        /// Handles the mouse move event.
        /// </summary>
        /// <param name="e">Mouse event args for the mouse move event.</param>
        /// <returns>True if event used.</returns>
        public bool MouseMoveEvent(MouseEventArgs e)
        {
            ICurveControl Curve = this.m_HostControl as ICurveControl;
            if (m_ControlActive)
            {
                // While a handle is held the tool drags it; otherwise the move goes to the
                // roll-zoom base.
                if (m_PointState != PointControlStates.PointNotInControl)
                {
                    if (Curve != null)
                    {
                        if (e.X < this.Width + this.Location.X) 
                        {
                            if (e.X > Location.X)
                            {
                                // A handle that reaches its partner hands the drag over to it, so
                                // left and right never cross. For example, dragging the left arrow
                                // from 150 toward the right arrow at 450 switches to BaseRight at
                                // 450; the left end stays where it last was, and the right end
                                // follows the mouse.
                                switch (m_PointState)
                                {
                                    case PointControlStates.PointInBaseLeft:
                                        if (m_BaseRightPosition.X <= e.X)
                                        {
                                            m_PointState = PointControlStates.PointInBaseRight;
                                        }
                                        break;
                                    case PointControlStates.PointInBaseRight:
                                        if (m_BaseLeftPosition.X >= e.X)
                                        {
                                            m_PointState = PointControlStates.PointInBaseLeft;
                                        }
                                        break;
                                    case PointControlStates.PointInMainLeft:
                                        if (m_MainRightPosition <= e.X)
                                        {
                                            m_PointState = PointControlStates.PointInMainRight;
                                        }
                                        break;
                                    case PointControlStates.PointInMainRight:
                                        if (m_MainLeftPosition >= e.X)
                                        {
                                            m_PointState = PointControlStates.PointInMainLeft;
                                        }
                                        break;
                                    case PointControlStates.PointInRegion:
                                        // A region drag moves both flags by their mouse-down
                                        // offsets, keeping the distance between them.
                                        m_MainLeftPosition = e.X - m_XPosLeftOffset;
                                        m_MainRightPosition = e.X - m_XPosRightOffset;
                                        m_LastXPos = e.X;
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
                                // All four pixel positions are converted back to x values, which
                                // the next DrawAreaTool reads; baseline heights are recomputed
                                // from the curve then.
                                Curve.GetXValueAtXPos(m_BaseLeftPosition.X, ref m_BaseLeftValue);
                                Curve.GetXValueAtXPos(m_BaseRightPosition.X, ref m_BaseRightValue);
                                Curve.GetXValueAtXPos(m_MainLeftPosition, ref m_LeftValue);
                                Curve.GetXValueAtXPos(m_MainRightPosition, ref m_RightValue);

                                // The event is raised only when the selected curve is an
                                // ICurveDisplayInterface.
                                if (OnAreaChangedHandler != null)
                                {
                                    ICurveDisplayInterface CurveOb = Curve.SelectedCurve as ICurveDisplayInterface;
                                    if (CurveOb != null)
                                    {
                                        OnAreaChangedHandler(CurveOb.DataVector, m_LeftValue, m_RightValue, m_BaseLeftValue, m_BaseRightValue);
                                    }
                                }
                                this.m_HostControl.Refresh();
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
        }


        /// <summary>
        /// Handles the mouse up evenrt.
        /// </summary>
        /// <param name="e">Mouse event args for the mouse up event.</param>
        /// <returns>True if event used.</returns>
        public bool MouseUpEvent(MouseEventArgs e)
        {
            ICurveControl Curve = this.m_HostControl as ICurveControl;

            if (m_ControlActive)
            {
                if (m_PointState != PointControlStates.PointNotInControl)
                {
                    // Clearing the grab sends later moves to the roll-zoom base until the next
                    // handle hit.
                    this.m_HostControl.Refresh();
                    m_PointState = PointControlStates.PointNotInControl;

                    // The completion event carries the values from the last drag step.
                    if (OnAreaChangeCompleteHandler != null)
                    {
                        ICurveDisplayInterface CurveOb = Curve.SelectedCurve as ICurveDisplayInterface;
                        if (CurveOb != null)
                        {
                            OnAreaChangeCompleteHandler(CurveOb.DataVector, m_LeftValue, m_RightValue, m_BaseLeftValue, m_BaseRightValue);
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

        /// <summary>
        /// The tpe of tool designation.
        /// </summary>
        public DisplayToolTypes ToolType
        {
            get
            {
                return DisplayToolTypes.AreaTool;
            }
        }


        /// <summary>
        /// Determines whether the key data provided is handled by this control.
        /// </summary>
        /// <param name="keyData">Keydata int of key data to be tested.</param>
        /// <returns>True if handled, false otherwise.</returns>
        public bool IsInputKey(Keys keyData)
        {
            return false;
        }


        /// <summary>
        /// Handles the event when the selected curve changes by reporting
        /// the current area for the selected curve's data.
        /// </summary>
        public void SelectionChanged()
        {
            // Reports the unchanged positions tagged with the newly selected curve's data vector.
            // Nothing is sent when there is no handler, the host is not a curve control, or the
            // selection is not an ICurveDisplayInterface.
            ICurveControl Curve = this.m_HostControl as ICurveControl;
            if (OnAreaChangedHandler != null)
            {
                if (Curve != null)
                {
                    ICurveDisplayInterface CurveOb = Curve.SelectedCurve as ICurveDisplayInterface;
                    if (CurveOb != null)
                    {
                        OnAreaChangedHandler(CurveOb.DataVector, m_LeftValue, m_RightValue, m_BaseLeftValue, m_BaseRightValue);
                    }
                }
            }
        }

        /// <summary>
        ///Indicates whether there is a pending mouse down
        ///necessary if drawing a line
        /// </summary>
        public bool HasPendingMouseDown
        {
            // Always false; no mouse down is ever left pending.
            get { return false; }
        }

        /// <summary>
        /// Leaves TopValue and BottomValue as passed in.
        /// </summary>
        public void GetToolRangeForScale(double LeftValue, double RightValue, 
            ref double TopValue, ref double BottomValue)
        {
        }
  
        #endregion
    }
}
