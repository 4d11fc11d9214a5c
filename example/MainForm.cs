/*
 * Builds the example window and wires its parts together. The constructor fills the tool bar from
 * ToolFactory, creates two sample curves that go both to CurveHost and to the data tray, and
 * subscribes to the host, the overview strip and the tray. Choosing a tool hands the factory's
 * tool object to the host, routes its events to the status line and seeds it with positions inside
 * the visible range. Selection and limits flow both ways: host changes redraw the overview strip,
 * and strip or zoom changes set the limits of the selected curve.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Display2DTools;
using DisplayInterfaces;
using NorleriaUtilities;

namespace Display2DToolsExample
{
    /// <summary>
    /// The example's window: a tool bar with a button for each tool that ToolFactory finds, the curve display,
    /// an overview strip of the selected curve, a data tray with a button for each curve, and a status line that
    /// shows what the active tool last reported.
    /// </summary>
    public class MainForm : Form
    {
        private ToolFactory m_ToolFactory = new ToolFactory();

        private ToolBarControl m_ToolBar = new ToolBarControl();

        /// <summary>
        /// Draws the curves and holds the selected curve and the active tool; most handlers below
        /// read or set its limits.
        /// </summary>
        private CurveHost m_Host = new CurveHost();

        private XViewControl m_XView = new XViewControl();

        private DataVectorToolStrip m_Tray = new DataVectorToolStrip();

        private Label m_Status = new Label();

        public MainForm()
        {
            Text = "Display2DTools example";
            ClientSize = new Size(640, 480);

            m_Status.Dock = DockStyle.Bottom;
            m_Status.Height = 20;
            m_Tray.Dock = DockStyle.Bottom;
            m_Tray.NumberOfButtons = 2;
            m_XView.Dock = DockStyle.Bottom;
            m_XView.ShowArrows = true;
            // The tool bar sits in a panel, and the panel is what gets docked; its height is set
            // once the buttons exist.
            Panel ToolBarPanel = new Panel();
            ToolBarPanel.Dock = DockStyle.Top;
            ToolBarPanel.Controls.Add(m_ToolBar);
            m_Host.Dock = DockStyle.Fill;
            // Docked controls are laid out from the last added back to the first. The status line
            // takes the very bottom, the tray sits above it, the overview strip above that, and
            // the panel takes the top. The host, added first, fills only what is left.
            Controls.Add(m_Host);
            Controls.Add(ToolBarPanel);
            Controls.Add(m_XView);
            Controls.Add(m_Tray);
            Controls.Add(m_Status);

            // One blank 16×16 image per DisplayToolTypes value, so the image list is as long as
            // the enum.
            ImageList ToolImages = new ImageList();
            foreach (DisplayToolTypes Each in Enum.GetValues(typeof(DisplayToolTypes)))
                ToolImages.Images.Add(new Bitmap(16, 16));
            m_ToolBar.ToolBarImageList = ToolImages;
            m_ToolBar.ClearToolBar();
            DisplayToolTypes ToolType;
            // StartEnumToolIDs must come before NextEnumToolIDs; the loop adds one button per tool
            // the factory lists, named after its enum value.
            m_ToolFactory.StartEnumToolIDs();
            while (m_ToolFactory.NextEnumToolIDs(out ToolType))
                m_ToolBar.AddToolToToolBar(ToolType, (int)ToolType, ToolType.ToString());
            m_ToolBar.OnToolBarChangeHandler += ToolBar_OnToolBarChangeHandler;
            // Set after the buttons are added so the panel matches the bar's final height.
            ToolBarPanel.Height = m_ToolBar.Height;

            // Both curves share one shape: PeakHeight 1.0 gives a peak of 8 at x = 5, and -0.5
            // gives a dip to -1.
            AddCurve("Peak", 1.0, Color.Blue);
            AddCurve("Trough", -0.5, Color.Green);
            // Both a new selection and new limits on the host redraw the overview strip.
            m_Host.SelectedCurveChanged += (Sender, e) => ShowSelectedInXView();
            m_Host.LimitsChanged += (Sender, e) => ShowSelectedInXView();
            m_XView.OnXViewXLimitsChangeHandler += XView_OnXViewXLimitsChangeHandler;
            m_Tray.OnSelectionChangedHandler += Tray_OnSelectionChangedHandler;
            // Shows the initially selected curve; does nothing while no curve is selected.
            ShowSelectedInXView();
        }

        /// <summary>
        /// A Gaussian of the given height on a flat baseline over 0..10, labelled by two text annotations.
        /// </summary>
        private IDataVector MakeVector(string Name, double PeakHeight)
        {
            double[] X = new double[101];
            double[] Y = new double[101];
            for (int i = 0; i < X.Length; i++)
            {
                // 101 ascending samples from 0 to 10 in steps of 0.1; VectorTools' binary searches
                // rely on the ascending order.
                X[i] = i / 10.0;
                // Baseline 2 plus a Gaussian of height 6 × PeakHeight centred at 5. At x = 5.8 the
                // exponent is -1, so PeakHeight 1 gives 2 + 6 × 0.368 ≈ 4.21.
                Y[i] = 2.0 + PeakHeight * 6.0 * Math.Exp(-Math.Pow((X[i] - 5.0) / 0.8, 2));
            }
            DataVector Vector = new DataVector(X, Y, AxisTypes.Volts);
            foreach (string Label in new[] { Name, "x = 5" })
            {
                AnnotationDataText Text = new AnnotationDataText();
                Text.Text = Label;
                Text.XLinePosition = 5.0;
                Text.DrawColor = Color.DarkRed;
                Vector.Annotations.AddAnnotation(Text);
            }
            // AddAnnotation calls DataVector.DataChanged, which sets HasChanged; resetting it
            // keeps a freshly built vector from reading as unsaved.
            Vector.HasChanged = false;
            return Vector;
        }

        private void AddCurve(string Name, double PeakHeight, Color CurveColor)
        {
            // The same vector object goes to the host and into the holder;
            // Tray_OnSelectionChangedHandler finds the curve by comparing these references.
            IDataVector Vector = MakeVector(Name, PeakHeight);
            DataHolder Holder = new DataHolder(Vector, Name, Name + ".dat");
            m_Host.AddCurve(Vector, Holder, CurveColor);
            m_Tray.Add(Holder);
        }

        private void ShowSelectedInXView()
        {
            ICurveDisplayInterface Curve = m_Host.SelectedCurve as ICurveDisplayInterface;
            if (Curve == null)
                return;
            double Left = 0, Right = 0, Top = 0, Bottom = 0;
            double FullLeft = 0, FullRight = 0;
            // Only FullLeft and FullRight are kept from the full extent. GetLimits then overwrites
            // Top and Bottom, so the strip spans all of x but shows the current y limits.
            Curve.GetFullLimits(ref FullLeft, ref FullRight, ref Top, ref Bottom);
            Curve.GetLimits(ref Left, ref Right, ref Top, ref Bottom);
            m_XView.SetData(Curve.DataVector);
            m_XView.SetCurveLimits(FullLeft, FullRight);
            m_XView.SetDisplayLimits(Left, Right, Top, Bottom);
        }

        private void XView_OnXViewXLimitsChangeHandler(double Left, double Right)
        {
            // Only Top and Bottom of the host's current limits are passed on, so moving the range
            // in the strip keeps the y zoom.
            double OldLeft = 0, OldRight = 0, Top = 0, Bottom = 0;
            m_Host.GetLimits(ref OldLeft, ref OldRight, ref Top, ref Bottom);
            m_Host.SetLimitsOnSelectedCurve(Left, Right, Top, Bottom);
        }

        private void Tray_OnSelectionChangedHandler(IDataHolder DataHolder)
        {
            // The operands are an interface and object, so == compares references; it matches
            // because AddCurve put the same vector in both places.
            ICurveDisplayInterface Curve = m_Host.AllCurves.FirstOrDefault(Each => Each.DataVector == DataHolder.Data);
            if (Curve != null)
                m_Host.SelectCurve(Curve);
        }

        private void ToolBar_OnToolBarChangeHandler(int ToolType)
        {
            // A null tool is still assigned to the host, and SetInitialValues ignores it because
            // every type test fails on null.
            IDrawingToolInterface Tool = m_ToolFactory.GetToolObject((DisplayToolTypes)ToolType);
            if (Tool != null)
                ReportEvents(Tool);
            m_Host.ActiveTool = Tool;
            // Starts as the tool name; Report overwrites it whenever the tool raises an event.
            m_Status.Text = ((DisplayToolTypes)ToolType).ToString();
            SetInitialValues(Tool);
            MultiRegionTool Regions = Tool as MultiRegionTool;
            // Demo presets: a region pair with XValue1 2 and XValue2 4, and a red cursor named
            // Cursor.
            if (Regions != null)
                Regions.RegionList.Add(new XXPairObject { XValue1 = 2, XValue2 = 4 });
            MultiCursorTool Cursors = Tool as MultiCursorTool;
            if (Cursors != null)
                Cursors.AddCursorTool("Cursor", 5, Color.Red, 1);
            RollZoomTool Zoom = Tool as RollZoomTool;
            if (Zoom != null)
                Zoom.OnRollZoomRegionUpdateHandler += Zoom_OnRollZoomRegionUpdateHandler;
            m_Host.Refresh();
        }

        /// <summary>
        /// Zooms the selected curve to the box that the roll/zoom tool confirmed (pixels of the plot).
        /// </summary>
        private void Zoom_OnRollZoomRegionUpdateHandler(int Left, int Right, int Top, int Bottom)
        {
            // Each pixel edge of the confirmed box is converted through the host's mapping, so the
            // box's x and y extents become the selected curve's new limits.
            double LeftValue = 0, RightValue = 0, TopValue = 0, BottomValue = 0;
            m_Host.GetXValueAtXPos(Left, ref LeftValue);
            m_Host.GetXValueAtXPos(Right, ref RightValue);
            m_Host.GetYValueAtYPos(Top, ref TopValue);
            m_Host.GetYValueAtYPos(Bottom, ref BottomValue);
            m_Host.SetLimitsOnSelectedCurve(LeftValue, RightValue, TopValue, BottomValue);
        }

        /// <summary>
        /// Places the flags and arrows of the tools that have them inside the visible range.
        /// </summary>
        private void SetInitialValues(IDrawingToolInterface Tool)
        {
            double Left = 0, Right = 0, Top = 0, Bottom = 0;
            m_Host.GetLimits(ref Left, ref Right, ref Top, ref Bottom);
            // Maps a fraction of the visible x range to a value; with limits 0..10, At(0.4) = 4,
            // At(0.6) = 6, At(0.3) = 3 and At(0.7) = 7.
            Func<double, double> At = Part => Left + Part * (Right - Left);
            // Each tool type takes different arguments; a tool of none of these types gets no
            // initial values.
            if (Tool is AreaTool)
                ((AreaTool)Tool).SetInitialValues(At(0.4), At(0.6), At(0.3), At(0.7));
            if (Tool is RZ_AreaTool)
                ((RZ_AreaTool)Tool).SetInitialValues(At(0.4), At(0.6), At(0.3), At(0.7));
            if (Tool is RegionTool)
                ((RegionTool)Tool).SetInitialValues(At(0.4), At(0.6));
            if (Tool is RZ_RegionTool)
                ((RZ_RegionTool)Tool).SetInitialValues(At(0.4), At(0.6));
            if (Tool is PeakHeightTool)
                ((PeakHeightTool)Tool).SetInitialValues(At(0.5), At(0.3), At(0.7));
            if (Tool is RZ_PeakHeightTool)
                ((RZ_PeakHeightTool)Tool).SetInitialValues(At(0.5), At(0.3), At(0.7));
        }

        /// <summary>
        /// Shows every event that the tool raises, with its values, on the status line.
        /// </summary>
        private void ReportEvents(object Tool)
        {
            // Report is private, so the lookup needs NonPublic | Instance.
            MethodInfo Report = typeof(MainForm).GetMethod("Report", BindingFlags.NonPublic | BindingFlags.Instance);
            // Every public event of the tool's runtime type gets a handler, whatever its delegate
            // signature.
            foreach (EventInfo Event in Tool.GetType().GetEvents())
            {
                // The delegate's Invoke method gives the exact parameter list that the handler
                // must match.
                ParameterInfo[] Parameters = Event.EventHandlerType.GetMethod("Invoke").GetParameters();
                ParameterExpression[] Arguments = Parameters.Select(Each => Expression.Parameter(Each.ParameterType, Each.Name)).ToArray();
                Expression Values = Expression.NewArrayInit(typeof(object), Arguments.Select(Each => Expression.Convert(Each, typeof(object))));
                // Constant(this) binds the handler to this form, and the event name is fixed in
                // the body so Report can label the values.
                Expression Body = Expression.Call(Expression.Constant(this), Report, Expression.Constant(Event.Name), Values);
                Type ReturnType = Event.EventHandlerType.GetMethod("Invoke").ReturnType;
                // A handler whose delegate returns bool answers true after reporting.
                if (ReturnType == typeof(bool))
                    Body = Expression.Block(Body, Expression.Constant(true));
                Event.AddEventHandler(Tool, Expression.Lambda(Event.EventHandlerType, Body, Arguments).Compile());
            }
        }

        private void Report(string EventName, object[] Values)
        {
            // Doubles get at most three decimals, so 3.14159 shows as 3.142 and 2.0 as 2. Other
            // values go through Convert.ToString, which gives an empty string for null.
            m_Status.Text = EventName + ": " + string.Join(", ", Values.Select(Each => Each is double ? ((double)Each).ToString("0.###") : Convert.ToString(Each)));
        }
    }
}
