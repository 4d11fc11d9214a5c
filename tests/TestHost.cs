/*
 * Hosts the example's CurveHost in a shown 400 x 300 form and adds one blue volt curve per given Y
 * array, with x stepping by 0.1 from 0. Every curve's limits are set to 0..10 in both directions.
 * The protected mouse and key handlers are exposed as pixel-level calls, so a test installs a tool
 * with Use and drives it exactly as the control would.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Display2DToolsExample;
using DisplayInterfaces;

namespace Display2DToolsTests
{
    /// <summary>
    /// The example's host with its input made callable: a 400 x 300 plot, x = px / 40 on 0..10, y = (300 - py) / 30 on 0..10.
    /// </summary>
    public class TestHost : CurveHost
    {
        /// <summary>
        /// One array, built once and shared by every caller; a change to its elements would be seen
        /// by all of them.
        /// </summary>
        public static readonly double[] PeakY = MakePeak();

        /// <summary>
        /// The form owns the control and is disposed together with it.
        /// </summary>
        public Form HostForm = new Form();

        public TestHost(params double[][] Curves)
        {
            HostForm.ClientSize = new Size(400, 300);
            ClientSize = new Size(400, 300);
            HostForm.Controls.Add(this);
            HostForm.Show();
            // With no arrays given, the host shows the single peak curve.
            foreach (double[] Y in (Curves.Length > 0 ? Curves : new[] { PeakY }))
            {
                DataVector Vector = new DataVector(Line(0.0, 0.1, Y.Length), Y, AxisTypes.Volts);
                AddCurve(Vector, new DataHolder(Vector, "Curve", "curve.dat"), Color.Blue);
            }
            // Arguments run left, right, top, bottom, the same order that Limits returns.
            foreach (ICurveDisplayInterface Curve in AllCurves)
                Curve.SetLimits(0, 10, 10, 0);
        }

        /// <summary>
        /// A peak of height 8 at x = 5 on a baseline at y = 1, sampled every 0.1 on 0..10.
        /// </summary>
        private static double[] MakePeak()
        {
            double[] Y = new double[101];
            for (int i = 0; i < Y.Length; i++)
                Y[i] = 1.0 + 8.0 * Math.Exp(-Math.Pow((i / 10.0 - 5.0) / 1.0, 2));
            return Y;
        }

        /// <summary>
        /// Each value is computed from its index rather than accumulated, so later values carry no
        /// rounding error summed over earlier steps.
        /// </summary>
        public static double[] Line(double Start, double Step, int Count)
        {
            double[] Values = new double[Count];
            for (int i = 0; i < Count; i++)
                Values[i] = Start + Step * i;
            return Values;
        }

        /// <summary>
        /// Installs the tool as the active one and returns it, so a test can create and install a
        /// tool in one expression.
        /// </summary>
        public IDrawingToolInterface Use(IDrawingToolInterface Tool)
        {
            ActiveTool = Tool;
            return Tool;
        }

        /// <summary>
        /// Click counts follow Windows Forms: 1 for a press or release, 0 for a move, 2 for a
        /// double click.
        /// </summary>
        public void Down(int X, int Y, MouseButtons Button = MouseButtons.Left)
        {
            OnMouseDown(new MouseEventArgs(Button, 1, X, Y, 0));
        }

        public new void Move(int X, int Y, MouseButtons Button = MouseButtons.Left)
        {
            OnMouseMove(new MouseEventArgs(Button, 0, X, Y, 0));
        }

        public void Up(int X, int Y, MouseButtons Button = MouseButtons.Left)
        {
            OnMouseUp(new MouseEventArgs(Button, 1, X, Y, 0));
        }

        /// <summary>
        /// There is one move between press and release, so a tool sees a single intermediate
        /// position per drag.
        /// </summary>
        public void Drag(int X1, int Y1, int X2, int Y2)
        {
            Down(X1, Y1);
            Move(X2, Y2);
            Up(X2, Y2);
        }

        public new void DoubleClick(int X, int Y)
        {
            OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, X, Y, 0));
        }

        /// <summary>
        /// Sends the key down and then up, the order in which a real key press arrives.
        /// </summary>
        public void Key(Keys KeyData)
        {
            OnKeyDown(new KeyEventArgs(KeyData));
            OnKeyUp(new KeyEventArgs(KeyData));
        }

        /// <summary>
        /// Reports whether the control treats the key as input to handle itself rather than as
        /// navigation.
        /// </summary>
        public bool InputKey(Keys KeyData)
        {
            return IsInputKey(KeyData);
        }

        public double[] Limits()
        {
            double L = 0, R = 0, T = 0, B = 0;
            GetLimits(ref L, ref R, ref T, ref B);
            return new[] { L, R, T, B };
        }

        /// <summary>
        /// The base control is disposed first; the form is disposed only on an explicit dispose,
        /// not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                HostForm.Dispose();
        }
    }
}
