/*
 * Overlays several editable X ranges on a host curve control and lets the user drag them. Each
 * region is a pair of X data values, with an optional level value and top value held in parallel
 * lists at the same index. Draw converts each region to pixels through ICurveControl and leaves
 * the results in shared fields. DrawRegionTool reads those fields to render the bars, optional
 * grips, level and top lines and a translucent fill. Mouse handling hit-tests with
 * IsMouseInARegion, records on mouse down which part was grabbed, edits it on each move while
 * converting pixels back to data values and raising events, and reports the whole list on mouse
 * up. Grip hit positions come from the most recent drawing, so Draw has to run before a grip can
 * be grabbed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DisplayInterfaces;


namespace Display2DTools
{
    /// <summary>
    /// The host control is expected to implement ICurveControl, because every conversion between
    /// pixels and data values goes through that interface.
    /// </summary>
    [DisplayPlugin]
    public class MultiRegionTool : IDrawingToolInterface
    {
        /// <summary>
        /// Raised from MouseUpEvent after a drag ends, passing the tool's own region and level list
        /// objects.
        /// </summary>
        public event RegionListChangedHandler OnRegionListChangedHandler;
        /// <summary>
        /// Raised while a bar or the region body is dragged, with a new XXPairObject holding the X
        /// data values that were also written into the stored region.
        /// </summary>
        public event RegionMovingHandler      OnRegionMovingHandler;
        /// <summary>
        /// Raised while the level line is dragged, after the new Y data value has already been
        /// written into LevelList.
        /// </summary>
        public event RegionLevelChangingHandler OnRegionLevelChangingHandler;
        public delegate void RegionListChangedHandler(List<NorleriaUtilities.XXPairObject> RegionList, List<double> LevelList);
        public delegate void RegionMovingHandler(NorleriaUtilities.XXPairObject NewRange);
        public delegate void RegionLevelChangingHandler(double NewLevel);
         
        /// <summary>
        /// Supplies the coordinate conversions and receives Refresh calls and cursor changes;
        /// assigning it also recreates m_Grafx.
        /// </summary>
        UserControl m_HostControl;

        /// <summary>
        /// Created from the host on host assignment, on mouse down and on deactivation; each
        /// replacement disposes the previous object.
        /// </summary>
        Graphics    m_Grafx;
        Pen         m_DrawPen;
        /// <summary>
        /// The pen and brush both use m_FillColor with alpha m_FillTransparency; FillArea draws
        /// columns with the pen and FillRegionBetween fills with the brush.
        /// </summary>
        Pen         m_FillPen;
        Brush       m_FillBrush;

        Color       m_DrawColor = Color.Black;
        Color       m_BackgroundColor = Color.White;
        Color       m_FillColor = Color.Aquamarine;

        bool m_ControlActive;
        /// <summary>
        /// When true, each region has a top Y value in m_TopList at the same index. That value is
        /// drawn as a horizontal line, limits the plain fill and can be dragged.
        /// </summary>
        bool m_UseTopList;

        /// <summary>
        /// Records what the current drag grabbed. MouseDownEvent fills these from the hit test and
        /// MouseMoveEvent reads them. At most one is true, because the hit test stops at its first
        /// match.
        /// </summary>
        bool m_InCenter, m_LeftBar, m_RightBar, m_LevelBar, m_TopBar;

        float m_WidthHandles = 1.0f;
        /// <summary>
        /// Set on a mouse-down hit and cleared on mouse up; it switches MouseMoveEvent between
        /// dragging and updating the hover cursor.
        /// </summary>
        bool  m_MouseDown;
        bool  m_UseLevelLine = false;
        bool  m_FillPeaks = false;
        bool m_DrawHandles;
        bool m_DrawBarHandles;
        /// <summary>
        /// Index of the region being dragged, used for all three lists.
        /// </summary>
        int   m_RegionIndex;
        /// <summary>
        /// Pixel row of the current region's top: its converted top value when m_UseTopList is on,
        /// otherwise the draw-area top.
        /// </summary>
        int m_TopPosition;

        int m_LevelLine;
        /// <summary>
        /// Mouse X minus each end's pixel position at mouse down, so a body drag keeps the region's
        /// width. For example, ends at 100 and 200 clicked at 150 give offsets of 50 and -50.
        /// </summary>
        int m_LeftOffset, m_RightOffset;
        /// <summary>
        /// Hit tolerance in pixels. Because the comparisons are strict, a bar can be grabbed at its
        /// own column and one pixel on either side.
        /// </summary>
        int m_Proximity = 2;
        /// <summary>
        /// Half the grip size, shared by drawing and hit testing, so each grip's clickable span is
        /// 21 pixels centred on it.
        /// </summary>
        int m_HandleHalfWidth = 10;
        List<NorleriaUtilities.XXPairObject> m_RegionList = new List<NorleriaUtilities.XXPairObject>();

        List<double> m_LevelList = new List<double>();

        List<double> m_TopList = new List<double>();
        /// <summary>
        /// Pixel ends of the region being drawn; Draw overwrites these starting values for each
        /// region before they are read.
        /// </summary>
        int m_LeftPosition = 330;
        int m_RightPosition = 360;
        /// <summary>
        /// Grip centres in pixels, computed while drawing and compared by the hit test. Because
        /// they are shared, they hold the values of the last region drawn.
        /// </summary>
        int m_LeftHandlePos = 1;
        int m_RightHandlePos = 1;
        int m_LevelHandlePos = 1;
        /// <summary>
        /// Grip placement as a fraction along each bar or along the level line, where 0.5 is the
        /// middle; sliding a grip rewrites its fraction.
        /// </summary>
        double m_LevelBarPosition = 0.5;
        double m_LeftBarPosition = 0.5;
        double m_RightBarPosition = 0.5;
        /// <summary>
        /// These let a grabbed grip also slide along the level line or along its vertical bar while
        /// the line or bar itself is being moved.
        /// </summary>
        bool m_AllowLevelHandleSliding;
        bool m_AllowVerticalBarHandleSliding;

        bool m_InLevelBarHandle, m_InLeftBarHandle, m_InRightBarHandle;
        int m_Width;
        int m_Height;
        /// <summary>
        /// Draw-area rectangle cached from GetDrawArea by Draw, the hit test and MouseDownEvent;
        /// MouseMoveEvent clamps against these cached values and does not fetch them again.
        /// </summary>
        int m_ActiveXPos;
        int m_ActiveYPos;
        int m_ActiveHeight;
        int m_ActiveWidth;
        
        /// <summary>
        /// When false, the hit test reports no hit, so nothing can be grabbed and the hover cursor
        /// stays an arrow.
        /// </summary>
        bool m_AllowEdit = true;
        /// <summary>
        /// With alpha 112 the fill is a little under half opaque, so the curve stays visible
        /// beneath it.
        /// </summary>
        int m_FillTransparency = 112; // 0-255

        Point m_Location = new Point(0, 0);

        /// <summary>
        /// Builds the default pens and brush; the property setters later dispose these and build
        /// replacements.
        /// </summary>
        public MultiRegionTool()
        {
            Color FillColor = Color.FromArgb(m_FillTransparency, m_FillColor);
            m_DrawPen = new Pen(m_DrawColor, m_WidthHandles);
            m_FillPen = new Pen(FillColor);
            m_FillBrush = new SolidBrush(FillColor);
            
        }
        #region Public Properties
        /// <summary>
        /// Returns the live list, so callers add or change regions directly and the next Draw picks
        /// up the changes.
        /// </summary>
        public List<NorleriaUtilities.XXPairObject> RegionList
        {
            get { return m_RegionList; }
        }
        /// <summary>
        /// Chooses, for every region, between the curve-following fill in FillArea and the plain
        /// rectangle in FillRegionBetween.
        /// </summary>
        public bool FillPeaks
        {
            get
            {
                return m_FillPeaks;
            }

            set
            {
                m_FillPeaks = value;
            }
        }
        /// <summary>
        /// Draws grips on the vertical bars; the grips are hit-tested whether or not they are
        /// drawn.
        /// </summary>
        public bool DrawHandles
        {
            get
            {
                return m_DrawHandles;
            }

            set
            {
                m_DrawHandles = value;
            }
        }
        /// <summary>
        /// Draws a grip on the level line; only this drawing path updates the level grip position
        /// that hit testing uses.
        /// </summary>
        public bool DrawBarHandles
        {
            get
            {
                return m_DrawBarHandles;
            }

            set
            {
                m_DrawBarHandles = value;
            }
        }
        /// <summary>
        /// Turns the level line on for drawing and dragging; when it is off, m_LevelLine stays at
        /// the draw-area top and FillArea uses that as the level.
        /// </summary>
        public bool UseLevelLine
        {
            get
            {
                return m_UseLevelLine;
            }

            set
            {
                m_UseLevelLine = value;
            }
        }
        /// <summary>
        /// The setter rebuilds the fill pen and brush with the new alpha; Color.FromArgb throws
        /// ArgumentException for values outside 0 to 255.
        /// </summary>
        public int FillTransparency
        {
            get
            {
                return m_FillTransparency;
            }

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
        /// <summary>
        /// Live list of level Y values, matched to regions by index. Draw uses an entry only if it
        /// exists, but the hit test finds level lines only when this list and RegionList have equal
        /// counts.
        /// </summary>
        public List<double> LevelList
        {
            get { return m_LevelList; }
        }
        /// <summary>
        /// Live list of top Y values by region index. When UseTopList is on, Draw indexes it for
        /// every region, so it needs at least as many entries as RegionList.
        /// </summary>
        public List<double> TopList
        {
            get { return m_TopList; }
        }
        public bool UseTopList
        {
            get
            {
                return m_UseTopList;
            }

            set
            {
                m_UseTopList = value;
            }
        }

        public bool AllowEdit
        {
            get
            {
                return m_AllowEdit;
            }
            set
            {
                m_AllowEdit = value;
            }
        }
        public bool AllowLevelHandleSliding
        {
            get
            {
                return m_AllowLevelHandleSliding;
            }

            set
            {
                m_AllowLevelHandleSliding = value;
            }
        }
        public bool AllowVerticalBarHandleSliding
        {
            get
            {
                return m_AllowVerticalBarHandleSliding;
            }

            set
            {
                m_AllowVerticalBarHandleSliding = value;
            }
        }


        #endregion

        #region Private Methods


        // Fill the screen between XStart and Xend on vertical lines Top and Bottom on screen
        // Assumes constant level. the line drawing function is faster than setting pixels one at a time
        bool FillRegionBetween(Graphics dc,int XStart, int XEnd, int Top, int Bottom)
        {

            // OutOfView is never set, so the method returns false. Example: ends 50 and 30 are
            // swapped to 30 and 50, the start moves to 31, and the rectangle is 19 pixels wide,
            // running from Top down to Bottom.
            bool OutOfView = false;

            // Check for specific boundary conditions         
            if (XStart > XEnd) 
            {
                int Temp = XStart;
                XStart = XEnd;
                XEnd = Temp;
            }
            XStart++; // we want to be inside the region, not on the edges

            int Y1 = Bottom;
            int Y2 = Top;

            // Actually fill the line
            dc.FillRectangle(m_FillBrush,XStart,Y2,XEnd-XStart, Y1-Y2);
            
            return OutOfView;
        }


        // Fill the screen between XStart and Xend on lines that start on the level and rise to the curve edge
        bool FillArea(Graphics dc,ICurveControl Curve,int XStart, int XEnd, int LevelLine, int Top, int Bottom)
        {
            // Draws one vertical line per pixel column between the level and the curve, clamping
            // both ends to the range Top to Bottom. It returns false in every case, including when
            // the curve or the graphics object is null, which skips drawing.
            bool OutOfView = false;
            if (Curve == null)
            {
                return false;
            }
            if (dc == null)
            {
                return false;
            }

            // PeaksUp selects which side is filled: when true, columns where the curve lies above
            // the level (smaller Y); otherwise, columns where it lies below.
            bool PeaksUp = Curve.PeaksUp;            

            // Check for specific boundary conditions         
            if (XStart > XEnd) 
            {
                int Temp = XStart;
                XStart = XEnd;
                XEnd = Temp;
            }
            XStart++; // we want to be inside the region, not on the edges

            int XIndex,Y1 = 0,Y2 =0;

        
            // Just calc the values to fill each line, then draw a line
            if (PeaksUp)
            {
                for (XIndex = XStart; XIndex < XEnd; XIndex++)
                {

                    // Example: a level of 150 and a curve at 90 give Y1 of 91 and a line from 150
                    // up to 91; a curve at 160 draws nothing, because Y1 is not above Y2.
                    Y2 = LevelLine;
                    if (Y2 < Top)
                    {
                        Y2 = Top;
                    }
                    if (Y2 > Bottom)
                    {
                        Y2 = Bottom;
                    }

                    Curve.GetYPosAtXPos(XIndex, ref Y1);
                    Y1++;
                    if (Y1 < Top)
                    {
                        Y1 = Top;
                    }
                    if (Y1 > Bottom)
                    {
                        Y1 = Bottom;
                    }
                    if (Y1 < Y2)
                    {
                        dc.DrawLine(m_FillPen, XIndex, Y2, XIndex, Y1); // draw from level line off screen to curve
                    }       
                 }

            }
            else
            {                              
                // Here the level is the upper end: a level of 100 and a curve at 160 give a line
                // from 161 up to 100.
                for (XIndex = XStart; XIndex < XEnd; XIndex++)
                {
                    Y1 = LevelLine;
                    if (Y1 < Top)
                    {
                        Y1 = Top;
                    }
                    if (Y1 > Bottom)
                    {
                        Y1 = Bottom;
                    }

                    Curve.GetYPosAtXPos(XIndex, ref Y2);
                    Y2++;
                    if (Y2 < Top)
                    {
                        Y2 = Top;
                    }
                    if (Y2 > Bottom)
                    {
                        Y2 = Bottom;
                    }
                    if (Y1 < Y2)
                    {
                        dc.DrawLine(m_FillPen, XIndex, Y2, XIndex, Y1); // draw from level line off screen to curve
                    }
                 }
            }

            return OutOfView;
        }

        #endregion

        bool IsMouseInARegion(int X, int Y, out bool InCenter, out bool LeftBar, out bool RightBar, out bool LevelBar,out bool TopBar,out int RegionIndex)
        {
            // Tests regions in list order and stops at the first hit, checking the left bar, then
            // the right bar, then, inside the region, the top line, the level line and finally the
            // body. It returns false with no regions, with editing off, with a host lacking
            // ICurveControl, or when Y is outside the draw area. The grip flags are cleared before
            // any exit.
            bool MouseInTool = false;
            int XStart = 0;
            int XEnd = 0;
            InCenter = false;
            LeftBar = false;
            RightBar = false;
            LevelBar = false;
            TopBar = false;
            m_InLevelBarHandle = false;
            m_InLeftBarHandle = false;
            m_InRightBarHandle = false;
            RegionIndex = 0;

            // Check for exits
            if (m_RegionList.Count == 0)
            {
                return false;
            }
            if (m_AllowEdit == false)
            {
                return false;
            }

            // Get drawing area of control
            ICurveControl curveControl = m_HostControl as ICurveControl;
            
            if (curveControl != null)
            {

                // Refreshes the cached draw area that MouseMoveEvent later clamps against.
                curveControl.GetDrawArea(ref m_ActiveXPos,ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                int TopY = m_ActiveYPos;
                if (Y >= TopY && Y <= (m_ActiveYPos + m_ActiveHeight))
                {
                    bool UseLevelList = false;
                    int Level = 0;
                    // Level lines are hit-tested only when every region has a level value.
                    if (m_UseLevelLine && (m_RegionList.Count == m_LevelList.Count))
                    {
                        UseLevelList = true;
                    }

                    for (int Index = 0; Index < m_RegionList.Count; Index++)
                    {

                        curveControl.GetXPosAtXValue(m_RegionList[Index].XValue1, ref XStart);
                        curveControl.GetXPosAtXValue(m_RegionList[Index].XValue2, ref XEnd);

                        // Confirm is start is less than end
                        if (XStart > XEnd)
                        {
                            // After this swap, "left" means the smaller pixel X, whichever of the
                            // two values it came from.
                            int X1 = XStart;
                            XStart = XEnd;
                            XEnd = X1;
                        }

                        // Example: a bar at X 100 is hit for X 99, 100 or 101. The left bar is
                        // tested first, so it wins over the right bar on a very narrow region.
                        if (X > (XStart - m_Proximity) && X < (XStart + m_Proximity))
                        {
                            LeftBar = true;
                            MouseInTool = true;
                            RegionIndex = Index;

                            // m_LeftHandlePos comes from the last drawing pass, so grip detection
                            // follows the last region drawn.
                            if (Y >= m_LeftHandlePos - m_HandleHalfWidth && Y <= m_LeftHandlePos + m_HandleHalfWidth)
                            {
                                m_InLeftBarHandle = true;
                            }

                            break;
                        }

                        if (X > (XEnd - m_Proximity) && X < (XEnd + m_Proximity))
                        {
                            RightBar = true;
                            MouseInTool = true;
                            RegionIndex = Index;

                            if (Y >= m_RightHandlePos - m_HandleHalfWidth && Y <= m_RightHandlePos + m_HandleHalfWidth)
                            {
                                m_InRightBarHandle = true;
                            }

                            break;
                        }

                        if (X > XStart && X < XEnd)
                        {
                            if (m_UseTopList)
                            {
                                // The converted Y is offset by the area top before comparing it
                                // with the mouse position, which is the same offset Draw applies.
                                curveControl.GetYPosAtYValue(m_TopList[Index], ref TopY);
                                TopY += m_ActiveYPos;

                                if (Y > (TopY - m_Proximity) && Y < (TopY + m_Proximity))
                                {
                                    TopBar = true;
                                    MouseInTool = true;
                                    RegionIndex = Index;
                                    break;
                                }
                            }
                            if (UseLevelList)
                            {
                                curveControl.GetYPosAtYValue(m_LevelList[Index], ref Level);
                                Level += m_ActiveYPos;
                                if (Y > (Level - m_Proximity) && Y < (Level + m_Proximity))
                                {
                                    LevelBar = true;
                                    MouseInTool = true;
                                    RegionIndex = Index;

                                    if (X >= m_LevelHandlePos - m_HandleHalfWidth && X <= m_LevelHandlePos + m_HandleHalfWidth)
                                    {
                                        m_InLevelBarHandle = true;
                                    }


                                    break;
                                }
                            }

                            // Neither line was close, so a point inside the region counts as the
                            // body, which drags the whole region.
                            InCenter = true;
                            MouseInTool = true;
                            RegionIndex = Index;
                            break;
                        }
                    }
                }
            }

            return MouseInTool;
        }

        #region IDrawingToolInterface Members

        bool DrawRegionTool(Graphics dc)
        {
            // Draws the region whose pixel positions Draw left in the shared fields, in this
            // order: left bar, right bar, level line, top line, then the translucent fill over
            // them. It also recomputes the vertical grip centres for the hit test. For example,
            // top 20, bottom 220 and fraction 0.5 put a grip centre at 120.
            int TopY = m_TopPosition;
            int BottomY = m_ActiveYPos + m_ActiveHeight;

            int VerticalCenter = ((BottomY - TopY) / 2) + TopY;
            m_LeftHandlePos = (int)((m_LeftBarPosition * (BottomY - TopY)) + TopY);
            m_RightHandlePos = (int)((m_RightBarPosition * (BottomY - TopY)) + TopY);

    

            // With DrawHandles off, a plain line replaces each bar, but the grip positions are
            // still computed and still hit-tested.
            if (m_DrawHandles)
            {
                DrawVerticalHandle(dc, TopY, BottomY, m_LeftPosition, m_LeftHandlePos);
            }
            else
            {
                dc.DrawLine(m_DrawPen, m_LeftPosition, TopY,m_LeftPosition, BottomY);
            }

            if (m_DrawHandles)
            {
                DrawVerticalHandle(dc, TopY, BottomY, m_RightPosition, m_RightHandlePos);
            }
            else
            {
                dc.DrawLine(m_DrawPen, m_RightPosition, TopY, m_RightPosition, BottomY);
            }

            if (m_UseLevelLine)
            {
    
                // DrawHorizontalHandle is what records the level grip's pixel X, so when bar
                // handles are off, m_LevelHandlePos keeps its last value.
                if(m_DrawBarHandles)
                {
                    DrawHorizontalHandle(dc,m_LevelLine, m_LeftPosition, m_RightPosition, VerticalCenter, m_LevelBarPosition);
                }
                else
                {
                    // Draw level line from beyond left region bar to past right region bar
                    dc.DrawLine(m_DrawPen, m_LeftPosition, m_LevelLine, m_RightPosition, m_LevelLine);
                }
                   

            }

            if (m_UseTopList)
            {
                dc.DrawLine(m_DrawPen, m_LeftPosition, m_TopPosition, m_RightPosition, m_TopPosition);
            }

            // With FillPeaks on, the fill runs between the level line and the curve, clamped to
            // the whole draw area; otherwise a rectangle runs from the region's top down to the
            // draw-area bottom.
            if (m_FillPeaks)
            {
                // Fill for peaks if level line set
                ICurveControl curveControl = m_HostControl as ICurveControl;
                FillArea(dc, curveControl, m_LeftPosition, m_RightPosition, m_LevelLine, m_ActiveYPos, m_ActiveHeight+m_ActiveYPos);
            }
            else
            {
                // Just a simple filling
                FillRegionBetween(dc, m_LeftPosition, m_RightPosition, m_TopPosition,BottomY);

            }


            return true;
        }

        /// <summary>
        /// Draws a grip centred on Center: two sides 8 pixels apart, end caps at Center plus and
        /// minus m_HandleHalfWidth, inner strokes, and then the bar above and below the grip. The
        /// side and stroke offsets are fixed numbers, so changing m_HandleHalfWidth moves only the
        /// caps and the bar gap, not the grip body.
        /// </summary>
        void DrawVerticalHandle(Graphics dc, int YMin,int YMax, int Position, int Center)
        {
            // Draw Vertical Handle
            dc.DrawLine(m_DrawPen, Position - 4, Center - 8, Position - 4, Center + 9);
            dc.DrawLine(m_DrawPen, Position + 4, Center - 8, Position + 4, Center + 9);

            dc.DrawLine(m_DrawPen, Position - 2, Center - m_HandleHalfWidth, Position + 3, Center - m_HandleHalfWidth);
            dc.DrawLine(m_DrawPen, Position - 2, Center + m_HandleHalfWidth, Position + 3, Center + m_HandleHalfWidth);

            dc.DrawLine(m_DrawPen, Position - 3, Center + 9, Position - 3, Center + m_HandleHalfWidth);
            dc.DrawLine(m_DrawPen, Position + 3, Center + 9, Position + 3, Center + m_HandleHalfWidth);
            dc.DrawLine(m_DrawPen, Position - 3, Center - 9, Position - 3, Center - m_HandleHalfWidth);
            dc.DrawLine(m_DrawPen, Position + 3, Center - 9, Position + 3, Center - m_HandleHalfWidth);

            dc.DrawLine(m_DrawPen, Position + 2, Center - 9, Position + 2, Center + m_HandleHalfWidth);
            dc.DrawLine(m_DrawPen, Position - 2, Center - 9, Position - 2, Center + m_HandleHalfWidth);

            // Draw line above handle
            dc.DrawLine(m_DrawPen, Position, YMin, Position, Center - m_HandleHalfWidth);
            // The lower bar segment starts at Center+11, one pixel past the bottom cap.
            dc.DrawLine(m_DrawPen, Position, Center + 11, Position, YMax);

  
        
        
        }

        /// <summary>
        /// Places the level grip at fraction HandleCenter between XLeft and XRight, stores that X
        /// in m_LevelHandlePos for hit testing, and draws the level line on both sides of it. For
        /// example, fraction 0.5 between 100 and 300 puts the grip at 200.
        /// </summary>
        void DrawHorizontalHandle(Graphics dc, int Level, int XLeft, int XRight, int VerticalCenter, double HandleCenter)
        {
            int ActualHandleCenterPos = (int)((HandleCenter * (XRight - XLeft)) + XLeft);
            m_LevelHandlePos = ActualHandleCenterPos;
            dc.DrawLine(m_DrawPen, ActualHandleCenterPos - m_HandleHalfWidth, Level - 2, ActualHandleCenterPos - m_HandleHalfWidth, Level + 3);
            dc.DrawLine(m_DrawPen, ActualHandleCenterPos + m_HandleHalfWidth, Level - 2, ActualHandleCenterPos + m_HandleHalfWidth, Level + 3);

            dc.DrawLine(m_DrawPen, ActualHandleCenterPos - 8, Level - 4, ActualHandleCenterPos + 9, Level - 4);
            dc.DrawLine(m_DrawPen, ActualHandleCenterPos - 8, Level + 4, ActualHandleCenterPos + 9, Level + 4);

            dc.DrawLine(m_DrawPen, ActualHandleCenterPos - 9, Level + 3, ActualHandleCenterPos - 9, Level + 4);
            dc.DrawLine(m_DrawPen, ActualHandleCenterPos + 9, Level + 3, ActualHandleCenterPos + 9, Level + 4);
            dc.DrawLine(m_DrawPen, ActualHandleCenterPos - 9, Level - 3, ActualHandleCenterPos - 9, Level - 4);
            dc.DrawLine(m_DrawPen, ActualHandleCenterPos + 9, Level - 3, ActualHandleCenterPos + 9, Level - 4);

            dc.DrawLine(m_DrawPen, ActualHandleCenterPos - 9, Level - 2, ActualHandleCenterPos + m_HandleHalfWidth, Level - 2);
            dc.DrawLine(m_DrawPen, ActualHandleCenterPos - 9, Level + 2, ActualHandleCenterPos + m_HandleHalfWidth, Level + 2);

            // When the level falls within a vertical grip's span, the line starts or ends 4 pixels
            // further in so it does not cross that grip. For example, a left grip at 120 and a
            // level at 115 fall within 110 to 130, so the line starts at XLeft+5 instead of
            // XLeft+1.
            int ExtraLeftWidth = 1;
            if(Level >= m_LeftHandlePos - m_HandleHalfWidth && Level <= m_LeftHandlePos + m_HandleHalfWidth)
            {
                ExtraLeftWidth = 5;
            }
            int ExtraRightWidth = 1;
            if (Level >= m_RightHandlePos - m_HandleHalfWidth && Level <= m_RightHandlePos + m_HandleHalfWidth)
            {
                ExtraRightWidth = 5;
            }

            dc.DrawLine(m_DrawPen, XLeft + ExtraLeftWidth, Level, ActualHandleCenterPos - m_HandleHalfWidth, Level);
            // The right segment normally ends at XRight, or at XRight-4 beside a grip.
            dc.DrawLine(m_DrawPen, ActualHandleCenterPos + 11, Level, XRight - ExtraRightWidth + 1, Level);


        }



        public bool ControlActive
        {
            get
            {
                return m_ControlActive;
            }
            set
            {
                // Turning the tool off recreates m_Grafx from the host and calls Erase, which
                // returns true without drawing; turning it on only stores the flag.
                m_ControlActive = value;
                if (m_ControlActive == false)
                {
                    if (m_Grafx != null)
                    {
                        m_Grafx.Dispose();
                    }
                    m_Grafx = m_HostControl.CreateGraphics();
                    this.Erase(m_Grafx);
                }

            }
        }

        public bool ToolUsesWholeSurface
        {
            get { return false; }
        }

        public bool CloneTo(out IDrawingToolInterface ToolObject)
        {
            // The clone is a new tool with default settings, because CopyTo returns true without
            // copying anything.
            ToolObject = new MultiRegionTool();
            return CopyTo(ToolObject);
        }

        public bool CopyTo(IDrawingToolInterface ToolObject)
        {
            return true;
        }

        public bool Draw(Graphics dc)
        {
            // With no regions, nothing is drawn and the method still returns true. For each region
            // in turn, it converts the X values into m_LeftPosition and m_RightPosition, sets
            // m_TopPosition and m_LevelLine from the lists or from the area top, and then calls
            // DrawRegionTool, which reads those fields.
            if(m_RegionList.Count > 0) // Just a quick exit
            {
                ICurveControl curveControl = m_HostControl as ICurveControl;
                curveControl.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);

                for (int Index = 0; Index < m_RegionList.Count; Index++)
                {
                    curveControl.GetXPosAtXValue(m_RegionList[Index].XValue1, ref m_LeftPosition);
                    curveControl.GetXPosAtXValue(m_RegionList[Index].XValue2, ref m_RightPosition);
               
                    if (m_UseTopList)
                    {
                        // Needs a TopList entry for every region; otherwise the List indexer
                        // throws ArgumentOutOfRangeException.
                        curveControl.GetYPosAtYValue(m_TopList[Index], ref m_TopPosition);
                        m_TopPosition += m_ActiveYPos;
                    }
                    else
                    {
                        m_TopPosition = m_ActiveYPos;
                    }
                    m_LevelLine = m_ActiveYPos; // Put this before "IF" so we can check mouse position later
                    if (m_UseLevelLine)
                    {
                        // A region without a level entry keeps the area-top default set just
                        // above.
                        if (m_LevelList.Count > Index)
                        {
                            curveControl.GetYPosAtYValue(m_LevelList[Index], ref m_LevelLine);
                            m_LevelLine += m_ActiveYPos;
                        }
                    }

                    DrawRegionTool(dc);
                }
            }


            return true;
        }

        public bool Erase(Graphics dc)
        {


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
                // Assigning null keeps the old graphics object; any other value replaces it.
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

        public Color DrawColor
        {
            get
            {
                return m_DrawColor;

            }
            set
            {
                // The pen is rebuilt with the current WidthHandles, and this pen draws all the
                // bars, lines and grips.
                m_DrawColor = value;
                m_DrawPen.Dispose();
                m_DrawPen = new Pen(m_DrawColor,m_WidthHandles);


            }
        }


        public float WidthHandles
        {
            get
            {
                return m_WidthHandles;

            }
            set
            {
                m_WidthHandles = value;
                m_DrawPen.Dispose();
                m_DrawPen = new Pen(m_DrawColor, m_WidthHandles);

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

        public Color FillColor
        {
            get
            {
                return m_FillColor;
            }
            set
            {
                m_FillColor = value;
                // The alpha of the given colour is replaced by m_FillTransparency, so changing the
                // colour keeps the current transparency.
                Color FillColor = Color.FromArgb(m_FillTransparency, m_FillColor);
                m_FillPen.Dispose();
                m_FillPen = new Pen(FillColor);
                m_FillBrush.Dispose();
                m_FillBrush = new SolidBrush(FillColor);

            }
        }

        public bool IsPointInTool(int X, int Y)
        {
            // Returns only whether the point hits any part. As a side effect, the hit test resets
            // the grip flags and the cached draw area that a drag in progress reads.
            bool res;
            bool InCenter, LeftBar, RightBar, LevelBar, TopBar;
            InCenter = LeftBar = RightBar = LevelBar = TopBar = false;
            int RegionIndex = 0;

            res = IsMouseInARegion(X, Y,out InCenter, out LeftBar, out RightBar, out LevelBar, out TopBar, out RegionIndex);

            return res;
        }

        //Event handlers
        public bool KeyDownEvent(System.Windows.Forms.KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
        {
            // Keys are ignored: both outputs are false and the call still reports true.
            DoInvalidate = false;
            EventUsed = false;

            return true;

        }

        public bool KeyUpEvent(System.Windows.Forms.KeyEventArgs e)
        {

            // Key releases are not handled.
            return false;
        }

        public bool MouseDownEvent(MouseEventArgs e)
        {
            // Returns true whether or not anything was grabbed. A hit stores the grabbed part and
            // region index in the m_InCenter to m_TopBar fields and m_RegionIndex, plus the
            // offsets that keep the width during a body drag. A miss leaves m_MouseDown false, so
            // later moves only update the cursor.
            if (m_RegionList.Count == 0)
            {
                return true;
            }
            // Get drawing area
            ICurveControl curveControl = m_HostControl as ICurveControl;
            
            if (curveControl != null)
            {
                curveControl.GetDrawArea(ref m_ActiveXPos, ref m_ActiveYPos, ref m_ActiveWidth, ref m_ActiveHeight);
                if (m_Grafx != null)
                {
                    m_Grafx.Dispose();
                }
                m_Grafx = m_HostControl.CreateGraphics();
                if (IsMouseInARegion(e.X, e.Y, out m_InCenter, out m_LeftBar, out m_RightBar, out m_LevelBar, out m_TopBar, out m_RegionIndex))
                {
                    m_MouseDown = true;
                    int XStart = 0;
                    int XEnd = 0;

                    curveControl.GetXPosAtXValue(m_RegionList[m_RegionIndex].XValue1, ref XStart);
                    curveControl.GetXPosAtXValue(m_RegionList[m_RegionIndex].XValue2, ref XEnd);
                    m_LeftOffset = e.X - XStart;
                    m_RightOffset = e.X - XEnd;

                    m_HostControl.Refresh();
                    return true;
                }
            }

          

            return true;
        }

        public bool MouseMoveEvent(MouseEventArgs e)
        {
            // While dragging, the method edits the grabbed part and returns false. When not
            // dragging, it hit-tests only to pick the cursor and returns whether the point is on
            // the tool. With no regions, it returns true.
            bool MouseHasBeenUsed = false;

            // Quick Exits
            if (m_RegionList.Count == 0)
            {
                return true;
            }

            if (m_MouseDown)
            {
                bool DoInvalidate = false;
                int XStart = 0;
                int XEnd = 0;
                
                ICurveControl curveControl = m_HostControl as ICurveControl;

                // Starts from the region's current pixel ends, so a bar drag changes only the
                // grabbed end.
                curveControl.GetXPosAtXValue(m_RegionList[m_RegionIndex].XValue1, ref XStart);
                curveControl.GetXPosAtXValue(m_RegionList[m_RegionIndex].XValue2, ref XEnd);

                if (m_LeftBar == true)
                {
                    // Clamped to 0 through m_ActiveWidth in pixels, using the draw area cached at
                    // the last hit test.
                    XStart = e.X;
                    DoInvalidate = true;
                    if (XStart < 0)
                    {
                        XStart = 0;
                    }
                    if (XStart > m_ActiveWidth)
                    {
                        XStart = m_ActiveWidth;
                    }

                    
                    // Sliding requires the grab to have started on the grip, sliding to be
                    // allowed, and the whole grip to stay inside the area. Example: area top 20,
                    // height 200 and mouse Y 70 give a position of 0.25.
                    if (m_InLeftBarHandle == true && m_AllowVerticalBarHandleSliding == true && e.Y > m_ActiveYPos + m_HandleHalfWidth && e.Y < (m_ActiveYPos + m_ActiveHeight) - m_HandleHalfWidth)
                    {
                        m_LeftBarPosition = (double)(e.Y - m_ActiveYPos) / (double)((m_ActiveYPos + m_ActiveHeight) - m_ActiveYPos);
                    }
                }

                if (m_RightBar == true)
                {
                    XEnd = e.X;
                    DoInvalidate = true;

                    if (XEnd < 0)
                    {
                        XEnd = 0;
                    }
                    if (XEnd > m_ActiveWidth)
                    {
                        XEnd = m_ActiveWidth;
                    }

                    if (m_InRightBarHandle == true && m_AllowVerticalBarHandleSliding == true && e.Y > m_ActiveYPos + m_HandleHalfWidth && e.Y < (m_ActiveYPos + m_ActiveHeight) - m_HandleHalfWidth)
                    {
                        m_RightBarPosition = (double)(e.Y - m_ActiveYPos) / (double)((m_ActiveYPos + m_ActiveHeight) - m_ActiveYPos);
                    }
                }

                if (m_InCenter == true)
                {
                    // Example with width 400: ends 100 and 200 grabbed at 150 and moved to 380
                    // give 330 and 430, and the overflow of 30 shifts both back to 300 and 400,
                    // keeping the width. Moving to 20 instead gives -30 and 70, which shift to 0
                    // and 100.
                    XStart = e.X - m_LeftOffset;
                    XEnd = e.X - m_RightOffset;
                    DoInvalidate = true;

                    if (XEnd > m_ActiveWidth)
                    {
                        XStart -= (XEnd - m_ActiveWidth);
                        XEnd = m_ActiveWidth;

                    }
                    if (XStart < 0)
                    {
                        XEnd -= XStart;
                        XStart = 0;

                    }
                }
                // Y (level) value

                if (m_LevelBar == true && m_UseLevelLine == true)
                {
                    // A level drag writes the new Y data value straight into LevelList but leaves
                    // DoInvalidate false, so the region's X values are not rewritten; the mouse
                    // must stay strictly inside the draw area vertically.
                    if (m_LevelList.Count > m_RegionIndex)
                    {
                        if(e.Y > m_ActiveYPos && e.Y < m_ActiveYPos + m_ActiveHeight)
                        {
                            double YValue = 0.0;
                            // The converter is given Y relative to the area top, which reverses
                            // the offset Draw adds.
                            curveControl.GetYValueAtYPos(e.Y - m_ActiveYPos, ref YValue);
                            m_LevelList[m_RegionIndex] = YValue;

                            // The grip slides along the level line as a fraction of the region's
                            // pixel width; for example, ends 100 and 300 with mouse X 250 give
                            // 0.75.
                            if (m_InLevelBarHandle == true && m_AllowLevelHandleSliding == true && e.X > XStart + m_HandleHalfWidth && e.X < XEnd - m_HandleHalfWidth)
                            {
                                m_LevelBarPosition = (double)(e.X - XStart) / (double)(XEnd - XStart);
                            }

                            if (OnRegionLevelChangingHandler != null)
                            {
                                OnRegionLevelChangingHandler(YValue);
                            }
                            m_HostControl.Refresh();
                        }

                    }
                }

                // Top Y (level) value

                if (m_TopBar == true && m_UseTopList == true)
                {
                    // Top drags have no vertical range check and raise no event; the new value is
                    // only written into TopList.
                    if (m_TopList.Count > m_RegionIndex)
                    {
                        double YValue = 0.0;
                        curveControl.GetYValueAtYPos(e.Y - m_ActiveYPos, ref YValue);
                        m_TopList[m_RegionIndex] = YValue;
                        m_HostControl.Refresh();
                    }
                }



                if (DoInvalidate == true)
                {

                    // The pixel ends are converted back to X data values and overwrite the grabbed
                    // region. A left bar dragged past the right one leaves XValue1 greater than
                    // XValue2, which the hit test and fills accept because they order the ends
                    // themselves.
                    double XStartValue = 0, XEndValue = 0;

                    // Convert back to DataX/Y Values
                    curveControl.GetXValueAtXPos(XStart, ref XStartValue);
                    curveControl.GetXValueAtXPos(XEnd, ref XEndValue);

                    m_RegionList[m_RegionIndex].XValue1 = XStartValue;
                    m_RegionList[m_RegionIndex].XValue2 = XEndValue;

                    if (OnRegionMovingHandler != null)
                    {
                        // A separate pair object is passed, so the stored region is not reached
                        // through it.
                        NorleriaUtilities.XXPairObject NewRange = new NorleriaUtilities.XXPairObject();
                        NewRange.XValue1 = XStartValue;
                        NewRange.XValue2 = XEndValue;
                        OnRegionMovingHandler(NewRange);
                    }

                    m_HostControl.Refresh();
                }
            }
            else
            {
                // Cursor choice: an arrow over the body or away from the tool, a vertical split
                // over a bar, and a horizontal split over a level or top line.
                bool InCenter, LeftBar, RightBar, LevelBar, TopBar;
                InCenter = LeftBar = RightBar = LevelBar = TopBar = false;
                int RegionIndex = 0;

                MouseHasBeenUsed = IsMouseInARegion(e.X, e.Y, out InCenter, out LeftBar, out RightBar, out LevelBar, out TopBar,out RegionIndex);
                if (InCenter == true)
                {
                    this.m_HostControl.Cursor = System.Windows.Forms.Cursors.Arrow;
                }
                else if(LeftBar == true || RightBar == true)
                {
                    this.m_HostControl.Cursor = System.Windows.Forms.Cursors.VSplit;
                }

                else if(LevelBar == true)
                {
                    this.m_HostControl.Cursor = System.Windows.Forms.Cursors.HSplit;
                }
                else if(TopBar == true)
                {
                        this.m_HostControl.Cursor = System.Windows.Forms.Cursors.HSplit;
                }
                else
                {
                    this.m_HostControl.Cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }


            return MouseHasBeenUsed;
        }

        public bool MouseUpEvent(MouseEventArgs e)
        {
            // Ends any drag and reports the region and level lists once. It returns true only when
            // there are no regions and false otherwise.
            bool MouseHasBeenUsed = false;

            // Quick Exits
            if (m_RegionList.Count == 0)
            {
                return true;
            }

            if (m_MouseDown == true)
            {
                m_MouseDown = false;
            
                if (OnRegionListChangedHandler != null)
                {
                    OnRegionListChangedHandler(m_RegionList,m_LevelList);
                }

                m_HostControl.Refresh();
            }


            return MouseHasBeenUsed;
        }

        public DisplayToolTypes ToolType
        {
            get { return DisplayToolTypes.MultiRegion; }
        }

        public bool IsInputKey(Keys keyData)
        {

            // No key is claimed as an input key.
            return false;
        }

        public void SelectionChanged()
        {

        }

        public bool HasPendingMouseDown
        {
            // Reports false even while a drag is in progress.
            get { return false; }
        }

        /// <summary>
        /// Leaves TopValue and BottomValue unchanged, so this tool adds nothing to the scale range.
        /// </summary>
        public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
        {

        }
        #endregion

     
    }
}
