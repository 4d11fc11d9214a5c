/*
 * Moves the text labels attached to a data vector so they stay clear of the plotted curve and of
 * each other, then writes the new positions back onto the annotation objects. The vector, its
 * annotations and the plot geometry go in; no drawing is done, and the Graphics object is used
 * only to measure text. Each public entry point first builds a working list of AnnotInfo records
 * holding pixel rectangles and data-space anchors. The layout methods then change only those
 * records, and UpdateAnnotations copies the result back. The layout, the limit flags and the peak
 * direction are all instance fields, so they carry over from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using DataVectorInterfaces;
using DataVectorBaseItems;
using DisplayInterfaces;
using NorleriaUtilities;
using DataVectorOperations;

namespace Display2DTools
{
    /// <summary>
    /// Holds the working state of one layout run; a public entry point must run
    /// PrepareAnnotationList first so the list and scale limits match the vector being laid out.
    /// </summary>
    public class AnnotationAdjustNoDisplay
    {
        /// <summary>
        /// Gap in pixels used between a label and what it is placed next to. It sets the 24-pixel
        /// lift above an upward curve (3 × 8), the 12-pixel drop below a downward one (8 + 4), and
        /// the gap when labels are stacked.
        /// </summary>
        private const int EXTRA_SPACE = 8;
        /// <summary>
        /// Working copy of the data-text annotations, rebuilt by PrepareAnnotationList; every move,
        /// overlap search and curve test reads and writes these records rather than the annotation
        /// objects.
        /// </summary>
        private List<AnnotInfo> m_AnnotInfoObjs = new List<AnnotInfo>();

        private bool m_PeaksUp = true;                      // points are negative going down so, the peaks go up.
        private bool m_UseLowerLimit;                       // use lower limit when moving out of way
        private bool m_UseUpperLimit;                       // use upper limit when moving out of way
        /// <summary>
        /// The two limit values are absolute pixel rows, with Location.Y already added, and are
        /// only meaningful while the matching m_Use flag is set.
        /// </summary>
        private int m_ScaleLowerValue;                      // scale lower limit value.
        private int m_ScaleUpperValue;                      // scale upper limit value.

        /// <summary>
        /// Plot geometry: pixel location, width and height, and the data values at the four edges.
        /// All pixel/value conversions below depend on it, so it is replaced at the start of every
        /// public call.
        /// </summary>
        private AnnotationAdjustInfo m_AdjInfo = new AnnotationAdjustInfo();

        public AnnotationAdjustNoDisplay()
        {
        }

        /// <summary>
        /// Runs the three stages in a fixed order: build pixel rectangles from the annotations,
        /// resolve curve and label overlaps on those rectangles, then store the resulting
        /// data-space positions. Skipping the first stage would leave the list and scale limits
        /// from a previous vector.
        /// </summary>
        public void AdjustAnnotationToFitDisplay(Graphics Grafx, 
                                                 IDataVector DataVector,
                                                 AnnotationAdjustInfo AdjustInfo)
        {
            // These two fields must be set before PrepareAnnotationList, because every conversion
            // and every up/down decision reads them.
            m_AdjInfo = AdjustInfo;
            m_PeaksUp = VectorTools.PeaksUp(DataVector);

            // make up A LIST!!!!
            PrepareAnnotationList(Grafx, DataVector);

            // move them around
            AdjustAnnotations(DataVector);

            // move back from list
            UpdateAnnotations(DataVector);
        }

        /// <summary>
        /// Fixs the annotation sticks.
        /// </summary>
        /// <param name="Grafx">The grafx.</param>
        /// <param name="DataVector">The data vector.</param>
        /// <param name="AdjustInfo">The adjust info.</param>
        public void SetMinimumStickHeight(Graphics Grafx, IDataVector DataVector, AnnotationAdjustInfo AdjustInfo)
        {
            // Uses the same preparation as the full adjustment but runs only the stick pass, so
            // labels are nudged sideways off other labels' leader sticks without being moved off
            // the curve.
            m_AdjInfo = AdjustInfo;
            m_PeaksUp = VectorTools.PeaksUp(DataVector);

            // make up A LIST!!!!
            PrepareAnnotationList(Grafx, DataVector);

            // MAKE THE INITIAL MINIMIM STICK
            for (int i = 0; i < 3; i++)
            {
                // Each pass works from the positions left by the one before, and UpdateAnnotations
                // writes them back in between. Because a shift can push a label into another
                // stick, the pass runs three times so such chains can settle.
                FixSticks(DataVector);
                UpdateAnnotations(DataVector);
            }
            return;
        }

        /// <summary>
        /// Fills m_AnnotInfoObjs with one record per data-style text annotation. Each record gets a
        /// measured text size and a default anchor beside the curve at the annotation's line
        /// position, pulled inside any active scale limits. It also sets the limit fields used by
        /// later steps.
        /// </summary>
        private void PrepareAnnotationList(Graphics Grafx, IDataVector DataVector)
        {
            // get axis
            if (DataVector == null)
            {
                return;
            }

            IVectorAxis Axis = null;
            // The Y axis is dereferenced below without a check, so the vector is expected to
            // supply one.
            DataVector.GetAxisByType(DimensionTypes.Y, ref Axis);


            // clear list
            m_AnnotInfoObjs.Clear();

            IAnnotationObjectsHolder AnnotationHolder = null;
            // The annotations live in a parameter object looked up by its full type name; a vector
            // that is not a parameter list has no annotations here.
            if (DataVector is IParamObjectList myDataVectorList)
            {
                AnnotationHolder = myDataVectorList.GetParamObjectByName("DataVectorBaseItems.AnnotationObjectsHolder")
                                   as IAnnotationObjectsHolder;
            }

            // The list has already been cleared at this point, so with no holder the later stages
            // find nothing to move.
            if (AnnotationHolder == null)
            {
                return;
            }

            // Check For Display Limits.
            IScaleRange ScaleRange = null;
            // The limit flags are only assigned when a scale range exists for this axis unit;
            // otherwise they keep whatever an earlier call left in them.
            if (m_AdjInfo.ScaleRanges.TryGetValue((AxisTypes)Axis.AxisUnit, out ScaleRange))
            {
                m_UseLowerLimit = ScaleRange.UseLowerLimit;
                m_UseUpperLimit = ScaleRange.UseUpperLimit;

                if (m_UseLowerLimit)
                {
                    // Converted to absolute pixel rows so they can be compared directly with curve
                    // positions from GetYPosAtXPos.
                    m_ScaleLowerValue = GetYPosAtYValue(ScaleRange.ScaleLowerLimit);
                }
                if (m_UseUpperLimit)
                {
                    m_ScaleUpperValue = GetYPosAtYValue(ScaleRange.ScaleUpperLimit);
                }
            }

            IAnnotationObject AnnotationObject = null;
            AnnotInfo NewInfo = null;
            // Only non-null annotations of data render style that are AnnotationDataText are laid
            // out; all others are left untouched and never act as obstacles.
            for (int i = 0; i < AnnotationHolder.AnnotationCount; i++)
            {
                AnnotationObject = AnnotationHolder.AnnotationByIndex(i);
                if ((AnnotationObject != null)
                    && (AnnotationObject.StyleClass == RenderStyleClasses.RSC_Data)
                    && (AnnotationObject is AnnotationDataText))
                {
                    int linePosXPos = 0;
                    int linePosYPos = 0;
                    AnnotationDataText TextObj = AnnotationObject as AnnotationDataText;
                    NewInfo = new AnnotInfo();
                    NewInfo.AnnotObj = AnnotationObject as AnnotationDataText;

                    // get text rectangle
                    Font AnnotFont = FontPoolSingleton.Instance.GetFontObject(TextObj.Font_Name,
                                                                                TextObj.Font_Style,
                                                                                TextObj.Font_Size);
                    // The measured size is in pixels for the pooled font. Rotated text occupies
                    // the swapped box, so width and height are exchanged before use.
                    SizeF TextRect = Grafx.MeasureString(TextObj.Text, AnnotFont);
                    if (TextObj.RotateText)
                    {
                        float htemp = TextRect.Height;
                        TextRect.Height = TextRect.Width;
                        TextRect.Width = htemp;
                    }
                    // Adding 0.9 before truncation rounds up any fraction above 0.1, for example
                    // 12.2 becomes 13 while 12.05 stays 12, so the box is rarely smaller than the
                    // text.
                    NewInfo.TextHeight = (int)(TextRect.Height + 0.9);
                    NewInfo.TextWidth = (int)(TextRect.Width + 0.9);

                    // get text position
                    NewInfo.XText = NewInfo.AnnotObj.XLinePosition;

                    // check for display limits
                    if (m_UseUpperLimit)
                    {
                        // The anchor starts on the curve directly under the line position. For
                        // upward peaks it is raised 24 pixels. If the text's top would then cross
                        // the upper limit row, it is pulled down so the top sits on that row.
                        // Example: curve row 50 gives 26; with a text height of 14 the top is 12;
                        // with a limit row of 20, the anchor becomes 34.
                        GetXPosAtXValue(NewInfo.XText, out linePosXPos);
                        GetYPosAtXPos(DataVector, linePosXPos, out linePosYPos);
                        if (m_PeaksUp)
                        {
                            linePosYPos -= EXTRA_SPACE * 3; // just a little time so it comes out nice
                            if (linePosYPos - NewInfo.TextHeight < m_ScaleUpperValue)
                            {
                                linePosYPos = m_ScaleUpperValue + NewInfo.TextHeight;
                            }
                        }
                        else
                        {
                            // For downward peaks the anchor goes 12 pixels below the curve, and
                            // the same top-edge test against the upper limit row is applied.
                            linePosYPos += EXTRA_SPACE + (EXTRA_SPACE / 2);
                            if (linePosYPos - NewInfo.TextHeight < m_ScaleUpperValue)
                            {
                                linePosYPos = m_ScaleUpperValue + NewInfo.TextHeight;
                            }
                        }
                    }
                    // This block recomputes the anchor from the curve, so when both limits are
                    // active its result replaces the upper-limit one.
                    if (m_UseLowerLimit)
                    {
                        GetXPosAtXValue(NewInfo.XText, out linePosXPos);
                        GetYPosAtXPos(DataVector, linePosXPos, out linePosYPos);
                        if (m_PeaksUp)
                        {
                            linePosYPos -= EXTRA_SPACE * 3; // just a little time so it comes out nice
                            if (linePosYPos - NewInfo.TextHeight < m_ScaleLowerValue)
                            {
                                linePosYPos = m_ScaleLowerValue + NewInfo.TextHeight;
                            }
                        }
                        else
                        {
                            linePosYPos += EXTRA_SPACE + (EXTRA_SPACE / 2);
                            // For downward peaks the text hangs below the anchor, so its bottom
                            // (anchor plus height) is kept above the lower limit row.
                            if (linePosYPos + NewInfo.TextHeight > m_ScaleLowerValue)
                            {
                                linePosYPos = m_ScaleLowerValue - NewInfo.TextHeight;
                            }
                        }
                    }

                    // if no scale limit make it above the line
                    if ((!m_UseLowerLimit)
                        && (!m_UseUpperLimit))
                    {
                        // Without limits the anchor is just offset from the curve, 24 pixels up or
                        // 12 down, and may still land outside the plot.
                        GetXPosAtXValue(NewInfo.XText, out linePosXPos);
                        GetYPosAtXPos(DataVector, linePosXPos, out linePosYPos);
                        if (m_PeaksUp)
                        {
                            linePosYPos -= EXTRA_SPACE * 3; // just a little time so it comes out nice
                        }
                        else
                        {
                            linePosYPos += EXTRA_SPACE + (EXTRA_SPACE / 2);
                        }
                    }

                    // The anchor is made relative to the plot top and then turned into a data
                    // value, so YText survives later changes of plot size.
                    GetYValueAtYPos(linePosYPos - m_AdjInfo.Location.Y, out NewInfo.YText);

                    // The rectangle is built from the stored XText/YText rather than the pixel
                    // values above, so it reflects the same rounding the rest of the layout uses.
                    NewInfo.TextRect = GetRectangleForAnnotation(NewInfo);

                    // add to list
                    m_AnnotInfoObjs.Add(NewInfo);
                }
            }
        }

        /// <summary>
        /// Gives an absolute pixel row by adding the plot's top offset to the relative, clamped row
        /// from the two-argument overload. With a zero plot height the result is just Location.Y.
        /// </summary>
        private int GetYPosAtYValue(double YValue)
        {
            int YPos = 0;
            GetYPosAtYValue(YValue, out YPos);
            YPos += m_AdjInfo.Location.Y;
            return YPos;
        }

        // ******************************************************
        // *** this is the main function for adjusting
        // *** the annotations
        // ******************************************************
        private void AdjustAnnotations(IDataVector VectorData)
        {
            // A single label has nothing to collide with, so in that case not even the curve pass
            // runs.
            if (m_AnnotInfoObjs.Count <= 1)
            {
                return;
            }

            ConflictType ConflictType;
            int XOverlap = 0;
            int YOverlap = 0;

            // move annotations from the curve
            AnnotInfo CurrentAnnotation = null;
            AnnotInfo ConflictAnnotation = null;
            // First pass: each label that touches the curve is moved off it, trying leftward
            // slides first and, if it still touches, rightward ones. The check is repeated because
            // the first move can fail and leave the label in place.
            for (int a = 0; a < m_AnnotInfoObjs.Count; a++)
            {
                CurrentAnnotation = m_AnnotInfoObjs[a];
                CurrentAnnotation.TextRect.Inflate(XOverlap, YOverlap);

                // move from curve
                if (FindCurveConflict(CurrentAnnotation, VectorData))
                {
                    // Depth starts at 1; every cascaded bump increases it until the cap in
                    // MoveNextAnnotation.
                    MoveThisAnnotation(CurrentAnnotation,
                                                  true,
                                                  VectorData,
                                                  1,
                                                  ConflictType.CURVE);
                }
                if (FindCurveConflict(CurrentAnnotation, VectorData))
                {
                    MoveThisAnnotation(CurrentAnnotation,
                                                  false,
                                                  VectorData,
                                                  1,
                                                  ConflictType.CURVE);
                }
            }


            // move from each other
            for (int a = 0; a < m_AnnotInfoObjs.Count; a++)
            {
                // check left
                CurrentAnnotation = m_AnnotInfoObjs[a];
                CurrentAnnotation.TextRect.Inflate(XOverlap, YOverlap);
                // Clears overlaps with labels to the left of the current one, one nearest
                // neighbour at a time. The loop stops when none overlap, after 1000 rounds, or
                // when neither label can be moved.
                for (int b = 0; true; b++)
                {
                    if (FindNearestLeftAnnotation(CurrentAnnotation,
                                                  VectorData,
                                                  out ConflictType,
                                                  out ConflictAnnotation) == false)
                    {
                        break;
                    }
                    if (b >= 1000)
                    {
                        break;
                    }
                    // First the neighbour is moved away from the current label. Only if that fails
                    // is the current label moved away from the neighbour instead. The moveLeft
                    // argument is recomputed inside from their relative positions.
                    if (MoveNextAnnotation(CurrentAnnotation,
                                       ConflictAnnotation,
                                       true,
                                       VectorData,
                                       1,
                                       ConflictType) == false)
                    {
                        if (MoveNextAnnotation(ConflictAnnotation,
                                               CurrentAnnotation,
                                               false,
                                               VectorData,
                                               1,
                                               ConflictType) == false)
                        {

                            break;
                        }
                    }
                }

                // check right
                for (int b = 0; true; b++)
                {
                    // Same process for overlaps to the right, using the current label's rectangle
                    // as it stands after the left-side moves.
                    if (FindNearestRightAnnotation(CurrentAnnotation,
                                                   VectorData,
                                                   out ConflictType,
                                                   out ConflictAnnotation) == false)
                    {
                        break;
                    }
                    if (b >= 1000)
                    {
                        break;
                    }
                    // For right-side conflicts the neighbour is moved first, and the current label
                    // second, as on the left.
                    if (MoveNextAnnotation(CurrentAnnotation,
                                       ConflictAnnotation,
                                       false,
                                       VectorData,
                                       1,
                                       ConflictType) == false)
                    {
                        if (MoveNextAnnotation(ConflictAnnotation,
                                               CurrentAnnotation,
                                               true,
                                               VectorData,
                                               1,
                                               ConflictType) == false)
                        {

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves this annotation object
        /// </summary>
        private bool MoveThisAnnotation(AnnotInfo annotation, 
                                        bool moveLeft, 
                                        IDataVector dataVector, 
                                        int depth, 
                                        ConflictType conflict)
        {
            // Uses the label's present rectangle as both the proposed and the vacated area.
            return MoveThisAnnotation(annotation, 
                                      annotation.TextRect, 
                                      annotation.TextRect, 
                                      moveLeft, 
                                      dataVector, 
                                      depth, 
                                      conflict);
        }
        
        /// <summary>
        /// Moves this annotation object
        /// </summary>
        private bool MoveThisAnnotation(AnnotInfo annotation, 
                                        Rectangle proposedAnnotation1Rect, 
                                        Rectangle actualAnnotation1Rect, 
                                        bool moveLeft, 
                                        IDataVector dataVector, 
                                        int depth, 
                                        ConflictType conflict)
        {
            // Finds a curve-free spot for the label, pushes aside any labels lying between its old
            // and new places, and only then commits its own move. It returns false if either step
            // fails, leaving this label where it was.
            int moveDir = 0;
            Rectangle newRect = new Rectangle();
            double newXValue = annotation.XText;
            double newYValue = annotation.YText;

            // Need to move the annotation.  This function finds the best
            // spot for moving to, moves all the bumped annotations and
            // moves this one too.

            // could move up or down				
            if (AnnotationFindSpotAwayFromCurve(annotation,
                                                proposedAnnotation1Rect,
                                                actualAnnotation1Rect,
                                                dataVector,
                                                moveLeft,
                                                ref newRect,
                                                ref newXValue, 
                                                ref newYValue,
                                                ref moveDir) == false)
            {
                // No curve-free spot was found within the plot width, so nothing has been changed.
                return false;
            }

            // move 
            if (MoveBumpedAnnotations(annotation, newRect, moveLeft, depth, dataVector) == false)
            {
                // Labels already bumped before the failure keep their new positions; only this
                // label stays put.
                return false;
            }

            // move this
            MoveToNewLocation(annotation, newRect, newXValue, newYValue, moveLeft, dataVector, moveDir);

            return true;
        }

        /// <summary>
        /// Positions the moved label against the stationary label's present rectangle.
        /// </summary>
        private bool MoveNextAnnotation(AnnotInfo stationaryAnnotation,
                                        AnnotInfo annotationToMove,
                                        bool moveLeft,
                                        IDataVector dataVector,
                                        int depth,
                                        ConflictType conflict)
        {
            return MoveNextAnnotation(stationaryAnnotation, 
                                      stationaryAnnotation.TextRect,
                                      stationaryAnnotation.TextRect,
                                      annotationToMove,
                                      moveLeft,
                                      dataVector,
                                      depth,
                                      conflict);
        }

        /// <summary>
        /// Moves annotationToMove clear of a stationary label, whose proposed rectangle may differ
        /// from where it actually is. The method stacks the label above or below first, sideways
        /// second, then off the curve if needed. It then recursively bumps anything in the way and
        /// commits. Recursion runs through MoveBumpedAnnotations with depth increased by one.
        /// </summary>
        private bool MoveNextAnnotation(AnnotInfo stationaryAnnotation,
                                        Rectangle proposedStationaryTextRect,
                                        Rectangle actualStationaryTextRect,
                                        AnnotInfo annotationToMove,
                                        bool moveLeft,
                                        IDataVector dataVector,
                                        int depth,
                                        ConflictType conflict)
        {
            // Past 1000 levels the method reports success without moving anything, which ends the
            // recursion.
            if (depth > 1000)
            {
                return true;
            }

            int moveDir = 0;
            Rectangle newRect = new Rectangle();
            double newXValue = annotationToMove.XText;
            double newYValue = annotationToMove.YText;


            // The moveLeft argument is replaced: the label moves to whichever side of the
            // stationary label's actual position it already lies on. Equal left edges count as the
            // right side.
            if (annotationToMove.TextRect.Left < actualStationaryTextRect.Left)
            {
                moveLeft = true;
            }
            else
            {
                moveLeft = false;
            }

            // move this
            if (AnnotationFindSpotUpOrDown(proposedStationaryTextRect, // be careful that base it on the target rect, it moves in relatation to it
                                                      annotationToMove,
                                                      ref newRect,
                                                      ref newYValue,
                                                      ref moveDir) == false)       // if bumped up against another stick move it up or down
            {

                
                // Sideways placement is tried only when there is no room to stack vertically
                // within the plot.
                if (AnnotationFindSpotLeftOrRight(proposedStationaryTextRect,
                                                  annotationToMove,
                                                  moveLeft,
                                                  ref newRect,
                                                  ref newXValue, 
                                                  ref moveDir) == false)     // didn't work move it left or right
                {
                    return false;
                }
            }

            // move away from curves.
            if (FindCurveConflict(annotationToMove, newRect, dataVector))
            {
                // The search starts from the new rectangle and slides in the chosen direction.
                // Passing the current rectangle as the vacated area records where the label came
                // from.
                if (AnnotationFindSpotAwayFromCurve(annotationToMove,
                                                             newRect,
                                                             annotationToMove.TextRect, // the spot we are leaving
                                                             dataVector,
                                                             moveLeft,
                                                             ref newRect,
                                                             ref newXValue,
                                                             ref newYValue,
                                                             ref moveDir) == false)
                {
                    return false;
                }
            }

            // move bumped
            if (MoveBumpedAnnotations(annotationToMove, 
                                               newRect, 
                                               moveLeft, 
                                               depth, 
                                               dataVector) == false)
            {
                // A bumped label that could not move makes the whole chain fail back to the
                // caller.
                return false;
            }

            // move this UPDATE
            MoveToNewLocation(annotationToMove, 
                                         newRect, 
                                         newXValue, 
                                         newYValue, 
                                         moveLeft, 
                                         dataVector, 
                                         moveDir);

            return true;
        }


        /// <summary>
        /// Repeatedly finds the nearest label lying in the area swept between the mover's current
        /// and new rectangles and moves it relative to that new rectangle. It returns when the area
        /// is clear, or false as soon as a bumped label cannot move.
        /// </summary>
        private bool MoveBumpedAnnotations(AnnotInfo annotationToMove,
                                                     Rectangle newRect,
                                                     bool moveLeft,
                                                     int depth,
                                                     IDataVector dataVector)
        {
            AnnotInfo ConflictAnnotation = null;
            ConflictType ConflictType;

            int AnnotationsMoved = 0; /* this is to make sure we do it every time */
            for (int a = 0; true; a++)
            {
                // This overload also tests the curve at the new rectangle, so a curve hit is
                // reported ahead of any label overlap.
                if (FindNearestOverlappingNeighbor(annotationToMove,
                                                                 annotationToMove.TextRect,
                                                                 newRect,
                                                                 moveLeft,
                                                                 dataVector,
                                                                 out ConflictType,
                                                                 out ConflictAnnotation) == false)
                {
                    break;
                }
                // Curve hits stop the loop after its first dozen rounds, while label overlaps can
                // continue up to 1000 rounds.
                if (ConflictType == ConflictType.CURVE)
                {
                    AnnotationsMoved++;
                    if (a > 10)
                    {
                        break;
                    }
                }
                if (a >= 1000)
                {
                    break;
                }
                // The mover is treated as already standing at newRect, and its old TextRect is
                // what the bumped label compares against when choosing a side.
                if (MoveNextAnnotation(annotationToMove,
                                                    newRect,
                                                    annotationToMove.TextRect,
                                                    ConflictAnnotation,
                                                    moveLeft,
                                                    dataVector,
                                                    depth + 1,
                                                    ConflictType) == false)
                {

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The commit point for all moves: the data-space anchor and the pixel rectangle are
        /// written together so they stay consistent.
        /// </summary>
        private void MoveToNewLocation(AnnotInfo annotationToMove,
                                       Rectangle newRect,
                                       double newXValue,
                                       double newYValue,
                                       bool moveLeft,
                                       IDataVector dataVector,
                                       int moveDir)
        {
            annotationToMove.XText = newXValue;
            annotationToMove.YText = newYValue;
            annotationToMove.TextRect = newRect;
        }



        /// <summary>
        /// Looks for a position free of the curve. It first climbs vertically from the proposed
        /// rectangle. If that fails, it slides 10 pixels at a time toward moveLeft and climbs again
        /// from the original height at each step. A success sets the new anchor from the
        /// rectangle's left edge and bottom.
        /// </summary>
        private bool AnnotationFindSpotAwayFromCurve(AnnotInfo annotationToMove,
                                                     Rectangle proposedAnnotation1Rect,
                                                     Rectangle actualAnnotation1Rect,
                                                     IDataVector dataVector,
                                                     bool moveLeft,
                                                     ref Rectangle newRect,
                                                     ref double newXValue,
                                                     ref double newYValue,
                                                     ref int moveDir)
        {
            // The search starts from the proposed rectangle, not the label's current one, so a
            // caller can begin it from a spot it has already chosen.
            newRect = proposedAnnotation1Rect;

            // default to up
            if (m_PeaksUp)
            {
                moveDir = 0;
            }
            else
            {
                moveDir = 1;
            }

            // The first attempt is at the unshifted X position.
            if (TryFindAnnotationUpFromCurve(annotationToMove,
                                                  dataVector,
                                                  ref newRect))
            {
                GetXValueAtXPos(newRect.Left, out newXValue);
                GetYValueAtYPos(newRect.Bottom - m_AdjInfo.Location.Y, out newYValue);
                return true;
            }

            newRect = proposedAnnotation1Rect;
            bool CanMove = true;
            while (CanMove)
            {
                // Y is reset each step so every column's climb starts from the same height rather
                // than from where the last failed climb ended.
                newRect.Y = proposedAnnotation1Rect.Y;
                if (moveLeft == true)
                {
                    newRect.X -= 10;  // move left.
                    // The left search stops once X reaches 0 or less. The right search stops once
                    // the right edge passes the plot's right edge. In both cases the position that
                    // hits the boundary is not tried.
                    if (newRect.X <= 0)
                    {
                        CanMove = false;
                    }
                }
                else
                {
                    newRect.X += 10;  // move right.
                    // Example: a plot at X 50 with width 400 ends at 450, so a 40-pixel label can
                    // slide right until its left edge passes 410.
                    if (newRect.Right > m_AdjInfo.Location.X + m_AdjInfo.Width)
                    {
                        CanMove = false;
                    }
                }
                if (CanMove)
                {
                    if (TryFindAnnotationUpFromCurve(annotationToMove,
                                                  dataVector,
                                                  ref newRect))
                    {
                        GetXValueAtXPos(newRect.Left, out newXValue);
                        GetYValueAtYPos(newRect.Bottom - m_AdjInfo.Location.Y, out newYValue);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Moves newRect away from the curve's peak side in 10-pixel steps until the curve no
        /// longer touches it, returning true there. It returns false once the rectangle leaves the
        /// plot. The starting position itself is never tested, and on failure newRect keeps the
        /// last step tried.
        /// </summary>
        private bool TryFindAnnotationUpFromCurve(AnnotInfo annotation, 
                                                  IDataVector dataVector, 
                                                  ref Rectangle newRect)
        {
            bool CouldFind = true;
            Rectangle CurveRect = new Rectangle();

            while (CouldFind == true)
            {
                if (m_PeaksUp == true)
                {
                    // For upward peaks "away" means toward smaller Y; for downward peaks the next
                    // block moves toward larger Y.
                    newRect.Y -= 10;  // move up
                    if (newRect.Y < m_AdjInfo.Location.Y)
                    {
                        CouldFind = false; // gone too far.
                    }
                    CurveRect.X = newRect.X;
                    CurveRect.Y = 0;
                    CurveRect.Width = newRect.Width;
                    CurveRect.Height = newRect.Bottom;
                }
                if (m_PeaksUp == false)
                {
                    newRect.Y += 10;  // move down
                    if (newRect.Bottom > m_AdjInfo.Location.Y + m_AdjInfo.Height)
                    {
                        CouldFind = false; // gone too far.
                    }
                    CurveRect.X = newRect.X;
                    CurveRect.Y = newRect.Y;
                    CurveRect.Width = newRect.Width;
                    CurveRect.Height = m_AdjInfo.Location.Y + m_AdjInfo.Height - newRect.Y;
                }
                if (CouldFind)
                {
                    // The rectangle that went past the plot edge is skipped and not tested.
                    if (FindCurveConflict(annotation, newRect, dataVector) == false)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Stacks the label just beyond the stationary rectangle on the side away from the curve.
        /// Upward peaks put it above, separated by EXTRA_SPACE; downward peaks put it below. It
        /// returns false when the plot has no room on that side.
        /// </summary>
        private bool AnnotationFindSpotUpOrDown(Rectangle proposedStationaryTextRect,
                                                           AnnotInfo annotationToMove,
                                                           ref Rectangle newRect,
                                                           ref double newYValue,
                                                           ref int moveDir)
        {

            // Room check example for upward peaks: a stationary top at 100 with a 14-pixel label
            // needs 100 − 22 = 78 to be at or below the plot top.
            if (((m_PeaksUp == true)
                 && (proposedStationaryTextRect.Top - (annotationToMove.TextRect.Height + EXTRA_SPACE) >= m_AdjInfo.Location.Y))
                || ((m_PeaksUp == false)
                && (proposedStationaryTextRect.Bottom + annotationToMove.TextRect.Height + EXTRA_SPACE <= m_AdjInfo.Location.Y + m_AdjInfo.Height)))
            {
                int YPos = 0;
                if (m_PeaksUp)
                {
                    // YPos first holds the near edge of the gap next to the stationary rectangle,
                    // 8 pixels away from it.
                    YPos = proposedStationaryTextRect.Top - EXTRA_SPACE;
                }
                else
                {
                    YPos = proposedStationaryTextRect.Bottom + EXTRA_SPACE;
                }

                // make sure it's off the scale
                if (((m_PeaksUp == false) && (newYValue < 0.02f))
                    || ((m_PeaksUp == true) && (newYValue == 0)))
                {
                    if (m_PeaksUp == true)
                    {
                        YPos = annotationToMove.TextRect.Bottom;
                    }
                    else
                    {
                        YPos = annotationToMove.TextRect.Top;
                    }
                }
                // The label's height is then taken off (or added) so YPos becomes its top.
                // Example: top 100 gives 92, then 78, so the label spans 78 to 92.
                if (m_PeaksUp == true)
                {
                    YPos -= annotationToMove.TextRect.Height;
                    moveDir = 0;
                }
                else
                {
                    YPos += annotationToMove.TextRect.Height;
                    moveDir = 1;
                }

                newRect = annotationToMove.TextRect;
                newRect.Y = YPos;
                // The new YText is derived from the bottom edge relative to the plot, to match how
                // rectangles are rebuilt for upward peaks.
                GetYValueAtYPos(newRect.Bottom - m_AdjInfo.Location.Y, out newYValue);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Places the label beside the stationary rectangle with a 2-pixel gap when it fits.
        /// Example moving left: stationary left edge 120 and text width 40 give X 78, so the label
        /// ends at 118. moveDir records 2 for left and 3 for right.
        /// </summary>
        private bool AnnotationFindSpotLeftOrRight(Rectangle proposedStationaryTextRect,
                                                   AnnotInfo annotationToMove,
                                                   bool moveLeft,
                                                   ref Rectangle newRect,
                                                   ref double newXValue,
                                                   ref int moveDir)
        {
            if (moveLeft == true)
            {
                // Need to move to left, check to make
                // sure there is room on the left.
                if (proposedStationaryTextRect.Left - annotationToMove.TextWidth <= 0)
                {
                    return false;  // can't make it.
                }
            }
            else
            {
                // The right-side room test compares against the plot width alone, without adding
                // the plot's X offset.
                if (proposedStationaryTextRect.Right + annotationToMove.TextWidth > m_AdjInfo.Width)
                {
                    return false;  // can't make it.
                }
            }

            int XPos;
            if (moveLeft == true)
            {
                XPos = proposedStationaryTextRect.Left - annotationToMove.TextWidth - 2;
                moveDir = 2;
            }
            else
            {
                XPos = proposedStationaryTextRect.Right + 2;
                moveDir = 3;
            }
            GetXValueAtXPos(XPos, out newXValue);
            newRect = annotationToMove.TextRect;
            newRect.X = XPos;
            return true;
        }

        /// <summary>
        /// Looks only for overlapping labels to the left; the curve is not tested.
        /// </summary>
        private bool FindNearestLeftAnnotation(AnnotInfo currentAnnotation,
                                               IDataVector dataVector,
                                               out ConflictType conflict,
                                               out AnnotInfo interferingNeighbor)
        {
            return FindNearestLeftConflict(currentAnnotation,
                                            dataVector,
                                            out conflict,
                                            out interferingNeighbor,
                                            false);
        }

        /// <summary>
        /// Looks only for overlapping labels to the right; the curve is not tested.
        /// </summary>
        private bool FindNearestRightAnnotation(AnnotInfo currentAnnotation,
                                                IDataVector dataVector,
                                                out ConflictType conflict,
                                                out AnnotInfo interferingNeighbor)
        {
            return FindNearestRightConflict(currentAnnotation,
                                             dataVector,
                                             out conflict,
                                             out interferingNeighbor,
                                             false);
        }

        /// <summary>
        /// Same left search, but a curve hit is reported first.
        /// </summary>
        private bool FindNearestLeftConflict(AnnotInfo currentAnnotation,
                                             IDataVector dataVector,
                                             out ConflictType conflict,
                                             out AnnotInfo interferingNeighbor)
        {
            return FindNearestLeftConflict(currentAnnotation,
                                            dataVector,
                                            out conflict,
                                            out interferingNeighbor,
                                            true);
        }

        /// <summary>
        /// Sets the direction to left and uses the label's present rectangle.
        /// </summary>
        private bool FindNearestLeftConflict(AnnotInfo currentAnnotation,
                                             IDataVector dataVector,
                                             out ConflictType conflict,
                                             out AnnotInfo interferingNeighbor,
                                             bool lookForBoth)
        {
            return FindNearestOverlappingNeighbor(currentAnnotation,
                                                  true,
                                                  dataVector,
                                                  out conflict,
                                                  out interferingNeighbor,
                                                  lookForBoth);
        }

        /// <summary>
        /// Same right search, but a curve hit is reported first.
        /// </summary>
        private bool FindNearestRightConflict(AnnotInfo currentAnnotation,
                                              IDataVector dataVector,
                                              out ConflictType conflict,
                                              out AnnotInfo interferingNeighbor)
        {
            return FindNearestRightConflict(currentAnnotation,
                                             dataVector,
                                             out conflict,
                                             out interferingNeighbor,
                                             true);
        }

        /// <summary>
        /// Sets the direction to right and uses the label's present rectangle.
        /// </summary>
        private bool FindNearestRightConflict(AnnotInfo currentAnnotation,
                                              IDataVector dataVector,
                                              out ConflictType conflict,
                                              out AnnotInfo interferingNeighbor,
                                              bool lookForBoth)
        {
            return FindNearestOverlappingNeighbor(currentAnnotation,
                                                  false,
                                                  dataVector,
                                                  out conflict,
                                                  out interferingNeighbor,
                                                  lookForBoth);
        }

        /// <summary>
        /// Uses the present rectangle as both start and destination, with the curve included.
        /// </summary>
        private bool FindNearestOverlappingNeighbor(AnnotInfo currentAnnotation,
                                                    bool checkLeft,
                                                    IDataVector dataVector,
                                                    out ConflictType conflict,
                                                    out AnnotInfo interferingNeighbor)
        {
            return FindNearestOverlappingNeighbor(currentAnnotation,
                                                  currentAnnotation.TextRect,
                                                  currentAnnotation.TextRect,
                                                  checkLeft,
                                                  dataVector,
                                                  out conflict,
                                                  out interferingNeighbor);
        }

        /// <summary>
        /// Uses the present rectangle as both start and destination; the curve is tested only when
        /// lookForBoth is set.
        /// </summary>
        private bool FindNearestOverlappingNeighbor(AnnotInfo currentAnnotation,
                                                    bool checkLeft,
                                                    IDataVector dataVector,
                                                    out ConflictType conflict,
                                                    out AnnotInfo interferingNeighbor,
                                                    bool lookForBoth)
        {
            return FindNearestOverlappingNeighbor(currentAnnotation,
                                                  currentAnnotation.TextRect,
                                                  currentAnnotation.TextRect,
                                                  checkLeft,
                                                  dataVector,
                                                  out conflict,
                                                  out interferingNeighbor,
                                                  lookForBoth);
        }

        /// <summary>
        /// Covers movement from startRect to destRect, with the curve test included.
        /// </summary>
        private bool FindNearestOverlappingNeighbor(AnnotInfo currentAnnotation,
                                                    Rectangle startRect,
                                                    Rectangle destRect,
                                                    bool checkLeft,
                                                    IDataVector dataVector,
                                                    out ConflictType conflict,
                                                    out AnnotInfo interferingNeighbor)
        {
            return FindNearestOverlappingNeighbor(currentAnnotation,
                                            startRect,
                                            destRect,
                                            checkLeft,
                                            dataVector,
                                            out conflict,
                                            out interferingNeighbor,
                                            true);
        }

        /// <summary>
        /// Finds the label nearest to currentAnnotation in the chosen direction whose rectangle
        /// meets the area covered by moving from startRect to destRect. A curve hit at destRect,
        /// when requested, takes precedence and returns no neighbour. It returns false when nothing
        /// is found.
        /// </summary>
        private bool FindNearestOverlappingNeighbor(AnnotInfo currentAnnotation,
                                                    Rectangle startRect,
                                                    Rectangle destRect,
                                                    bool checkLeft,
                                                    IDataVector dataVector,
                                                    out ConflictType conflict,
                                                    out AnnotInfo interferingNeighbor,
                                                    bool lookForBoth)
        {
            bool Found = false;
            interferingNeighbor = null;

            // check curve too?
            if (lookForBoth)
            {
                // The curve is tested only at the destination, not along the path.
                if (FindCurveConflict(currentAnnotation, destRect, dataVector))
                {
                    conflict = ConflictType.CURVE;
                    interferingNeighbor = null;
                    return true;
                }
            }

            conflict = ConflictType.ANNOTATION;
            Rectangle checkArea;
            // checkArea is the bounding box of both rectangles. Example: start (100,50,40,14) and
            // dest (100,30,40,14) give X 100, width 40, Y 30 and height 64 − 30 = 34.
            if (startRect != destRect)
            {
                checkArea = new Rectangle();
                int t = Math.Max(startRect.Right, destRect.Right);
                if (startRect.Left > destRect.Left)
                {
                    checkArea.X = destRect.X;
                    checkArea.Width = t - destRect.Left;
                }
                else
                {
                    checkArea.X = startRect.X;
                    checkArea.Width = t - startRect.Left;
                }
                int tb = Math.Max(startRect.Bottom, destRect.Bottom);
                if (startRect.Top < destRect.Top)
                {
                    checkArea.Y = startRect.Y;
                    checkArea.Height = tb - startRect.Top;
                }
                else
                {
                    checkArea.Y = destRect.Y;
                    checkArea.Height = tb - destRect.Top;
                }

            }
            else
            {
                checkArea = startRect;
            }
            AnnotInfo testAnnot = null;
            for (int a = 0; a < m_AnnotInfoObjs.Count; a++)
            {
                testAnnot = m_AnnotInfoObjs[a];
                if (testAnnot != currentAnnotation)
                {
                    // check left-right first 
                    bool DoTest = false;
                    // Left candidates must start left of startRect; right candidates must start
                    // right of the swept area's left edge. A label with exactly the same left edge
                    // as the start is never picked in the left direction.
                    if ((checkLeft && (testAnnot.TextRect.Left < startRect.Left))
                        || ((checkLeft == false) && (testAnnot.TextRect.Left > checkArea.Left)))
                    {
                        DoTest = true;
                    }
                    if (DoTest)
                    {
                        if (checkArea.IntersectsWith(testAnnot.TextRect))
                        {
                            Found = true;
                            // The nearest one wins: on the left the largest left edge, on the
                            // right the smallest. Ties keep the first in list order.
                            if (interferingNeighbor == null)
                            {
                                interferingNeighbor = testAnnot;
                            }
                            else if (checkLeft == true)
                            {
                                if (testAnnot.TextRect.Left > interferingNeighbor.TextRect.Left)
                                {
                                    interferingNeighbor = testAnnot;
                                }
                            }
                            else
                            {
                                if (testAnnot.TextRect.Left < interferingNeighbor.TextRect.Left)
                                {
                                    interferingNeighbor = testAnnot;
                                }
                            }
                        }
                    }
                }
            }
            return Found;
        }

        /// <summary>
        /// Before testing, the label's TextRect is rebuilt from its stored XText/YText, so pixel
        /// edits not yet reflected in those values are discarded.
        /// </summary>
        private bool FindCurveConflict(AnnotInfo currentAnnotation,
                                       IDataVector dataVector)
        {
            // make text rect based on peak position
            currentAnnotation.TextRect = GetRectangleForAnnotation(currentAnnotation);

            if (FindCurveConflict(currentAnnotation, currentAnnotation.TextRect, dataVector))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shifts labels sideways off the leader sticks of other labels attached to the curve. For
        /// each pair, the later label's stick, boxed from its text anchor to the curve point at its
        /// line position, pushes the earlier label when they intersect. Only earlier labels in the
        /// list are pushed.
        /// </summary>
        private void FixSticks(IDataVector DataVector)
        {
            if (m_AnnotInfoObjs.Count <= 1)
            {
                return;
            }

            AnnotInfo CurrentAnnotation = null;
            AnnotInfo ConflictAnnotation = null;
            Rectangle AnnotationRect = new Rectangle();
            for (int i = 0; i < m_AnnotInfoObjs.Count; i++)
            {
                CurrentAnnotation = m_AnnotInfoObjs[i];
                for (int j = i + 1; j < m_AnnotInfoObjs.Count; j++)
                {
                    ConflictAnnotation = m_AnnotInfoObjs[j];
                    // Only labels attached to the curve have a stick.
                    if (ConflictAnnotation.AnnotObj.AttachToCurve)
                    {
                        int XPos = 0;
                        int LinePosXPos = 0;
                        int YPos = 0;
                        int LinePosYPos = 0;
                        // The box corners are the text anchor and the curve point at the line
                        // position, both as absolute pixels; YText goes through the offset-adding
                        // helper.
                        GetXPosAtXValue(ConflictAnnotation.XText, out XPos);
                        YPos = GetYPosAtYValue(ConflictAnnotation.YText);
                        // get text position
                        GetXPosAtXValue(ConflictAnnotation.AnnotObj.XLinePosition, 
                                        out LinePosXPos);
                        GetYPosAtXPos(DataVector, LinePosXPos, out LinePosYPos);
                        // The corners are swapped into increasing order so the box has
                        // non-negative width and height whichever side of the curve the text is
                        // on.
                        if (XPos > LinePosXPos)
                        {
                            int Temp = XPos;
                            XPos = LinePosXPos;
                            LinePosXPos = Temp;
                        }
                        if (YPos > LinePosYPos)
                        {
                            int Temp = YPos;
                            YPos = LinePosYPos;
                            LinePosYPos = Temp;
                        }

                        AnnotationRect.X = XPos;
                        AnnotationRect.Width = LinePosXPos - XPos;
                        AnnotationRect.Y = YPos;
                        AnnotationRect.Height = LinePosYPos - YPos;

                        // make sure it doesn't hit text.
                        if (CurrentAnnotation.TextRect.IntersectsWith(AnnotationRect))
                        {
                            int XOverlap = 0;
                            int YOverlap = 0;
                            // Only the X overlap is used. A positive amount moves the label right
                            // and a negative one moves it left, and XText is refreshed from the
                            // new left edge.
                            FlagOverlapAmount(AnnotationRect,
                                              CurrentAnnotation.TextRect,
                                              out XOverlap,
                                              out YOverlap);

                            // only moving in x right now so ...
                            if (XOverlap != 0)
                            {
                                CurrentAnnotation.TextRect.X += XOverlap;
                                GetXValueAtXPos(CurrentAnnotation.TextRect.Left,
                                                out CurrentAnnotation.XText);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the layout back onto the annotation objects. YText is converted from the vector's
        /// Y axis units into the annotation's own axis type, so labels stored in another unit keep
        /// their meaning.
        /// </summary>
        private void UpdateAnnotations(IDataVector DataVector)
        {
            AxisTypes AxisType = VectorTools.YAxisType(DataVector);
            foreach (AnnotInfo CurrentInfo in m_AnnotInfoObjs)
            {
                CurrentInfo.AnnotObj.XTextPosition = CurrentInfo.XText;
                CurrentInfo.AnnotObj.YTextPosition = VectorTools.ConvertValue(CurrentInfo.YText,
                                                                              AxisType,
                                                                              CurrentInfo.AnnotObj.YAxisType);
            }
        }

        /// <summary>
        /// Adjust the text rect when the xValue is different then the xposition.
        /// </summary>
        /// <param name="AnnotItem">The annot item.</param>
        /// <returns></returns>
        private Rectangle GetRectangleForAnnotation(AnnotInfo AnnotItem)
        {
            return GetRectangleForAnnotation(AnnotItem, AnnotItem.XText);
        }
            
        /// <summary>
        /// Adjust the text rect when the xValue is different then the xposition.
        /// </summary>
        /// <param name="AnnotItem">The annot item.</param>
        /// <returns></returns>
        private Rectangle GetRectangleForAnnotation(AnnotInfo AnnotItem, double xValue)
        {
            // Builds a label's pixel box from an X data value and the stored YText. For upward
            // peaks the anchor row is the box's bottom edge; for downward peaks it is the top
            // edge.
            int XPos = 0;
            int YPos = 0;
            Rectangle TextRect = new Rectangle();

            GetXPosAtXValue(xValue, out XPos);
            YPos = GetYPosAtYValue(AnnotItem.YText);
            TextRect.X = XPos;
            TextRect.Width = AnnotItem.TextWidth;
            TextRect.Height = AnnotItem.TextHeight;
           
            if (m_PeaksUp)
            {
                TextRect.Y = YPos - AnnotItem.TextHeight;
            }
            else
            {
                TextRect.Y = YPos;
            }

            return TextRect;
        }

        /// <summary>
        /// Plain yes/no curve test that discards the highest-point result.
        /// </summary>
        private bool FindCurveConflict(AnnotInfo AnnotItem,
                                       Rectangle TextRect,
                                       IDataVector DataVector)
        {
            int MinYPos = 0;
            return FindCurveConflict(AnnotItem,
                                     TextRect,
                                     DataVector,
                                     false,
                                     out MinYPos);
        }

        /// <summary>
        /// Walks the curve one pixel column at a time across the rectangle and reports a hit when a
        /// sample falls inside it. A hit is also reported when consecutive samples jump from below
        /// the bottom to above the top, or back, so a steep stroke that passes through without a
        /// sample inside still counts.
        /// </summary>
        private bool FindCurveConflict(AnnotInfo AnnotItem,
                                       Rectangle TextRect,
                                       IDataVector DataVector,
                                       bool TestMin,
                                       out int MinY)
        {
            bool Found = false;
            int LastY = 0;
            int YPos = 0;
            int CurrentY = 0;
            Point APoint = new Point();
            MinY = 0;
            // Starting LastY at the first column's value keeps the first step from looking like a
            // jump.
            GetYPosAtXPos(DataVector, TextRect.Left, out LastY);
            CurrentY = LastY;
            // Columns run from Left up to Right − 1. A zero-width rectangle tests nothing, returns
            // false, and MinY is the curve row at Left.
            for (int XPos = TextRect.Left; XPos < TextRect.Right; XPos++)
            {
                APoint.X = XPos;
                GetYPosAtXPos(DataVector, XPos, out YPos);
                APoint.Y = YPos;

                // CurrentY tracks the curve's extreme over the columns scanned: the smallest row
                // (highest point) for upward peaks, the largest for downward ones.
                if (m_PeaksUp == true)
                {
                    CurrentY = Math.Min(APoint.Y, CurrentY);
                }
                else
                {
                    CurrentY = Math.Max(APoint.Y, CurrentY);
                }

                // check if it's in the rectangle
                if (PointInRectangle(TextRect, APoint))
                {
                    Found = true;
                }
                if ((LastY >= TextRect.Bottom)
                    && (APoint.Y <= TextRect.Top))
                {
                    Found = true;
                }
                if ((APoint.Y >= TextRect.Bottom)
                    && (LastY <= TextRect.Top))
                {
                    Found = true;
                }
                LastY = APoint.Y;
                // Unless TestMin asks for the full-width extreme, scanning stops at the first hit,
                // so MinY then covers only the columns seen.
                if ((Found == true) && (TestMin == false))
                {
                    break;
                }
            }
            MinY = CurrentY;
            return Found;
        }

        /// <summary>
        /// Unlike Rectangle.Contains, the right and bottom edges count as inside here.
        /// </summary>
        private bool PointInRectangle(Rectangle Rect, Point APoint)
        {
            bool InRect = false;

            if ((APoint.X >= Rect.Left)
                && (APoint.X <= Rect.Right)
                && (APoint.Y >= Rect.Top)
                && (APoint.Y <= Rect.Bottom))
            {
                InRect = true;
            }
            return InRect;
        }

        /// <summary>
        /// Measures how far a stick box overlaps a text box along each axis; zero means no edge of
        /// the stick box lies within the text box on that axis.
        /// </summary>
        private void FlagOverlapAmount(Rectangle FlagRect,
                                       Rectangle TextRect,
                                       out int XOverlap,
                                       out int YOverlap)
        {
            XOverlap = 0;
            YOverlap = 0;
            if (((FlagRect.Left >= TextRect.Left)
                && (FlagRect.Left <= TextRect.Right))
                || ((FlagRect.Right >= TextRect.Left)
                && (FlagRect.Right <= TextRect.Right)))
            {
                // When the stick box lies strictly inside horizontally, the shorter gap is
                // returned. Example: text 100–160 and stick 110–112 give left gap 10 and right gap
                // 48, so XOverlap is 10.
                if ((FlagRect.Left > TextRect.Left)
                    && (FlagRect.Right < TextRect.Right))
                {
                    // was inside so see which one to use
                    if (FlagRect.Left - TextRect.Left < TextRect.Right - FlagRect.Right)
                    {
                        XOverlap = FlagRect.Left - TextRect.Left;
                    }
                    else
                    {
                        XOverlap = FlagRect.Right - TextRect.Right;
                    }
                }
                else if (FlagRect.Left > TextRect.Left)
                {
                    // The stick box crosses the text's right edge, so the overlap is measured from
                    // its left edge to the text's right edge.
                    XOverlap = TextRect.Right - FlagRect.Left;
                }
                else if (FlagRect.Right > TextRect.Left)
                {
                    // The stick box crosses the text's left edge, so the overlap is measured from
                    // the text's left edge to its right edge.
                    XOverlap = FlagRect.Right - TextRect.Left;
                }
                else if ((FlagRect.Left == TextRect.Left)
                         && (FlagRect.Right == TextRect.Right))
                {
                    // same size but one is on top of each other
                    XOverlap = FlagRect.Right - FlagRect.Left;
                }
            }

            // The Y amount is computed in the same way but is not used by the stick pass.
            if (((FlagRect.Top >= TextRect.Top)
                 && (FlagRect.Top <= TextRect.Bottom))
                || ((FlagRect.Bottom >= TextRect.Top)
                && (FlagRect.Bottom <= TextRect.Bottom)))
            {
                if (TextRect.Bottom > FlagRect.Top)
                {
                    YOverlap = TextRect.Bottom - FlagRect.Top;
                }
                else if (FlagRect.Bottom > TextRect.Top)
                {
                    YOverlap = TextRect.Top - FlagRect.Bottom;
                }
                else if ((FlagRect.Top == TextRect.Top)
                        && (FlagRect.Bottom == TextRect.Bottom))
                {
                    // same size but one is on top of each other
                    YOverlap = FlagRect.Bottom - FlagRect.Top;
                }
            }
        }

        /// <summary>
        /// Maps an X data value to a pixel column, with LeftValue at column 0, then clamps it into
        /// Location.X to Location.X + Width. Example: values 0–100 over 200 pixels give 0.5 units
        /// per pixel, so 30 maps to 60. It returns false and 0 when the width is not positive.
        /// </summary>
        private bool GetXPosAtXValue(double XValue, out int XPos)
        {
            bool Done = false;
            XPos = 0;
            if (m_AdjInfo.Width > 0)
            {
                // BaseSpot works out to LeftValue, the value at pixel 0.
                double UnitsPerPixel = ((m_AdjInfo.RightValue - m_AdjInfo.LeftValue) / m_AdjInfo.Width);
                double BaseSpot = m_AdjInfo.RightValue - UnitsPerPixel * m_AdjInfo.Width;
                XPos = (int)((XValue - BaseSpot) / UnitsPerPixel);

                // skurt!!!
                if (XPos < m_AdjInfo.Location.X)
                {
                    XPos = m_AdjInfo.Location.X;
                }
                if (XPos > m_AdjInfo.Location.X + m_AdjInfo.Width)
                {
                    XPos = m_AdjInfo.Location.X + m_AdjInfo.Width;
                }
                Done = true;
            }
            return Done;
        }

        /// <summary>
        /// Inverse of GetXPosAtXValue, without clamping: column 60 in the example above gives 30.
        /// Callers pass absolute columns directly.
        /// </summary>
        public bool GetXValueAtXPos(int XPos, out double XValue)
        {
            bool Done = false;
            XValue = 0;
            if (m_AdjInfo.Width > 0)
            {
                double UnitsPerPixel = ((m_AdjInfo.RightValue - m_AdjInfo.LeftValue) / m_AdjInfo.Width);
                double BaseSpot = m_AdjInfo.RightValue - UnitsPerPixel * m_AdjInfo.Width;
                XValue = XPos * UnitsPerPixel + BaseSpot;
                Done = true;
            }
            return Done;
        }

        /// <summary>
        /// Samples the curve under a pixel column. The column is turned into a data X, the vector
        /// is read there, and the value is mapped to an absolute row, then clamped to the plot's
        /// vertical extent.
        /// </summary>
        public bool GetYPosAtXPos(IDataVector DataVector, int XPos, out int YPos)
        {
            bool Done = true;
            double XValue = 0;
            double YValue = 0;
            YPos = 0;

            GetXValueAtXPos(XPos, out XValue);
            // The result of the extraction is not checked; YValue stays 0 if nothing is written to
            // it.
            VectorTools.ExtractElement(DataVector, XValue, ref YValue);
            YPos = GetYPosAtYValue(YValue);

            // skurt!!!
            if (YPos < m_AdjInfo.Location.Y)
            {
                YPos = m_AdjInfo.Location.Y;
            }
            if (YPos > m_AdjInfo.Location.Y + m_AdjInfo.Height)
            {
                YPos = m_AdjInfo.Location.Y + m_AdjInfo.Height;
            }

            return Done;
        }

        /// <summary>
        /// Maps a Y data value to a row relative to the plot top, clamped to 0..Height. Example:
        /// TopValue 100, BottomValue 0 and height 200 give −0.5 units per pixel, so 50 maps to row
        /// 100. It returns false and 0 when the height is not positive.
        /// </summary>
        private bool GetYPosAtYValue(double YValue, out int YPos)
        {
            bool Done = false;
            YPos = 0;
            if (m_AdjInfo.Height > 0)
            {
                double UnitsPerPixel = ((m_AdjInfo.BottomValue - m_AdjInfo.TopValue) / m_AdjInfo.Height);
                double BaseSpot = m_AdjInfo.BottomValue - UnitsPerPixel * m_AdjInfo.Height;
                YPos = (int)((YValue - BaseSpot) / UnitsPerPixel);

                // skurt!!!
                if (YPos < 0)
                {
                    YPos = 0;
                }
                if (YPos > m_AdjInfo.Height)
                {
                    YPos = m_AdjInfo.Height;
                }
                Done = true;
            }
            return Done;
        }

        /// <summary>
        /// Inverse of the relative Y mapping; callers subtract Location.Y first so absolute rows
        /// convert correctly.
        /// </summary>
        private bool GetYValueAtYPos(int YPos, out double YValue)
        {
            bool Done = false;
            YValue = 0;
            if (m_AdjInfo.Height > 0)
            {
                double UnitsPerPixel = ((m_AdjInfo.BottomValue - m_AdjInfo.TopValue) / m_AdjInfo.Height);
                double BaseSpot = m_AdjInfo.BottomValue - UnitsPerPixel * m_AdjInfo.Height;
                YValue = YPos * UnitsPerPixel + BaseSpot;
                Done = true;
            }
            return Done;
        }

        // ***************************************************
        // *** a little internal class for internal calcs  ***
        // ***************************************************
        class AnnotInfo
        {
            /// <summary>
            /// The annotation whose positions are rewritten by UpdateAnnotations.
            /// </summary>
            public AnnotationDataText AnnotObj;
            /// <summary>
            /// Data-space X of the label's anchor, converted to TextRect.X by GetXPosAtXValue.
            /// </summary>
            public double XText;
            /// <summary>
            /// Data-space Y of the label's anchor in the vector's Y axis units, converted only on
            /// write-back.
            /// </summary>
            public double YText;
            /// <summary>
            /// Pixel size after rotation and rounding up, fixed for the run.
            /// </summary>
            public int TextWidth;
            public int TextHeight;
            /// <summary>
            /// Current pixel box in absolute coordinates; moves update it together with
            /// XText/YText.
            /// </summary>
            public Rectangle TextRect;
            public AnnotInfo()
            {
            }
        }

        /// <summary>
        /// Tells a search result apart: CURVE comes with no neighbour label, ANNOTATION names the
        /// overlapping label.
        /// </summary>
        private enum ConflictType
        {
            CURVE,
            ANNOTATION
        };
    }
}
