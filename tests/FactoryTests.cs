/*
 * Checks plugin discovery in three steps. ToolFactory finds twelve drawing tools and hands out
 * fresh copies of its prototypes. AnnotFactory returns separate text annotation controls whose
 * clones own their data. DisplayPluginManager loads tools from a folder that also holds a file
 * that is not an assembly.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Display2DTools;
using DisplayBaseItems;
using DisplayInterfaces;
using Xunit;

namespace Display2DToolsTests
{
    /// <summary>
    /// Tool discovery and the text annotation plug-in: the [DisplayPlugin] classes found beside Display2DTools.dll.
    /// </summary>
    public class FactoryTests
    {
        [Fact]
        public void ToolFactoryListsEachToolOnceAndHandsOutCopies()
        {
            // Twelve tool classes are found. Two of them report the type RegionTool, so the count
            // is of classes rather than of tool types.
            ToolFactory Factory = new ToolFactory();
            Assert.Equal(12, Factory.NumberOfTools);
            List<DisplayToolTypes> Listed = new List<DisplayToolTypes>();
            DisplayToolTypes ToolType;
            // Enumeration starts with StartEnumToolIDs and ends when NextEnumToolIDs returns
            // false; a further call after the end still returns false.
            Assert.True(Factory.StartEnumToolIDs());
            while (Factory.NextEnumToolIDs(out ToolType))
                Listed.Add(ToolType);
            Assert.False(Factory.NextEnumToolIDs(out ToolType));
            DisplayToolTypes[] Expected =
            {
                DisplayToolTypes.DrawLine, DisplayToolTypes.DragDropOnly, DisplayToolTypes.DrawingTool, DisplayToolTypes.AreaTool,
                DisplayToolTypes.RegionTool, DisplayToolTypes.RegionTool, DisplayToolTypes.MultiRegion, DisplayToolTypes.ToolTypePeakHeight,
                DisplayToolTypes.PeakSelection, DisplayToolTypes.CrossHair, DisplayToolTypes.ScrollControl, DisplayToolTypes.ToolRollZoom
            };
            // Both sides are sorted, so the check compares the types as a multiset, whatever the
            // discovery order.
            Assert.Equal(Expected.OrderBy(Each => Each), Listed.OrderBy(Each => Each));

            // This is the CrossHairTool prototype held in the factory's plugin manager. Setting
            // its color to red shows whether handed-out tools take on the prototype's state.
            IDrawingToolInterface Prototype = Ui.Field<DisplayPluginManager>(Factory, "m_DisplayPlugins")
                .InterfaceList("IDrawingToolInterface").Cast<IDrawingToolInterface>().Single(Each => Each is CrossHairTool);
            Prototype.DrawColor = Color.Red;
            // Each request returns a new object, neither the prototype nor the previous tool, yet
            // it carries the prototype's red color.
            IDrawingToolInterface First = Factory.GetToolObject(DisplayToolTypes.CrossHair);
            IDrawingToolInterface Second = Factory.GetToolObject(DisplayToolTypes.CrossHair);
            Assert.IsType<CrossHairTool>(First);
            Assert.NotSame(First, Second);
            Assert.NotSame(Prototype, First);
            Assert.Equal(Color.Red, First.DrawColor);

            // No plugin reports SelectTool, so the factory returns null.
            Assert.Null(Factory.GetToolObject(DisplayToolTypes.SelectTool));
        }

        [Fact]
        public void AnnotFactoryClonesTheTextPlugin()
        {
            AnnotFactory Factory = new AnnotFactory();
            // Each request for TEXT yields its own control instance.
            IAnnotationDrawObject First = Factory.GetAnnotObject(AnnotationTypes.TEXT);
            IAnnotationDrawObject Second = Factory.GetAnnotObject(AnnotationTypes.TEXT);
            Assert.IsType<AnnotationAttributeTextControl>(First);
            Assert.NotSame(First, Second);

            AnnotationAttributeText Original = new AnnotationAttributeText { Text = "Original" };
            First.AnnotationData = Original;
            IAnnotationDrawObject Pasted;
            // The clone gets its own annotation data, so renaming the pasted text leaves the
            // original's text unchanged.
            Assert.True(First.CloneTo(out Pasted));
            ((AnnotationAttributeTextControl)Pasted).AnnotationText = "Pasted";
            Assert.Equal("Original", Original.Text);
            Assert.Equal("Pasted", ((AnnotationAttributeText)Pasted.AnnotationData).Text);
        }

        [Fact]
        public void PluginManagerSkipsAFileThatIsNoAssembly()
        {
            // A scratch folder gets a text file with a .dll name and a copy of the real
            // Display2DTools.dll. Overwrite is on, so the copy succeeds on every run.
            string Folder = Path.Combine(Path.GetTempPath(), "Display2DToolsPlugins");
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "NotAnAssembly.dll"), "not a .NET assembly");
            File.Copy(Path.Combine(Application.StartupPath, "Display2DTools.dll"), Path.Combine(Folder, "Display2DTools.dll"), true);

            DisplayPluginManager Manager = new DisplayPluginManager();
            // The bad file is skipped rather than failing the load: all twelve tools and the one
            // annotation plugin still come from the copied assembly.
            Assert.True(Manager.LoadPlugins(Folder));
            Assert.Equal(12, Manager.InterfaceList("IDrawingToolInterface").Count);
            Assert.Single(Manager.InterfaceList("IAnnotationDrawObject"));
            // A folder that does not exist makes the load report false.
            Assert.False(Manager.LoadPlugins(Path.Combine(Folder, "missing")));
        }
    }
}
