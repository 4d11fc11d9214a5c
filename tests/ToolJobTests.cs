using System.Collections.Generic;
using System.Windows.Forms;
using Display2DTools;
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
        private static readonly ToolFactory Factory = new ToolFactory();

        private static T Tool<T>(TestHost Host, DisplayToolTypes ToolType) where T : class, IDrawingToolInterface
        {
            T Made = Factory.GetToolObject(ToolType) as T;
            Assert.NotNull(Made);
            Host.Use(Made);
            return Made;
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
                Assert.Equal(new[] { 0.5, 9, 2, 6.333 }, Complete, new Close());

                Complete = null;
                Host.Drag(20, 30, 25, 34);
                Assert.Null(Complete);
            }
        }
    }

    /// <summary>
    /// Equal to three decimals.
    /// </summary>
    public class Close : IEqualityComparer<double>
    {
        public bool Equals(double A, double B)
        {
            return System.Math.Abs(A - B) < 1e-3;
        }

        public int GetHashCode(double Value)
        {
            return 0;
        }
    }
}
