/*
 * Checks the display's controls by raising their events and reading what they report or paint: the
 * tool bar and its designer, the dial, cutting a control to a bitmap's shape, the data button, the
 * data tray and the overview strip. Controls that keep reporting while a button is held sit on a
 * shown form, and the tests wait, with a time limit, until their handlers have fired. Painting is
 * checked by counting pixels of one colour in an area, with Count.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Display2DTools;
using DisplayInterfaces;
using NorleriaDefines;
using Xunit;

namespace Display2DToolsTests
{
    /// <summary>
    /// The control jobs: tool bar, dial, shaped controls, data button, data tray, overview strip.
    /// </summary>
    public class ControlJobTests
    {
        /// <summary>
        /// Blank 16 by 16 images; the tool bar makes one button per image, which the tool count and
        /// the width of 3 * (16 + 8) check.
        /// </summary>
        private static ImageList Images(int Count)
        {
            ImageList List = new ImageList();
            for (int i = 0; i < Count; i++)
                List.Images.Add(new Bitmap(16, 16));
            return List;
        }

        /// <summary>
        /// Each holder gets Name as its name and Name plus .dat as its file name, which the data
        /// button's tooltip shows.
        /// </summary>
        private static DataHolder Holder(string Name)
        {
            DataVector Vector = new DataVector(TestHost.Line(0, 0.1, 101), TestHost.PeakY, AxisTypes.Volts);
            return new DataHolder(Vector, Name, Name + ".dat");
        }

        [Fact]
        public void ToolBarMakesAButtonPerImageAndReportsTheClickedTool()
        {
            using (ToolBarControl Bar = new ToolBarControl())
            {
                Bar.ToolBarImageList = Images(3);
                ToolBar Buttons = Ui.Field<ToolBar>(Bar, "toolBar");
                Assert.Equal(3, Bar.ToolCount);
                // Three images give three buttons of 16 + 8 = 24 pixels, so a width of 72; after
                // one tool is removed and another added, the width is 72 again.
                Assert.Equal(3 * (16 + 8), Bar.Width);

                // Tool 1 goes and CrossHair comes in with image 1; its button is then the third,
                // at index 2, which the click below uses.
                Bar.RemoveToolFromToolbar((DisplayToolTypes)1);
                Assert.Equal(2, Bar.ToolCount);
                Bar.AddToolToToolBar(DisplayToolTypes.CrossHair, 1, "Cross");
                Assert.Equal(3, Bar.ToolCount);
                Assert.Equal(3 * (16 + 8), Bar.Width);

                int Reported = -1;
                Bar.OnToolBarChangeHandler += ToolType => Reported = ToolType;
                // Tool 0 is made active before the click, so the pushed states show that the click
                // moves the push to the clicked button and off the others.
                Bar.ActiveTool = (DisplayToolTypes)0;
                Ui.Raise(Buttons, "OnButtonClick", new ToolBarButtonClickEventArgs(Buttons.Buttons[2]));

                Assert.Equal((int)DisplayToolTypes.CrossHair, Reported);
                Assert.Equal(DisplayToolTypes.CrossHair, Bar.ActiveTool);
                Assert.Equal(new[] { false, false, true }, new[] { Buttons.Buttons[0].Pushed, Buttons.Buttons[1].Pushed, Buttons.Buttons[2].Pushed });
            }
        }

        [Fact]
        public void ToolBarDesignerDetachesARemovedImageList()
        {
            using (DesignSurface Surface = new DesignSurface(typeof(UserControl)))
            {
                IDesignerHost Host = (IDesignerHost)Surface.GetService(typeof(IDesignerHost));
                ToolBarControl Bar = (ToolBarControl)Host.CreateComponent(typeof(ToolBarControl));
                ImageList List = (ImageList)Host.CreateComponent(typeof(ImageList));
                List.Images.Add(new Bitmap(16, 16));
                Bar.ToolBarImageList = List;
                Assert.IsType<ToolBarControlDesigner>(Host.GetDesigner(Bar));

                // Destroying the list through the designer host clears it from the tool bar, which
                // then has no tools.
                Host.DestroyComponent(List);

                Assert.Null(Bar.ToolBarImageList);
                Assert.Equal(0, Bar.ToolCount);

                // When the tool bar is destroyed first, its list stays set on it even after the
                // list is destroyed as well.
                ToolBarControl Removed = (ToolBarControl)Host.CreateComponent(typeof(ToolBarControl));
                ImageList Kept = (ImageList)Host.CreateComponent(typeof(ImageList));
                Removed.ToolBarImageList = Kept;
                Host.DestroyComponent(Removed);
                Host.DestroyComponent(Kept);
                Assert.Same(Kept, Removed.ToolBarImageList);
            }
        }

        [Fact]
        public void DialReportsTheZoneHeldUntilRelease()
        {
            using (Form Owner = new Form())
            {
                DialControl Dial = new DialControl();
                Owner.Controls.Add(Dial);
                Owner.Show();
                Label Face = Ui.Field<Label>(Dial, "lblDial");
                Assert.Equal(Dial.Size, Face.Size);
                List<string> Events = new List<string>();
                Dial.OnStartDialChangeHandler += () => Events.Add("start");
                Dial.OnDialChangeHandler += (Direction, Accelerate) => Events.Add(Direction + " " + Accelerate);
                Dial.OnEndDialChangeHandler += () => Events.Add("end");
                int W = Dial.Width, H = Dial.Height;
                // One point just inside the middle of each edge, top, right, bottom and left;
                // Expected holds the direction each zone reports, and 1 is appended as the
                // accelerate value of the first report.
                Point[] Zones = { new Point(W / 2, 1), new Point(W - 2, H / 2), new Point(W / 2, H - 2), new Point(1, H / 2) };
                string[] Expected = { "TopDown_BottomLocked", "TopLocked_BottomUp", "TopUp_BottomLocked", "TopLocked_BottomDown" };

                for (int i = 0; i < Zones.Length; i++)
                {
                    Events.Clear();
                    Ui.Raise(Face, "OnMouseDown", Ui.Mouse(Zones[i].X, Zones[i].Y));
                    // More than one event means start and at least one direction have come;
                    // holding longer can add more directions, so only the first two events and the
                    // last one are compared.
                    Assert.True(Ui.PumpUntil(() => Events.Count > 1, 2000));
                    Ui.Raise(Face, "OnMouseUp", Ui.Mouse(Zones[i].X, Zones[i].Y));
                    Assert.Equal(new[] { "start", Expected[i] + " 1", "end" }, new[] { Events[0], Events[1], Events[Events.Count - 1] });
                }
                Events.Clear();
                // After the last release the dial must report nothing more during a wait of 300
                // ms.
                Ui.PumpUntil(() => false, 300);
                Assert.Empty(Events);
            }
        }

        [Fact]
        public void BitmapRegionCutsFuchsiaOutOfAButton()
        {
            Bitmap Shape = new Bitmap(10, 10);
            using (Graphics g = Graphics.FromImage(Shape))
            {
                // Fuchsia, (255, 0, 255) at full alpha, is the colour cut away; the black square
                // covers x and y from 2 to 6.
                g.Clear(Color.FromArgb(255, 255, 0, 255));
                g.FillRectangle(Brushes.Black, 2, 2, 5, 5);
            }
            using (Button Shaped = new Button())
            {
                BitmapRegion.CreateControlRegion(Shaped, Shape);
                // The control takes the bitmap's size; (3, 3) in the square is in the region,
                // while (0, 0) and (8, 4) in the fuchsia border are not.
                Assert.Equal(new Size(10, 10), Shaped.Size);
                Assert.True(Shaped.Region.IsVisible(3, 3));
                Assert.False(Shaped.Region.IsVisible(0, 0));
                Assert.False(Shaped.Region.IsVisible(8, 4));
            }
        }

        /// <summary>
        /// A data button whose painting can be run on a bitmap.
        /// </summary>
        private class PaintedButton : ToolDisplayButton
        {
            /// <summary>
            /// The button is put on a strip, given a fixed 48 by 48 size with AutoSize off and the
            /// item to show, and its protected OnPaint is run on a white bitmap of that size; each
            /// call adds it to a new strip.
            /// </summary>
            public Bitmap PaintItem(ToolDisplayItem Item)
            {
                ToolStrip Strip = new ToolStrip();
                Strip.Items.Add(this);
                AutoSize = false;
                Size = new Size(48, 48);
                DisplayedDataHolder = Item;
                Bitmap Picture = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(Picture))
                {
                    g.Clear(Color.White);
                    OnPaint(new PaintEventArgs(g, new Rectangle(0, 0, Width, Height)));
                }
                return Picture;
            }
        }

        /// <summary>
        /// Right and Bottom are exclusive, so Rectangle(36, 3, 9, 11) covers x 36 to 44 and y 3 to
        /// 13.
        /// </summary>
        private static int Count(Bitmap Picture, Rectangle Area, System.Func<Color, bool> Match)
        {
            int Found = 0;
            for (int x = Area.Left; x < Area.Right; x++)
                for (int y = Area.Top; y < Area.Bottom; y++)
                    if (Match(Picture.GetPixel(x, y)))
                        Found++;
            return Found;
        }

        [Fact]
        public void DataButtonShowsTheCurveOrTheImageWithTickAndTooltip()
        {
            DataHolder Curve = Holder("Trace");
            ((DataVector)Curve.Data).HasChanged = true;
            PaintedButton Button = new PaintedButton();
            Bitmap Picture = Button.PaintItem(new ToolDisplayItem { DataHolder = Curve, SelectType = DataSelectType.Selected });

            // The tooltip joins name and file name with a carriage return; the curve must leave
            // more than 20 dark pixels in the middle band, and the selected item must show
            // highlight-coloured pixels in the top right corner.
            Assert.Equal("Trace\rTrace.dat", Button.ToolTipText);
            Assert.True(Count(Picture, new Rectangle(1, 8, 46, 32), c => c.R < 80 && c.G < 80 && c.B < 80) > 20);
            Assert.True(Count(Picture, new Rectangle(36, 3, 9, 11), c => c.ToArgb() == SystemColors.Highlight.ToArgb()) > 0);

            Bitmap Red = new Bitmap(8, 8);
            using (Graphics g = Graphics.FromImage(Red))
                g.Clear(Color.Red);
            PaintedButton ImageButton = new PaintedButton();
            // An image holder that is not selected: the image fills the centre, so pixel (24, 24)
            // is red, the corner has no highlight pixels, and with an empty file name the tooltip
            // is just the name.
            Bitmap ImagePicture = ImageButton.PaintItem(new ToolDisplayItem { DataHolder = new DataHolder(Red, "Photo", "") });
            Assert.Equal("Photo", ImageButton.ToolTipText);
            Assert.Equal(Color.Red.ToArgb(), ImagePicture.GetPixel(24, 24).ToArgb());
            Assert.Equal(0, Count(ImagePicture, new Rectangle(36, 3, 9, 11), c => c.ToArgb() == SystemColors.Highlight.ToArgb()));

            // A holder of a string shows neither curve nor image, so the centre stays white and
            // the tooltip is empty though the name is Note; the same button showed the image
            // before, so both must have been replaced.
            Bitmap NotePicture = ImageButton.PaintItem(new ToolDisplayItem { DataHolder = new DataHolder("Text", "Note", "") });
            Assert.Equal("", ImageButton.ToolTipText);
            Assert.Equal(Color.White.ToArgb(), NotePicture.GetPixel(24, 24).ToArgb());
        }

        [Fact]
        public void ReversedDataButtonDrawsTheCurveMirrored()
        {
            DataVector Ramp = new DataVector(TestHost.Line(0, 1, 11), TestHost.Line(0, 1, 11), AxisTypes.Volts);
            // Averages the row of the dark pixels in the band x 2 to 11, y 8 to 39, at the left
            // end of the curve; rows grow downwards, so a larger average means a lower curve.
            System.Func<bool, double> LeftSideHeight = Reverse =>
            {
                PaintedButton Button = new PaintedButton { ReverseDisplay = Reverse };
                Bitmap Picture = Button.PaintItem(new ToolDisplayItem { DataHolder = new DataHolder(Ramp, "Ramp", "") });
                int Sum = 0, Found = 0;
                for (int x = 2; x < 12; x++)
                    for (int y = 8; y < 40; y++)
                        if (Picture.GetPixel(x, y).R < 80)
                        {
                            Sum += y;
                            Found++;
                        }
                Assert.True(Found > 0);
                return (double)Sum / Found;
            };

            // Unreversed, the left end lies low, average row above 30; reversed, it lies high,
            // below 18, so the curve is drawn mirrored.
            Assert.True(LeftSideHeight(false) > 30);
            Assert.True(LeftSideHeight(true) < 18);
        }

        /// <summary>
        /// Strip items that are not data buttons, such as separator lines, are left out, so index i
        /// is the i-th data button.
        /// </summary>
        private static ToolDisplayButton[] Buttons(DataVectorToolStrip Tray)
        {
            List<ToolDisplayButton> Found = new List<ToolDisplayButton>();
            foreach (ToolStripItem Item in Ui.Field<ToolStrip>(Tray, "toolStrip1").Items)
                if (Item is ToolDisplayButton)
                    Found.Add((ToolDisplayButton)Item);
            return Found.ToArray();
        }

        private static void Click(ToolDisplayButton Button)
        {
            Ui.Raise(Button, "OnMouseDown", Ui.Mouse(5, 5));
            Ui.Raise(Button, "OnMouseUp", Ui.Mouse(5, 5));
        }

        [Fact]
        public void DataTrayShowsSelectsScrollsAndVetoes()
        {
            using (Form Owner = new Form())
            {
                DataVectorToolStrip Tray = new DataVectorToolStrip();
                Owner.Controls.Add(Tray);
                Owner.Show();
                // Two buttons for three holders: the scroll bar shows, and only A and B are on
                // buttons.
                Tray.NumberOfButtons = 2;
                DataHolder[] Holders = { Holder("A"), Holder("B"), Holder("C") };
                foreach (DataHolder Each in Holders)
                    Tray.Add(Each);
                // From here BeforeAddItem refuses every add, so Refused is not kept and Count
                // stays 3.
                Tray.BeforeAddItem += (Sender, e) => e.AllowChange = false;
                Tray.Add(Holder("Refused"));

                Assert.Equal(3, Tray.Count);
                Assert.Same(Holders[1], Tray[1]);
                Assert.Equal(1, Tray.IndexOf(Tray[1]));
                Assert.True(Ui.Field<HScrollBar>(Tray, "hScrollBar").Visible);
                ToolDisplayButton[] Shown = Buttons(Tray);
                Assert.Equal(2, Shown.Length);
                Assert.Same(Holders[0], Shown[0].DisplayedDataHolder.DataHolder);
                Assert.Same(Holders[1], Shown[1].DisplayedDataHolder.DataHolder);

                IDataHolder Selected = null, DoubleClicked = null;
                Tray.OnSelectionChangedHandler += Each => Selected = Each;
                Tray.OnDoubleClickHandler += Each => DoubleClicked = Each;
                // The pause keeps the first click apart from anything before it, so it is taken as
                // a single click that selects B; the click right after it is the double click.
                System.Threading.Thread.Sleep(450);
                Click(Shown[1]);
                Assert.Same(Holders[1], Selected);
                Assert.Null(DoubleClicked);
                Click(Shown[1]);
                Assert.Same(Holders[1], DoubleClicked);

                // After a scroll event with new value 2, the second button shows C.
                Ui.Raise(Ui.Field<HScrollBar>(Tray, "hScrollBar"), "OnScroll", new ScrollEventArgs(ScrollEventType.SmallIncrement, 2));
                Assert.Same(Holders[2], Buttons(Tray)[1].DisplayedDataHolder.DataHolder);
            }
        }

        private static IDataHolder[] Shown(DataVectorToolStrip Tray)
        {
            List<IDataHolder> Found = new List<IDataHolder>();
            foreach (ToolDisplayButton Each in Buttons(Tray))
                Found.Add(Each.DisplayedDataHolder == null ? null : Each.DisplayedDataHolder.DataHolder);
            return Found.ToArray();
        }

        [Fact]
        public void DataTrayPutsEachItemInItsButtonWithOrWithoutSeparatorsAndCentred()
        {
            using (DataVectorToolStrip Tray = new DataVectorToolStrip())
            {
                ToolStrip Strip = Ui.Field<ToolStrip>(Tray, "toolStrip1");
                Tray.ShowSeparatorLines = true;
                Tray.NumberOfButtons = 3;
                // With separator lines, three buttons take five strip items; without them, three.
                Assert.Equal(5, Strip.Items.Count);
                DataHolder[] Items = { Holder("A"), Holder("B"), Holder("C"), Holder("D"), Holder("E") };
                for (int i = 0; i < 3; i++)
                {
                    Items[i].FileFolder = true;
                    Tray.Add(Items[i]);
                }
                Assert.Equal(new IDataHolder[] { Items[0], Items[1], Items[2] }, Shown(Tray));

                Tray.ShowSeparatorLines = false;
                Assert.Equal(3, Strip.Items.Count);
                Assert.Equal(new IDataHolder[] { Items[0], Items[1], Items[2] }, Shown(Tray));

                Tray.NumberOfButtons = 2;
                Tray.Add(Items[3]);
                Tray.Add(Items[4]);
                // Two buttons over five items with Center on: a scroll to 3 shows C and D, and a
                // click on D leaves them where they are.
                Tray.Center = true;
                Ui.Raise(Ui.Field<HScrollBar>(Tray, "hScrollBar"), "OnScroll", new ScrollEventArgs(ScrollEventType.SmallIncrement, 3));
                Assert.Equal(new IDataHolder[] { Items[2], Items[3] }, Shown(Tray));
                Click(Buttons(Tray)[1]);
                Assert.Equal(new IDataHolder[] { Items[2], Items[3] }, Shown(Tray));
            }
        }

        [Fact]
        public void DataTraySortsByNameAndByDate()
        {
            using (DataVectorToolStrip Tray = new DataVectorToolStrip())
            {
                DataHolder C = Holder("C"), A = Holder("A"), B = Holder("B");
                // The dates order the holders B, C, A, unlike the names A, B, C, so the two sorts
                // give different orders.
                A.DateTime = new System.DateTime(2020, 1, 3);
                B.DateTime = new System.DateTime(2020, 1, 1);
                C.DateTime = new System.DateTime(2020, 1, 2);
                foreach (DataHolder Each in new[] { C, A, B })
                    Tray.Add(Each);

                Tray.SortByName();
                Assert.Equal(new object[] { A, B, C }, new[] { Tray[0], Tray[1], Tray[2] });
                Tray.SortByDate();
                Assert.Equal(new object[] { B, C, A }, new[] { Tray[0], Tray[1], Tray[2] });
                IDataHolder[] Copy = new IDataHolder[4];
                Tray.CopyTo(Copy, 1);
                Assert.Equal(new IDataHolder[] { null, B, C, A }, Copy);

                // Listeners gives the OnEndDataVectorChangeHandler of the holder's data: set once
                // the holder is inserted, null again after Remove, and null for A after Clear.
                System.Func<DataHolder, System.Delegate> Listeners = Each => Ui.Field<System.Delegate>(Each.Data, "OnEndDataVectorChangeHandler");
                DataHolder D = Holder("D");
                Tray.Insert(0, D);
                Assert.NotNull(Listeners(D));
                Tray.Remove(D);
                Assert.Null(Listeners(D));

                Tray.SelectedDataHolder = C;
                Tray.SelectedDataHolder = A;
                Assert.Same(A, Tray.SelectedDataHolder);
                Tray.Clear();
                Assert.Null(Listeners(A));
            }
        }

        [Fact]
        public void OverviewStripReportsTheWindowThatTheUserSets()
        {
            using (Form Owner = new Form())
            {
                XViewControl View = new XViewControl();
                Owner.Controls.Add(View);
                // A width of 103 leaves a curve area of 101 pixels, 0 to 100, for the curve limits
                // 0 to 1000, so one pixel is about 10 units; the window starts at 200 to 400, the
                // vertical limits at 9 and 1.
                View.Width = 103;
                Owner.Show();
                DataVector Vector = new DataVector(TestHost.Line(0, 10, 101), TestHost.PeakY, AxisTypes.Volts);
                View.SetData(Vector);
                View.SetCurveLimits(0, 1000);
                View.SetDisplayLimits(200, 400, 9, 1);
                PictureBox Area = Ui.Field<PictureBox>(View, "picCurveArea");
                Assert.Equal(101, Area.Width);
                double[] Window = null;
                View.OnXViewXLimitsChangeHandler += (Left, Right) => Window = new[] { Left, Right };
                System.Action<string, int> Mouse = (Method, X) => { Area.Refresh(); Ui.Raise(Area, Method, Ui.Mouse(X, 5)); };

                // A press at 30, value 300, is inside the window 200 to 400; dragging 20 pixels to
                // 50 shifts it by 200 to 400 to 600, and while the mouse moves the status form's
                // text holds 400.
                Mouse("OnMouseDown", 30);
                Mouse("OnMouseMove", 50);
                Assert.Contains("400", Ui.Field<Form>(View, "m_StatusForm").Controls[0].Text);
                Mouse("OnMouseUp", 50);
                Assert.Equal(new[] { 400.0, 600 }, Window, new Close());

                // A press at 40, value 400, is on the window's left edge; moving to 30 takes that
                // edge to 300 and leaves the right edge at 600.
                Mouse("OnMouseDown", 40);
                Mouse("OnMouseMove", 30);
                Mouse("OnMouseUp", 30);
                Assert.Equal(new[] { 300.0, 600 }, Window, new Close());

                // A press and release at 80, value 800, outside the window, centres a window of
                // the same width, 300, on 800: 650 to 950.
                Mouse("OnMouseDown", 80);
                Mouse("OnMouseUp", 80);
                Assert.Equal(new[] { 650.0, 950 }, Window, new Close());

                // A double click followed by a release reports the curve's full limits, 0 to 1000.
                Ui.Raise(Area, "OnDoubleClick", System.EventArgs.Empty);
                Mouse("OnMouseUp", 80);
                Assert.Equal(new[] { 0.0, 1000 }, Window, new Close());

                View.SetDisplayLimits(200, 400, 9, 1);
                Window = null;
                Label Pan = Ui.Field<Label>(View, "lblPanRest");
                // Holding the pan label near its bottom left corner sizes the status form to its
                // text's measured width plus 20 pixels and moves the reported left edge from 200
                // to 210.
                Ui.Raise(Pan, "OnMouseDown", Ui.Mouse(2, Pan.Height - 2));
                Form Status = Ui.Field<Form>(View, "m_StatusForm");
                using (Graphics g = View.CreateGraphics())
                    Assert.Equal((int)g.MeasureString(Status.Controls[0].Text, View.Font).Width + 20, Status.Width);
                Assert.True(Ui.PumpUntil(() => Window != null, 2000));
                Ui.Raise(Pan, "OnMouseUp", Ui.Mouse(2, Pan.Height - 2));
                Assert.Equal(210.0, Window[0], 3);

                double[] Vertical = null;
                View.OnXViewYLimitsChangeHandler += (Top, Bottom) => Vertical = new[] { Top, Bottom };
                Label YZoom = Ui.Field<Label>(View, "lblYZoomRest");
                // Holding the vertical zoom label near its top right corner raises the top from 9
                // to 9.08 and keeps the bottom at 1.
                Ui.Raise(YZoom, "OnMouseDown", Ui.Mouse(YZoom.Width - 2, 2));
                Assert.True(Ui.PumpUntil(() => Vertical != null, 2000));
                Ui.Raise(YZoom, "OnMouseUp", Ui.Mouse(YZoom.Width - 2, 2));
                Assert.Equal(new[] { 9.08, 1 }, Vertical, new Close());

                // A scale range for volts that caps the top at 5; after the vector reports a
                // change, the strip's curve has its top limit, the third value of GetLimits, at 5.
                View.ScaleRanges = new Dictionary<AxisTypes, IScaleRange> { { AxisTypes.Volts, new TopAtMost(5) } };
                Vector.DataChanged(null);
                double[] Limits = new double[4];
                Ui.Field<ICurveDisplayInterface>(View, "m_Curve").GetLimits(ref Limits[0], ref Limits[1], ref Limits[2], ref Limits[3]);
                Assert.Equal(5.0, Limits[2]);

                // The window 200 to 1100 reaches past the curve's right limit of 1000; with arrows
                // on, the last column of the strip must hold black pixels.
                View.Width = 300;
                View.ShowArrows = true;
                View.SetDisplayLimits(200, 1100, 9, 1);
                using (Bitmap Strip = new Bitmap(Area.Width, Area.Height))
                {
                    using (Graphics g = Graphics.FromImage(Strip))
                        Ui.Raise(Area, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, Area.Width, Area.Height)));
                    Assert.True(Count(Strip, new Rectangle(Area.Width - 1, 0, 1, Area.Height), c => c.ToArgb() == Color.Black.ToArgb()) > 0);
                }
            }
        }
    }

    /// <summary>
    /// A scale range whose top is at most the given value.
    /// </summary>
    public class TopAtMost : IScaleRange
    {
        private double m_Limit;

        public TopAtMost(double Limit)
        {
            m_Limit = Limit;
        }

        public bool UseLowerLimit { get { return false; } }
        public bool UseUpperLimit { get { return true; } }
        public double ScaleLowerLimit { get { return double.NaN; } }
        public double ScaleUpperLimit { get { return m_Limit; } }

        /// <summary>
        /// Only the top is clamped, the bottom is left as it is, and the range is always accepted.
        /// </summary>
        public bool ValidateRange(ref double Top, ref double Bottom)
        {
            Top = System.Math.Min(Top, m_Limit);
            return true;
        }
    }
}
