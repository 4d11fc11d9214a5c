/*
 * Checks the data layer that the display tools build on: VectorTools interpolation, index and unit
 * rules, a DataVector's change event and annotation order, and the annotation layout job. Vector
 * builds small millivolt vectors whose x values equal their indices, so the positions in the
 * asserts read as indices. The layout test adds two close labels through PeakLabels and runs
 * AnnotationAdjustNoDisplay on a 400 x 300 plot spanning 0..10 both ways. AssertLaidOut then
 * checks the result, using LabelRect to turn each label into pixels at 40 px per x unit and 30 px
 * per y unit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DataVectorBaseItems;
using DataVectorInterfaces;
using DataVectorOperations;
using Display2DTools;
using NorleriaDefines;
using Xunit;

namespace Display2DToolsTests
{
    /// <summary>
    /// The data model and VectorTools, which every job rests on, and the annotation layout job.
    /// </summary>
    public class DataModelTests
    {
        /// <summary>
        /// X comes from TestHost.Line(0, 1, n), so Vector(0, 10, 30) holds the points (0, 0), (1,
        /// 10) and (2, 30).
        /// </summary>
        private static DataVector Vector(params double[] Y)
        {
            return new DataVector(TestHost.Line(0, 1, Y.Length), Y, AxisTypes.MilliVolts);
        }

        [Fact]
        public void ExtractElementInterpolatesInsideTheDataOnly()
        {
            DataVector Ramp = Vector(0, 10, 30);
            double Y = 0;
            // x = 1.5 lies halfway between the points (1, 10) and (2, 30), so linear interpolation
            // gives 20.
            Assert.True(VectorTools.ExtractElement(Ramp, 1.5, ref Y));
            Assert.Equal(20.0, Y, 6);
            // The last sample itself still counts as inside the data.
            Assert.True(VectorTools.ExtractElement(Ramp, 2, ref Y));
            Assert.Equal(30.0, Y, 6);
            // Just past the last x the call returns false and sets the output to NaN; before the
            // first x it also returns false.
            Assert.False(VectorTools.ExtractElement(Ramp, 2.01, ref Y));
            Assert.True(double.IsNaN(Y));
            Assert.False(VectorTools.ExtractElement(Ramp, -0.5, ref Y));
        }

        [Fact]
        public void IndexRulesRoundClampAndCountInEitherOrder()
        {
            DataVector Ramp = Vector(0, 10, 30, 40);
            int Index = -1;
            // With the flag set, 1.6 gives index 2; with it cleared, 1. Positions past either end
            // clamp to the first or last index, 0 and 3 here.
            VectorTools.XPositionToIndex(Ramp, true, 1.6, ref Index);
            Assert.Equal(2, Index);
            VectorTools.XPositionToIndex(Ramp, false, 1.6, ref Index);
            Assert.Equal(1, Index);
            VectorTools.XPositionToIndex(Ramp, true, 9, ref Index);
            Assert.Equal(3, Index);
            VectorTools.XPositionToIndex(Ramp, false, -2, ref Index);
            Assert.Equal(0, Index);

            double X = 0;
            Assert.True(VectorTools.IndexToXPosition(Ramp, 2, ref X));
            Assert.Equal(2.0, X);
            // Index 4 is one past the last of the four samples, so no position is returned.
            Assert.False(VectorTools.IndexToXPosition(Ramp, 4, ref X));

            // Start and end are given reversed. The samples at x = 1 and x = 2 lie in 0.5..2.5, so
            // the count is 2 whichever order the two refs are passed in.
            double Start = 2.5, End = 0.5;
            int Count = 0;
            VectorTools.StartRegionToEndRegion(Ramp, ref Start, ref End, ref Count);
            Assert.Equal(2, Count);
            VectorTools.StartRegionToEndRegion(Ramp, ref End, ref Start, ref Count);
            Assert.Equal(2, Count);
        }

        [Fact]
        public void PeaksUpFollowsTheLargestExcursionAndUnitsConvert()
        {
            // A spike from a baseline of 1 up to 9 counts as peaking up; a dip from 5 down to -3
            // does not.
            Assert.True(VectorTools.PeaksUp(Vector(1, 1, 9, 1, 1)));
            Assert.False(VectorTools.PeaksUp(Vector(5, 5, -3, 5, 5)));
            Assert.Equal(AxisTypes.MilliVolts, VectorTools.YAxisType(Vector(1)));
            // Volts to millivolts multiplies by 1000, so 2.5 V becomes 2500 mV. From Unknown the
            // value passes through unchanged.
            Assert.Equal(2500.0, VectorTools.ConvertValue(2.5, AxisTypes.Volts, AxisTypes.MilliVolts), 9);
            Assert.Equal(2.5, VectorTools.ConvertValue(2.5, AxisTypes.Unknown, AxisTypes.MicroVolts));
        }

        [Fact]
        public void VectorAndItsAnnotationsTellTheirChanges()
        {
            DataVector Data = Vector(1, 2);
            List<object> Changes = new List<object>();
            // The handler checks that the event names this vector and keeps each info object, so
            // the later asserts can tell which call raised which event.
            Data.OnEndDataVectorChangeHandler += (Changed, Info) => { Assert.Same(Data, Changed); Changes.Add(Info); };
            // A new vector reports no change until SetData replaces its data.
            Assert.False(Data.HasChanged);

            Data.SetData(new double[] { 0, 1, 2 }, new double[] { 3, 4, 5 });
            Assert.True(Data.HasChanged);
            Assert.Equal(new double[] { 3, 4, 5 }, Data.YValues);

            // The annotation holder is looked up by its type name among the vector's parameter
            // objects.
            IAnnotationObjectsHolder Holder = (IAnnotationObjectsHolder)Data.GetParamObjectByName("DataVectorBaseItems.AnnotationObjectsHolder");
            AnnotationAttributeText A = new AnnotationAttributeText(), B = new AnnotationAttributeText { StyleClass = 2 };
            // A is added first, so it starts at index 0 and B at index 1.
            Data.Annotations.AddAnnotation(A);
            Data.Annotations.AddAnnotation(B);
            ChangeEventArgs Front = new ChangeEventArgs("SendToFront");
            // Sending A to the front moves it to index 1 and raises the change event with exactly
            // the args object passed in.
            Assert.True(Holder.SendObjectToFront(A, Front));
            Assert.Same(Front, Changes[Changes.Count - 1]);
            Assert.Same(A, Holder.AnnotationByIndex(1));
            // Sending A to the back returns it to index 0.
            Holder.SendObjectToBack(A, new ChangeEventArgs("SendToBack"));
            Assert.Same(A, Holder.AnnotationByIndex(0));

            int Before = Changes.Count;
            // Removing with one argument raises no change event, so the event count stays the
            // same.
            Assert.True(Holder.RemoveAnnotation(B));
            Assert.Equal(Before, Changes.Count);
            // B is already gone, so a second removal returns false.
            Assert.False(Holder.RemoveAnnotation(B, true));
            Data.Annotations.AddAnnotation(B);
            // With a style class given, only the text annotation of class 2, B, is cleared; A, of
            // the default class, remains.
            Holder.ClearAnnotations(AnnotationTypes.TEXT, 2);
            Assert.Equal(1, Holder.AnnotationCount);
            // Without a class every text annotation is cleared, and enumeration on the empty
            // holder has nothing to start on.
            Holder.ClearAnnotations(AnnotationTypes.TEXT);
            Assert.False(Holder.StartGetAnnotationObjects());
        }

        /// <summary>
        /// The pixel rectangle of a laid-out label on a 400 x 300 plot of 0..10 by 0..10 (its bottom at YTextPosition).
        /// </summary>
        internal static Rectangle LabelRect(Graphics g, AnnotationDataText Label)
        {
            // Text size is rounded up to whole pixels. Row 300 is y = 0 at 30 px per unit, so
            // YTextPosition 2.8 gives a bottom row of 216; XTextPosition 4.25 gives a left edge at
            // 170 at 40 px per unit.
            Size Text = Size.Ceiling(g.MeasureString(Label.Text, Label.AnnotationFont));
            int Bottom = (int)Math.Round(300 - Label.YTextPosition * 30);
            return new Rectangle((int)Math.Round(Label.XTextPosition * 40), Bottom - Text.Height, Text.Width, Text.Height);
        }

        /// <summary>
        /// Two labels placed at the peak end above the curve and apart.
        /// </summary>
        internal static void AssertLaidOut(Graphics g, IDataVector Data, AnnotationDataText First, AnnotationDataText Second)
        {
            // The two label rectangles must not share any pixel.
            Rectangle R1 = LabelRect(g, First), R2 = LabelRect(g, Second);
            Assert.False(R1.IntersectsWith(R2), R1 + " overlaps " + R2);
            foreach (Rectangle R in new[] { R1, R2 })
            {
                // Each pixel column under a label maps back to x = column / 40. Where that x lies
                // inside the data, the label's bottom row must be at or above the curve's row, 300
                // - Y * 30, with one pixel of slack.
                for (int x = R.Left; x < R.Right; x++)
                {
                    double Y = double.NaN;
                    if (VectorTools.ExtractElement(Data, x / 40.0, ref Y))
                        Assert.True(R.Bottom <= 300 - Y * 30 + 1, R + " is not above the curve at " + x);
                }
            }
        }

        /// <summary>
        /// Anchors at 5.0 and 5.1 are 4 px apart at the top of the peak, so the layout must
        /// separate the labels. Both are added to the vector so the layout job sees them, and
        /// returned so the test can read their positions.
        /// </summary>
        internal static AnnotationDataText[] PeakLabels(DataVector Data)
        {
            AnnotationDataText First = new AnnotationDataText { Text = "First peak", XLinePosition = 5.0 };
            AnnotationDataText Second = new AnnotationDataText { Text = "Second", XLinePosition = 5.1 };
            Data.Annotations.AddAnnotation(First);
            Data.Annotations.AddAnnotation(Second);
            return new[] { First, Second };
        }

        [Fact]
        public void LayoutPlacesPeakLabelsAboveTheCurveAndApart()
        {
            // PeakY is sampled at x = 0, 0.1, ..., 10, on a plot whose data range matches the
            // pixel mapping of LabelRect.
            DataVector Data = new DataVector(TestHost.Line(0, 0.1, 101), TestHost.PeakY, AxisTypes.Volts);
            AnnotationDataText[] Labels = PeakLabels(Data);
            AnnotationAdjustInfo Info = new AnnotationAdjustInfo { Width = 400, Height = 300, LeftValue = 0, RightValue = 10, TopValue = 10, BottomValue = 0 };
            using (Bitmap Surface = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(Surface))
            {
                new AnnotationAdjustNoDisplay().AdjustAnnotationToFitDisplay(g, Data, Info);
                // A nonzero text height shows that the job moved the first label off its default
                // position.
                Assert.NotEqual(0.0, Labels[0].YTextPosition);
                AssertLaidOut(g, Data, Labels[0], Labels[1]);

                // A fresh vector with fresh labels, laid out with the plot 50 px lower, must get
                // the same data positions: the result depends on the plot's size and data ranges,
                // not on where the plot sits.
                DataVector Moved = new DataVector(TestHost.Line(0, 0.1, 101), TestHost.PeakY, AxisTypes.Volts);
                AnnotationDataText[] MovedLabels = PeakLabels(Moved);
                Info.Location = new Point(0, 50);
                new AnnotationAdjustNoDisplay().AdjustAnnotationToFitDisplay(g, Moved, Info);
                Assert.Equal(Labels[0].YTextPosition, MovedLabels[0].YTextPosition, 6);
                Assert.Equal(Labels[1].YTextPosition, MovedLabels[1].YTextPosition, 6);

                // A step: y = 0 up to index 54, then y = 10, the top of the plot, from x = 5.5 on.
                double[] StepY = new double[101];
                for (int i = 55; i < 101; i++)
                    StepY[i] = 10;
                DataVector Step = new DataVector(TestHost.Line(0, 0.1, 101), StepY, AxisTypes.Volts);
                AnnotationDataText Blocked = new AnnotationDataText { Text = "First peak", XLinePosition = 5.0 };
                Step.Annotations.AddAnnotation(Blocked);
                Step.Annotations.AddAnnotation(new AnnotationDataText { Text = "Far", XLinePosition = 0.5 });
                Info.Location = new Point(0, 0);
                new AnnotationAdjustNoDisplay().AdjustAnnotationToFitDisplay(g, Step, Info);
                // The expected text position lies left of the 5.0 anchor: x 4.25 (pixel 170), with
                // its bottom at y 2.8 (row 216).
                Assert.Equal(new[] { 4.25, 2.8 }, new[] { Blocked.XTextPosition, Blocked.YTextPosition }, new Close());

                // A ramp with y = x. The second label is moved to 5.5 before the stick height
                // pass, which is expected to leave the first label's text at x = 5.5.
                DataVector Ramp = new DataVector(TestHost.Line(0, 0.1, 101), TestHost.Line(0, 0.1, 101), AxisTypes.Volts);
                AnnotationDataText[] Sticks = PeakLabels(Ramp);
                Sticks[1].XLinePosition = 5.5;
                new AnnotationAdjustNoDisplay().SetMinimumStickHeight(g, Ramp, Info);
                Assert.Equal(5.5, Sticks[0].XTextPosition, 3);
            }
        }
    }
}
