/*
 * Event signature passing a context menu and whether to show it.
 */
using System.Windows.Forms;

namespace DisplayInterfaces
{
    public delegate void ChangeContextMenuHandler(ContextMenuStrip ContextMenu, bool Show);
}
