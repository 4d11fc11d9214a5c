using System;
using System.Windows.Forms;

namespace Display2DToolsExample
{
    /// <summary>
    /// Starts the example: a curve display that loads the Display2DTools plug-ins.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
