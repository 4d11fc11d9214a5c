/*
 * Checks the annotation layer of a test host: which text annotations it draws, how hide items
 * filter them by type and style class, how clearing reaches the vector itself, and how peak labels
 * are placed again. Most tests add texts to the vector of the host's selected curve, hand curve
 * and vector to the layer with SetData, and then paint the layer on a bitmap to look for the
 * texts' colours, or count its draw objects.
 */
using System.Collections.Generic;
using System.Drawing;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Display2DTools;
using DisplayInterfaces;
using Xunit;

namespace Display2DToolsTests
{
    /// <summary>
    /// The annotation layer of the example's host over a curve whose vector holds two text annotations.
    /// </summary>
    public class AnnotationLayerTests
    {
        /// <summary>
        /// The colour is what Painted looks for, and the style class is what the hide and clear
        /// tests pick annotations by; the two texts of each test differ in both.
        /// </summary>
        private static AnnotationAttributeText Text(string Words, Color DrawColor, int StyleClass)
        {
            return new AnnotationAttributeText { Text = Words, DrawColor = DrawColor, StyleClass = StyleClass, Font_Size = 20 };
        }

        /// <summary>
        /// The adds come before SetData, so the layer is given the vector with the new annotations
        /// already in it; the curve is returned so that a test can reach its vector again.
        /// </summary>
        private static ICurveDisplayInterface Annotate(TestHost Host, params IAnnotationObject[] Annotations)
        {
            ICurveDisplayInterface Curve = (ICurveDisplayInterface)Host.SelectedCurve;
            foreach (IAnnotationObject Each in Annotations)
                ((DataVector)Curve.DataVector).Annotations.AddAnnotation(Each);
            Host.Annotations.SetData(Curve, Curve.DataVector);
            return Curve;
        }

        private static int DrawnObjects(AnnotationDrawObjects Layer)
        {
            return Ui.Field<List<IAnnotationDrawObject>>(Layer, "m_AnnotationList").Count;
        }

        /// <summary>
        /// Which of the colours the layer paints.
        /// </summary>
        private static bool[] Painted(AnnotationDrawObjects Layer, params Color[] Colors)
        {
            // Only the top 60 rows of the 400 by 300 bitmap are scanned, and a colour counts only
            // where a pixel matches it exactly, alpha included, so a colour painted lower down is
            // not found.
            bool[] Found = new bool[Colors.Length];
            using (Bitmap Surface = new Bitmap(400, 300))
            {
                using (Graphics g = Graphics.FromImage(Surface))
                {
                    g.Clear(Color.White);
                    Layer.Draw(g);
                }
                for (int x = 0; x < 400; x++)
                    for (int y = 0; y < 60; y++)
                        for (int i = 0; i < Colors.Length; i++)
                            Found[i] |= Surface.GetPixel(x, y).ToArgb() == Colors[i].ToArgb();
            }
            return Found;
        }

        [Fact]
        public void LayerDrawsEachTextOnTheSelectedCurveOnly()
        {
            using (TestHost Host = new TestHost(TestHost.PeakY, TestHost.PeakY))
            {
                ICurveDisplayInterface Curve = Annotate(Host, Text("One", Color.Red, 1), Text("Two", Color.Blue, 2));
                AnnotationDrawObjects Layer = Host.Annotations;
                Assert.Equal(2, DrawnObjects(Layer));
                Assert.Equal(new[] { true, true }, Painted(Layer, Color.Red, Color.Blue));

                // Another curve is selected and SetData is called again for the annotated curve;
                // neither colour is painted then, so the layer draws the vector's texts only while
                // their curve is the selected one.
                Host.SelectCurve(Host.AllCurves[1]);
                Host.Annotations.SetData(Curve, Curve.DataVector);
                Assert.Equal(new[] { false, false }, Painted(Layer, Color.Red, Color.Blue));
            }
        }

        [Fact]
        public void HideItemsEachHoldByTypeAndStyle()
        {
            using (TestHost Host = new TestHost())
            {
                Annotate(Host, Text("One", Color.Red, 1), Text("Two", Color.Blue, 2));
                AnnotationDrawObjects Layer = Host.Annotations;

                // Hide items add up: with style 1 and style 2 both hidden nothing is drawn, and
                // showing style 1 again brings back red only.
                Layer.ShowOrHideAnnotation(AnnotationTypes.TEXT, 1, false);
                Assert.Equal(new[] { false, true }, Painted(Layer, Color.Red, Color.Blue));
                Layer.ShowOrHideAnnotation(AnnotationTypes.TEXT, 2, false);
                Assert.Equal(new[] { false, false }, Painted(Layer, Color.Red, Color.Blue));
                Layer.ShowOrHideAnnotation(AnnotationTypes.TEXT, 1, true);
                Assert.Equal(new[] { true, false }, Painted(Layer, Color.Red, Color.Blue));
                // The call without a style class hides every text annotation, so red goes again
                // though style 1 was just shown.
                Layer.ShowOrHideAnnotation(AnnotationTypes.TEXT, false);
                Assert.Equal(new[] { false, false }, Painted(Layer, Color.Red, Color.Blue));
            }
        }

        [Fact]
        public void ClearingByTypeAndStyleRemovesJustThose()
        {
            using (TestHost Host = new TestHost())
            {
                AnnotationAttributeText Kept = Text("Kept", Color.Red, 1);
                ICurveDisplayInterface Curve = Annotate(Host, Kept, Text("Gone", Color.Blue, 2));

                // Clearing acts on the vector's holder, not only on the layer: the holder keeps
                // one annotation, the same Kept object at index 0, and the layer drops to one draw
                // object.
                Host.Annotations.ClearAnnotationObjects(AnnotationTypes.TEXT, 2);

                IAnnotationObjectsHolder Holder = ((DataVector)Curve.DataVector).Annotations;
                Assert.Equal(1, Holder.AnnotationCount);
                Assert.Same(Kept, Holder.AnnotationByIndex(0));
                Assert.Equal(1, DrawnObjects(Host.Annotations));
            }
        }

        [Fact]
        public void AdjustTextAnnotationLaysOutPeakLabels()
        {
            using (TestHost Host = new TestHost())
            {
                ICurveDisplayInterface Curve = (ICurveDisplayInterface)Host.SelectedCurve;
                AnnotationDataText[] Labels = DataModelTests.PeakLabels((DataVector)Curve.DataVector);
                Host.Annotations.SetData(Curve, Curve.DataVector);

                // The labels come from DataModelTests.PeakLabels and are checked by
                // DataModelTests.AssertLaidOut on a graphics of the host, after
                // AdjustTextAnnotation has placed them.
                Host.Annotations.AdjustTextAnnotation();

                using (Graphics g = Host.CreateGraphics())
                    DataModelTests.AssertLaidOut(g, Curve.DataVector, Labels[0], Labels[1]);
            }
        }
    }
}
