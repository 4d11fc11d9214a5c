/*
 * Runs each tool on a fresh TestHost the way the display runs it, mostly taking the tool from one
 * shared ToolFactory, and checks the values its events report. Mouse and key input goes in as
 * pixels. The asserts expect data units through the host's mapping x = px / 40 and y = (300 - py)
 * / 30, so pixel (200, 150) is x 5, y 5. Helpers check that a mouse move swaps the tool's held
 * Graphics for a new one, and that an area tool paints at a scale changed after it was set.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Display2DTools;
using DisplayBaseItems;
using NorleriaUtilities;
using DisplayInterfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Display2DToolsTests
{
    /// <summary>
    /// Each tool job, run the way the display runs it: the tool from ToolFactory on the example's host.
    /// </summary>
    public class ToolJobTests
    {
        /// <summary>
        /// Shared by every test. The assembly attribute above runs the tests one at a time, so this
        /// factory and each test's shown form are never in use by two tests at once.
        /// </summary>
        private static readonly ToolFactory Factory = new ToolFactory();

        private static T Tool<T>(TestHost Host, DisplayToolTypes ToolType) where T : class, IDrawingToolInterface
        {
            // A tool of another class comes back as null through "as", and the NotNull assert
            // fails the test at that point.
            T Made = Factory.GetToolObject(ToolType) as T;
            Assert.NotNull(Made);
            Host.Use(Made);
            return Made;
        }

        /// <summary>
        /// A mouse move makes the tool (or the class that declares m_Grafx) take a new Graphics of the host: the one
        /// that it held before is released.
        /// </summary>
        private static void AssertMoveReleasesGraphics(TestHost Host, object Tool, System.Type Declarer, int X, int Y, MouseButtons Button)
        {
            // GetField must be called on the declaring type, because private fields of a base
            // class are not returned when looked up on a derived type.
            System.Reflection.FieldInfo Held = Declarer.GetField("m_Grafx", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Graphics Before = (Graphics)Held.GetValue(Tool);
            Host.Move(X, Y, Button);
            Assert.NotSame(Before, Held.GetValue(Tool));
            // Reading a property of a disposed Graphics throws ArgumentException, which shows the
            // old object was released and not merely replaced.
            Assert.Throws<System.ArgumentException>(() => Before.DpiX);
        }

        /// <summary>
        /// An area tool set to 3..7 over a base at 4..6, painted once alone after the curve's scale changes behind its
        /// back to 1..11: its left flag is at x = 3 and its left base arrow on the curve at x = 4.
        /// </summary>
        private static void AssertAreaPaintedAtTheNewScale(TestHost Host, IDrawingToolInterface Area)
        {
            ((ICurveDisplayInterface)Host.SelectedCurve).SetLimits(1, 11, 10, 0);
            // Drawing into a separate white bitmap shows what this single paint produces, with
            // nothing else on it.
            Bitmap Picture = new Bitmap(400, 300);
            using (Graphics g = Graphics.FromImage(Picture))
            {
                g.Clear(Color.White);
                Area.Draw(g);
            }
            int BaseY = 0;
            // Gets the curve's pixel row at column 120, which is x = 4 after the scale change: (4
            // - 1) * 40.
            Host.GetYPosAtXPos(120, ref BaseY);
            // The left flag is checked at column 75, row 19. The base arrow is checked 10 px above
            // the curve's row at column 120.
            Assert.True(Picture.GetPixel(75, 19).ToArgb() == Area.DrawColor.ToArgb(), "the left flag is not at x = 3");
            Assert.True(Picture.GetPixel(120, BaseY - 10).ToArgb() == Area.DrawColor.ToArgb(), "the left base arrow is not on the curve at x = 4");
        }

        [Fact]
        public void DrawLineReportsTheDragInDataUnits()
        {
            using (TestHost Host = new TestHost())
            {
                DrawLineTool Line = Tool<DrawLineTool>(Host, DisplayToolTypes.DrawLine);
                List<double[]> Changes = new List<double[]>();
                double[] Complete = null;
                Line.OnDrawLineChangeHandler += (X1, Y1, X2, Y2) => Changes.Add(new[] { X1, Y1, X2, Y2 });
                Line.OnDrawLineCompleteHandler += (X1, Y1, X2, Y2) => Complete = new[] { X1, Y1, X2, Y2 };

                Host.Drag(20, 30, 80, 110);

                Assert.Equal(2, Changes.Count);
                // Pixels (20, 30) and (80, 110) give 20 / 40 = 0.5, (300 - 30) / 30 = 9, 80 / 40 =
                // 2 and (300 - 110) / 30 = 6.333. The drag's one move yields two change events.
                Assert.Equal(new[] { 0.5, 9, 2, 6.333 }, Complete, new Close());

                Complete = null;
                // A drag of only 5 x 4 px is expected to end without a completion event.
                Host.Drag(20, 30, 25, 34);
                Assert.Null(Complete);

                AssertMoveReleasesGraphics(Host, Line, typeof(DrawLineTool), 50, 50, MouseButtons.None);
            }
        }

        [Fact]
        public void DragDropOnlyAsksBeforeDraggingTheCurvesHolder()
        {
            using (TestHost Host = new TestHost())
            {
                DragDropOnlyTool Drag = Tool<DragDropOnlyTool>(Host, DisplayToolTypes.DragDropOnly);
                DataObjectDelivery Asked = null;
                Drag.OnBeforeDragDropHandler += Delivery => { Asked = Delivery; return false; };

                // At x 5 the peak is at row 30, so a press at row 100 misses the curve and nothing
                // is asked.
                Host.Down(200, 100);
                Assert.Null(Asked);
                // (40, 270) is x 1, y 1, on the flat baseline, so the drag is offered; the handler
                // returns false.
                Host.Down(40, 270);

                Assert.NotNull(Asked);
                Assert.Same(((ICurveDisplayInterface)Host.SelectedCurve).DataHolder, Asked.DataObjects[0]);
            }
        }

        [Fact]
        public void AreaFlagDragReportsTheAreaAndBaseline()
        {
            using (TestHost Host = new TestHost())
            {
                AreaTool Area = Tool<AreaTool>(Host, DisplayToolTypes.DrawingTool);
                // Left 3, right 7, base left 2, base right 8.
                Area.SetInitialValues(3, 7, 2, 8);
                double[] Changed = null, Complete = null;
                Area.OnAreaChangedHandler += (V, L, R, BL, BR) => Changed = new[] { L, R, BL, BR };
                Area.OnAreaChangeCompleteHandler += (V, L, R, BL, BR) => Complete = new[] { L, R, BL, BR };

                // The right flag, at pixel 280, is grabbed at 282 and released at 320, which is x
                // 8.
                Host.Drag(282, 19, 320, 19);
                Assert.Equal(new[] { 3.0, 8, 2, 8 }, Changed, new Close());
                Assert.Equal(Changed, Complete);

                // The left base sits on the curve at x 2 (row 270). It is grabbed 10 px above that
                // and moved to column 40, which is x 1.
                Host.Drag(80, 260, 40, 260);
                Assert.Equal(new[] { 3.0, 8, 1, 8 }, Complete, new Close());

                Area.SetInitialValues(3, 7, 4, 6);
                AssertAreaPaintedAtTheNewScale(Host, Area);
            }
        }

        [Fact]
        public void RZAreaDragsTheWholeWindowAndRollsElsewhere()
        {
            using (TestHost Host = new TestHost())
            {
                RZ_AreaTool Area = Tool<RZ_AreaTool>(Host, DisplayToolTypes.AreaTool);
                Area.SetInitialValues(3, 7, 2, 8);
                double[] Complete = null;
                Area.OnAreaChangeCompleteHandler += (V, L, R, BL, BR) => Complete = new[] { L, R, BL, BR };

                // A drag from inside the window moves both sides by 40 px, one unit: 3..7 becomes
                // 4..8, while the base ends stay.
                Host.Drag(200, 150, 240, 150);
                Assert.Equal(new[] { 4.0, 8, 2, 8 }, Complete, new Close());

                // A drag away from the window rolls the view instead. 30 px up is one unit, so top
                // and bottom become 9 and -1.
                Host.Drag(360, 270, 360, 240);
                Assert.Equal(new[] { 0.0, 10, 9, -1 }, Host.Limits(), new Close());
                // For this tool, m_Grafx is declared on BaseRollZoomTool.
                AssertMoveReleasesGraphics(Host, Area, typeof(BaseRollZoomTool), 360, 270, MouseButtons.None);

                Area.SetInitialValues(3, 7, 4, 6);
                AssertAreaPaintedAtTheNewScale(Host, Area);
            }
        }

        [Fact]
        public void RegionFlagDragReportsTheRange()
        {
            using (TestHost Host = new TestHost())
            {
                RegionTool Region = Tool<RegionTool>(Host, DisplayToolTypes.RegionTool);
                Region.SetInitialValues(3, 7);
                double[] Changed = null, Complete = null;
                Region.OnRegionChangedHandler += (V, L, R) => Changed = new[] { L, R };
                Region.OnRegionChangeCompleteHandler += (V, L, R) => Complete = new[] { L, R };

                // A hover before the press, with no button down.
                Host.Move(282, 19, MouseButtons.None);
                Host.Drag(282, 19, 320, 19);

                Assert.Equal(new[] { 3.0, 8 }, Changed, new Close());
                Assert.Equal(new[] { 3.0, 8 }, Complete, new Close());
            }
        }

        [Fact]
        public void RZRegionDragsTheRangeAndItsOffsetFlags()
        {
            using (TestHost Host = new TestHost())
            {
                // Built directly rather than through the factory, with a flag offset of 10.
                RZ_RegionTool Region = new RZ_RegionTool();
                Host.Use(Region);
                Region.FlagOffset = 10;
                Region.SetInitialValues(3, 7);
                double[] Complete = null;
                Region.OnRegionChangeCompleteHandler += (V, L, R) => Complete = new[] { L, R };

                // Dragging inside the range moves both ends by one unit, to 4..8.
                Host.Drag(200, 150, 240, 150);
                Assert.Equal(new[] { 4.0, 8 }, Complete, new Close());

                // A drag starting near the right end moves that end by the drag's 40 px, from 8 to
                // 9.
                Host.Drag(312, 19, 352, 19);
                Assert.Equal(new[] { 4.0, 9 }, Complete, new Close());

                Host.Drag(168, 19, 368, 19);
                Assert.Equal(new[] { 4.0, 9.5 }, Complete, new Close());
                Host.Drag(372, 19, 120, 19);
                Assert.Equal(new[] { 2.7, 9.5 }, Complete, new Close());
            }
        }

        [Fact]
        public void MultiRegionMovesARangeAndItsLevel()
        {
            using (TestHost Host = new TestHost())
            {
                MultiRegionTool Regions = Tool<MultiRegionTool>(Host, DisplayToolTypes.MultiRegion);
                // Range 2..4 spans pixels 80..160, and level 3 lies on row 210.
                Regions.UseLevelLine = true;
                Regions.RegionList.Add(new XXPairObject { XValue1 = 2, XValue2 = 4 });
                Regions.LevelList.Add(3);
                XXPairObject Moving = null;
                double Level = 0;
                List<XXPairObject> Changed = null;
                Regions.OnRegionMovingHandler += Range => Moving = Range;
                Regions.OnRegionLevelChangingHandler += NewLevel => Level = NewLevel;
                Regions.OnRegionListChangedHandler += (List, Levels) => Changed = List;

                // The range is grabbed at x 3, inside it, and moved 40 px, so it becomes 3..5 in
                // both the moving and the list events.
                Host.Drag(120, 150, 160, 150);
                Assert.Equal(new[] { 3.0, 5 }, new[] { Moving.XValue1, Moving.XValue2 }, new Close());
                Assert.Equal(new[] { 3.0, 5 }, new[] { Changed[0].XValue1, Changed[0].XValue2 }, new Close());

                // Dragging from row 210 to row 180 lifts the level by one unit, to 4.
                Host.Drag(160, 210, 160, 180);
                Assert.Equal(4.0, Level, 3);
                Assert.Equal(4.0, Regions.LevelList[0], 3);

                // The top bar at 7 lies on row 90. It is grabbed there and moved to row 60, which
                // is y 8.
                Regions.TopList.Add(7);
                Regions.UseTopList = true;
                int Paints = 0;
                Host.Paint += (Sender, e) => Paints++;
                Host.Down(160, 90);
                // Reset after the press, so only paints caused by the move are counted.
                Paints = 0;
                Host.Move(160, 60);
                Assert.Equal(8.0, Regions.TopList[0], 3);
                Assert.True(Paints > 0, "the display does not follow the top bar");
                Host.Up(160, 60);
            }
        }

        [Fact]
        public void PeakHeightFlagAndBaseDragsReportThePeak()
        {
            using (TestHost Host = new TestHost())
            {
                PeakHeightTool Peak = Tool<PeakHeightTool>(Host, DisplayToolTypes.ToolTypePeakHeight);
                // Peak at x 5, base left 2, base right 8.
                Peak.SetInitialValues(5, 2, 8);
                double[] Changed = null, Complete = null;
                Peak.OnPeakHeightChangedHandler += (V, X, BL, BR) => Changed = new[] { X, BL, BR };
                Peak.OnPeakHeightChangeCompleteHandler += (V, X, BL, BR) => Complete = new[] { X, BL, BR };

                // The flag, at pixel 200, is grabbed at 202 and released at 240, which is x 6.
                Host.Drag(202, 19, 240, 19);
                Assert.Equal(new[] { 6.0, 2, 8 }, Changed, new Close());
                Assert.Equal(Changed, Complete);

                Host.Drag(80, 260, 40, 260);
                Assert.Equal(new[] { 6.0, 1, 8 }, Complete, new Close());
            }
        }

        [Fact]
        public void RZPeakHeightDragsTheFlagAndRollsElsewhere()
        {
            using (TestHost Host = new TestHost())
            {
                RZ_PeakHeightTool Peak = Tool<RZ_PeakHeightTool>(Host, DisplayToolTypes.PeakSelection);
                Peak.SetInitialValues(5, 2, 8);
                double[] Complete = null;
                Peak.OnPeakHeightChangeCompleteHandler += (V, X, BL, BR) => Complete = new[] { X, BL, BR };

                Host.Drag(202, 19, 240, 19);
                Assert.Equal(new[] { 6.0, 2, 8 }, Complete, new Close());

                // Away from the flag the drag rolls the view: 30 px up moves top and bottom to 9
                // and -1.
                Host.Drag(360, 270, 360, 240);
                Assert.Equal(new[] { 0.0, 10, 9, -1 }, Host.Limits(), new Close());
            }
        }

        [Fact]
        public void CrossHairFollowsTheMouseAndTheArrowKeys()
        {
            using (TestHost Host = new TestHost())
            {
                CrossHairTool Cross = Tool<CrossHairTool>(Host, DisplayToolTypes.CrossHair);
                double[] Reported = null;
                Cross.OnCrossHairChangeHandler += (X, Y) => Reported = new[] { X, Y };

                Host.Down(200, 100);
                Host.Up(200, 100);
                // X is the clicked column, 200 / 40 = 5. Y is the curve's value there, 9 at the
                // peak, not the mouse row's 6.67.
                Assert.Equal(new[] { 5.0, 9 }, Reported, new Close());

                Assert.True(Host.InputKey(Keys.Right));
                // One arrow press moves one pixel, 0.025 in x. Interpolating between 9 at x 5 and
                // about 8.920 at x 5.1 gives 8.980.
                Host.Key(Keys.Right);
                Assert.Equal(new[] { 5.025, 8.980 }, Reported, new Close());

                Cross.SetCrosshairPosition(2.5);
                Assert.Equal(2.5, Reported[0], 3);

                AssertMoveReleasesGraphics(Host, Cross, typeof(CrossHairTool), 100, 100, MouseButtons.None);

                // With the host moved 40 px down, the full-height cursor at x 2.5, column 100, is
                // still expected near the bitmap's top row.
                Host.Top = 40;
                Cross.ShowFullHeightCursor = true;
                using (Bitmap Picture = new Bitmap(400, 300))
                {
                    using (Graphics g = Graphics.FromImage(Picture))
                        Cross.Draw(g);
                    Assert.Equal(Cross.DrawColor.ToArgb(), Picture.GetPixel(100, 5).ToArgb());
                }
            }
        }

        [Fact]
        public void MultiCursorIsDraggedClickedAndKeyed()
        {
            using (TestHost Host = new TestHost())
            {
                MultiCursorTool Cursors = Tool<MultiCursorTool>(Host, DisplayToolTypes.ScrollControl);
                Cursors.PrimaryCursorName = "A";
                // This key press is sent while no cursor exists yet and is expected not to throw.
                Host.Key(Keys.Left);
                Cursors.AddCursorTool("A", 3, System.Drawing.Color.Red, 1);
                string Name = null;
                double Value = 0, Y = 0;
                Cursors.OnMultiCursorChangeHandler += (N, I, X) => { Name = N; Value = X; };
                Cursors.OnMultiCursorYChangeHandler += (N, I, X, YValue) => Y = YValue;

                // Cursor A, at 3, sits on column 120; dragged 40 px, it reports 4.
                Host.Drag(120, 150, 160, 150);
                Assert.Equal("A", Name);
                Assert.Equal(4.0, Value, 3);

                // A click at column 200 moves the cursor to 5 and reports the curve's value there,
                // 9.
                Host.Down(200, 150);
                Host.Up(200, 150);
                Assert.Equal(5.0, Value, 3);
                Assert.Equal(9.0, Y, 3);

                // The left arrow steps back one pixel: 5 - 0.025.
                Host.Key(Keys.Left);
                Assert.Equal(4.975, Value, 3);

                // Pressed at column 199, close to the cursor at 4.975, so the left-button move
                // that follows drags it.
                Host.Down(199, 150);
                AssertMoveReleasesGraphics(Host, Cursors, typeof(MultiCursorTool), 210, 150, MouseButtons.Left);
                Host.Up(210, 150);

                // With the control moved to (20, 10), the drag and key press that follow are
                // expected to leave the cursor at 10.225.
                Cursors.Location = new Point(20, 10);
                Host.Drag(210, 150, 410, 150);
                Host.Key(Keys.Left);
                Assert.Equal(10.225, Value, 3);

                // Cursor B, at 11, is expected to paint green at column 200, row 10.
                Cursors.AddCursorTool("B", 11, Color.Green, 1, true, true);
                using (Bitmap Picture = new Bitmap(400, 300))
                {
                    using (Graphics g = Graphics.FromImage(Picture))
                        Cursors.Draw(g);
                    Assert.Equal(Color.Green.ToArgb(), Picture.GetPixel(200, 10).ToArgb());
                }
            }
        }

        [Fact]
        public void RollZoomBoxesZoomsRefusesAndRolls()
        {
            using (TestHost Host = new TestHost())
            {
                RollZoomTool Zoom = Tool<RollZoomTool>(Host, DisplayToolTypes.ToolRollZoom);
                double[] Boxing = null, Position = null, Rolled = null;
                int[] Region = null;
                bool Cancelled = false, DoubleClicked = false;
                Zoom.OnRollZoomBoxingHandler += (X1, Y1, X2, Y2) => Boxing = new[] { X1, Y1, X2, Y2 };
                Zoom.OnRollZoomRegionUpdateHandler += (L, R, T, B) => Region = new[] { L, R, T, B };
                Zoom.OnRollZoomBoxingCancelledHandler += () => Cancelled = true;
                Zoom.OnRollZoomLimitsUpdateHandler += (L, R, T, B) => Rolled = new[] { L, R, T, B };
                Zoom.OnCurrentPositionHandler += (X, Y) => Position = new[] { X, Y };
                Zoom.OnDoubleClickHandler += () => DoubleClicked = true;

                Host.Move(200, 150, MouseButtons.None);
                // With no button down, a move only reports the position: (200, 150) is x 5, y 5.
                Assert.Equal(new[] { 5.0, 5 }, Position, new Close());

                Host.Drag(40, 60, 200, 200);
                // The box corners in data units: (40, 60) is 1, 8 and (200, 200) is 5, 3.333.
                Assert.Equal(new[] { 1.0, 8, 5, 3.333 }, Boxing, new Close());
                Host.Down(100, 100);
                // A press inside the drawn box accepts it and reports the region in pixels: left
                // 40, right 200, top 60, bottom 200.
                Assert.Equal(new[] { 40, 200, 60, 200 }, Region);

                Region = null;
                // A box only 6 px wide is expected to give no region when clicked.
                Host.Drag(40, 60, 46, 200);
                Host.Down(43, 100);
                Assert.Null(Region);

                Host.Drag(40, 60, 200, 200);
                // A press outside the box cancels it without a region.
                Host.Down(300, 250);
                Assert.True(Cancelled);
                Assert.Null(Region);

                // A drag with no box rolls the view one unit, and the host's limits follow the
                // reported ones.
                Host.Drag(40, 270, 40, 240);
                Assert.Equal(new[] { 0.0, 10, 9, -1 }, Rolled, new Close());
                Assert.Equal(Rolled, Host.Limits(), new Close());

                Host.DoubleClick(200, 150);
                Assert.True(DoubleClicked);

                AssertMoveReleasesGraphics(Host, Zoom, typeof(RollZoomTool), 210, 150, MouseButtons.None);
            }
        }
    }

    /// <summary>
    /// Equal to three decimals.
    /// </summary>
    public class Close : IEqualityComparer<double>
    {
        /// <summary>
        /// Values closer than 0.001 count as equal.
        /// </summary>
        public bool Equals(double A, double B)
        {
            return System.Math.Abs(A - B) < 1e-3;
        }

        /// <summary>
        /// A constant hash keeps Equals and GetHashCode consistent, since values that are equal
        /// within the tolerance can differ in any bit.
        /// </summary>
        public int GetHashCode(double Value)
        {
            return 0;
        }
    }
}
