using System.Drawing;
using System.Windows.Forms;

namespace DisplayInterfaces
{
    /// <summary>
    /// A tool that takes the display's double-click.
    /// </summary>
    public interface IDisplaySpecialEvents
    {
        bool DoubleClickEvent(MouseEventArgs e, Graphics dc);
    }
}
