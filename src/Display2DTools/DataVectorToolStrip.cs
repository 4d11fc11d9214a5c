/*
 * Shows a scrollable window onto a list of data holders as a row of image buttons, with click
 * selection, drag and drop, and vetoable container events. Each entry of m_DataItemList wraps one
 * holder together with its selection and highlight state. m_FirstDataVector marks the first entry
 * in view, and PutDataVectorsInButtons copies entries from that point onto the fixed set of
 * ToolDisplayButton items, asking the host through OnNeedDataVectorHandler for data that is not
 * loaded. Mouse handlers on the buttons and the scroll bar lead into ChangeSelectedItem, which
 * moves the window and raises selection events. Most list edits through the IList and
 * IDataContainer members sit between a Before event and an After event and end with
 * PutDataVectorsInButtons, so the buttons keep matching the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DataVectorInterfaces;
using DisplayInterfaces;
using DisplayBaseItems;
using NorleriaDefines;
using BasicMathOperations;
using DataVectorOperations;

namespace Display2DTools
{
    /// <summary>
    /// Implements IList over the holders rather than over the internal ToolDisplayItem wrappers:
    /// indexing, enumeration and CopyTo all hand out the wrapped IDataHolder, while selection and
    /// highlight state stay inside the wrappers.
    /// </summary>
    public class DataVectorToolStrip : System.Windows.Forms.UserControl, IList, IDataContainer
	{
        /// <summary>
        /// Signatures of the notifications sent to the host; the drag signatures pass the Windows
        /// Forms event arguments through unchanged, so the host can read the dropped data and set
        /// the effect itself.
        /// </summary>
        public delegate void SelectionChangedHandler(IDataHolder DataHolder);
        public delegate void DoubleClickHandler(IDataHolder DataHolder);
        public delegate void DragEnterHandler(object sender, DragEventArgs e);
        public delegate void DragDropHandler(object sender, DragEventArgs e, int ToolIndex);
        public delegate void NeedDataVectorHandler(IDataHolder DataHolder);

        /// <summary>
        /// OnNeedDataVectorHandler is expected to fill DataHolder.Data: PutDataVectorsInButtons
        /// checks Data again right after raising it and skips the entry if it is still null, and
        /// the scroll handler raises it before building a tooltip that needs Data.
        /// </summary>
        public event SelectionChangedHandler OnSelectionChangedHandler;
        public event DoubleClickHandler OnDoubleClickHandler;
        public event DragEnterHandler OnDragEnterHandler;
        public event DragDropHandler OnDragDropHandler;
        public event NeedDataVectorHandler OnNeedDataVectorHandler;

        /// <summary>
        /// One wrapper per holder, in display order; indexes into this list are the values used by
        /// the scroll bar, by m_FirstDataVector and by the drop index passed to OnDragDropHandler.
        /// </summary>
        private List<ToolDisplayItem> m_DataItemList = new List<ToolDisplayItem>();
        /// <summary>
        /// Index in m_DataItemList of the entry on the first button; the scroll and centering code
        /// clamps it between 0 and Count minus NumberOfButtons, so the last page stays full when
        /// there are enough entries.
        /// </summary>
        private int m_FirstDataVector;
        private bool m_LargeSize = true;
        /// <summary>
        /// Measures the time since the previous left press on any button; toolStripButton_MouseDown
        /// treats a gap under 400 ms as a double click. It is started in the constructor, so the
        /// first press is timed from construction.
        /// </summary>
        private Stopwatch m_StopWatch = new Stopwatch();
        /// <summary>
        /// When false, AddADataHolder adds to the list without refreshing the buttons or the scroll
        /// range; setting EnableUpdate back to true does both in one pass.
        /// </summary>
        private bool m_EnableUpdate = true;
        private bool m_ReverseDisplay;
        private Color m_SelectedColor = Color.Red;
        private Color m_UnSelectedColor = Color.Blue;
        private DataVectorToolStripTypes m_ToolStripType;
        private string m_ContainerName = "";
        /// <summary>
        /// Button given a back colour while the scroll thumb is dragged; the colour is cleared when
        /// the scroll bar loses capture or when the next scroll step picks another button.
        /// </summary>
        private ToolDisplayButton m_LastDisplayButton;
        /// <summary>
        /// When true, selecting or scrolling to an entry places it on the middle button as far as
        /// the list bounds allow.
        /// </summary>
        private bool m_Center;
        /// <summary>
        /// Set by a left press on a button and cleared on release or on leaving the button; this is
        /// how a press that leaves the button is told apart from a click.
        /// </summary>
        private bool m_MouseDown;
        /// <summary>
        /// Entry under the last right click, read through RightClickHolder; null when the click hit
        /// an empty button.
        /// </summary>
        private ToolDisplayItem m_RightClickItem;
        /// <summary>
        /// Entry under the current left press; MouseUp selects it and MouseLeave drags it, and each
        /// of them clears it so only one of the two happens.
        /// </summary>
        private ToolDisplayItem m_MouseDownDataItem;
        private int m_LargeButtonWidth = 48;
        private int m_SmallButtonWidth = 32;
        /// <summary>
        /// Anchor for Shift range selection; it is updated only at the end of the full path of
        /// ChangeSelectedItem, so Ctrl and Shift clicks do not move it.
        /// </summary>
        private ToolDisplayItem m_LastSelectedItem;
        private bool m_UseFadingForSelect;
        /// <summary>
        /// LocalSelect enables Ctrl and Shift clicks in ChangeSelectedItem; NoSelection keeps
        /// clicks from changing selection states.
        /// </summary>
        private SelectionModeTypes m_SelectionMode;
        private string m_EmptyListText = "Data tray";
        private Color m_EmptyListTextColor = Color.Black;
        /// <summary>
        /// Width of one ToolStripSeparator, measured once in the constructor and used for the
        /// control width and for ButtonWidth when separators are shown.
        /// </summary>
        private int m_SeparatorWidth;
        private bool m_AllowCheckUse = true;
        private int m_ViewDataFormat;
        private bool m_UseEmptyListText;
        private Font m_EmptyListTextFont;
        private Brush m_EmptyListTextBrush;
        private bool m_AllowHoverUse = true;
        private Color m_HoverColor = Color.Orange;
        private bool m_ShowSeparatorLines;

        /// <summary>
        /// Protected so subclasses can set them; this class only reads them, in the
        /// VisibleContainer and Properties getters.
        /// </summary>
        protected object m_VisibleContainer;
        protected object m_Properties;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ImageList imageListSmall;
        private System.Windows.Forms.ImageList imageListLarge;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.ToolTip toolTip1;


        /// <summary>
        /// Builds the designer parts, then wires the scroll bar, tooltip and paint handlers; the
        /// strip holds no buttons until NumberOfButtons is set.
        /// </summary>
        public DataVectorToolStrip()
		{
			InitializeComponent();

            toolStrip1.AllowDrop = true;

            m_EmptyListTextBrush = new SolidBrush(m_EmptyListTextColor);
            m_EmptyListTextFont = new Font("Arial", 18, FontStyle.Regular);
            //Add Event Handler to hScrollBar.
            hScrollBar.Scroll += new ScrollEventHandler
                (this.hScrollBar_Scroll);
            // A change of capture marks the end of a thumb drag, which is when
            // hScrollBar_MouseCaptureChanged removes the back colour set while scrolling.
            hScrollBar.MouseCaptureChanged += new System.EventHandler(hScrollBar_MouseCaptureChanged);

            ToolStripSeparator TheSep = new ToolStripSeparator();
            // A throwaway separator supplies the default separator width for the layout arithmetic
            // in ResizeControl and ButtonWidth.
            m_SeparatorWidth = TheSep.Width;


            // The scroll bar's tooltip shows the holder at the scroll position. UpdateToolTipText
            // rewrites it on each selection or scroll step, so the placeholder text set here only
            // shows until then; each tip stays up for 2 s and appears after 0.5 s.
            toolTip1.AutoPopDelay = 2000;
            toolTip1.InitialDelay = 500;
            toolTip1.ReshowDelay = 0;
            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(this.hScrollBar, "Tool Tip");
            
            m_StopWatch.Start();

            // The empty-list state is applied while the strip paints, so changes to the list,
            // UseEmptyListText or the text settings take effect on the next repaint.
            toolStrip1.Paint += new System.Windows.Forms.PaintEventHandler(toolStrip1_Paint);
        }

        private void toolStrip1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // With no entries and the message turned on, separators are hidden so they do not
            // cross the text; in every other state they are made visible again. Separator
            // visibility is therefore decided here and not where the separators are created.
            if (m_DataItemList.Count == 0 && m_UseEmptyListText)
            {
                if (toolStrip1.Items.Count > 0)
                {
                    foreach (ToolStripItem TheToolItem in toolStrip1.Items)
                    {
                        if (TheToolItem is ToolStripSeparator)
                        {
                            if ((TheToolItem as ToolStripSeparator).Visible)
                            {
                                (TheToolItem as ToolStripSeparator).Visible = false;
                            }
                        }
                    }
                }
                // The subtraction and division are done in integers before the float conversion: a
                // 60-pixel-high control with a 28-pixel font line gives (60 - 28) / 4 = 8 pixels
                // down, and the text starts at x = 1.
                float TextOffset = (this.Height - m_EmptyListTextFont.Height) / 4;
                e.Graphics.DrawString(m_EmptyListText, m_EmptyListTextFont, m_EmptyListTextBrush, 1, TextOffset);
            }
            else
            {
                foreach (ToolStripItem TheToolItem in toolStrip1.Items)
                {
                    if (TheToolItem is ToolStripSeparator)
                    {
                        if (!(TheToolItem as ToolStripSeparator).Visible)
                        {
                            (TheToolItem as ToolStripSeparator).Visible = true;
                        }
                    }
                }
            }
        }

        private void toolStripButton_MouseEnter(object sender, System.EventArgs e)
        {
            // The button draws its own hover mark from HoverOver; the whole control is refreshed
            // so the change shows at once, and MouseLeave clears the flag on every button.
            if (m_AllowHoverUse)
            {
                ToolDisplayButton TheToolDisplayButton = sender as ToolDisplayButton;

                if (TheToolDisplayButton != null)
                {
                    TheToolDisplayButton.HoverOver = true;
                    Refresh();
                }
            }
        }

        private void toolStripButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Both remembered entries are cleared first, so a press on an empty button leaves
            // neither a stale drag source nor a stale context-menu target.
            m_RightClickItem = null;
            m_MouseDownDataItem = null;
            if (e.Button == MouseButtons.Left)
            {
                bool DoubleClick = false;

                m_MouseDown = true;

                // One stopwatch serves every button, so two left presses less than 400 ms apart
                // count as a double click even when they land on different buttons. Example:
                // presses at 0 ms and 250 ms give 250 < 400, a double click, and the restart below
                // times a third press from the second one.
                m_StopWatch.Stop();

                if (m_StopWatch.ElapsedMilliseconds < 400)
                {
                    DoubleClick = true;
                }

                m_StopWatch.Reset();
                m_StopWatch.Start();



                ToolDisplayButton TheToolDisplayButton = sender as ToolDisplayButton;

                if (TheToolDisplayButton != null)
                {
                    m_MouseDownDataItem = TheToolDisplayButton.DisplayedDataHolder;
                }

                // A double click runs ChangeSelectedItem on the pressed entry, repaints, and then
                // passes its holder to OnDoubleClickHandler; the release that follows calls
                // ChangeSelectedItem for the same entry again.
                if (DoubleClick && m_MouseDownDataItem != null)
                {
                    ChangeSelectedItem(m_MouseDownDataItem);
                    toolStrip1.Invalidate();

                    if (OnDoubleClickHandler != null)
                    {
                        OnDoubleClickHandler(m_MouseDownDataItem.DataHolder);
                    }

                }

            }
            else if (e.Button == MouseButtons.Right)
            {
                ToolDisplayButton TheToolDisplayButton = sender as ToolDisplayButton;
                if (TheToolDisplayButton != null)
                {
                    // Marking the entry Deselected first makes the toggle in ChangeSelectedItem
                    // select it, so in the plain selection path a right click leaves the clicked
                    // entry selected on its own even if it was selected before, unless
                    // BeforeSelectionChange vetoes.
                    if (TheToolDisplayButton.DisplayedDataHolder != null)
                    {
                        m_RightClickItem = TheToolDisplayButton.DisplayedDataHolder;
                        m_RightClickItem.SelectType = DataSelectType.Deselected;
                        ChangeSelectedItem(m_RightClickItem);
                    }
                    else
                    {
                        // A right click on an empty button clears every selection through
                        // DeselectAllHolders, which raises no selection events.
                        m_RightClickItem = null;
                        DeselectAllHolders(null);
                    }
                }
            }
        }

        private void toolStripButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A plain click selects on release rather than on press: if the pointer left the
            // button first, MouseLeave has already cleared m_MouseDown and m_MouseDownDataItem,
            // and this method does nothing.
            if (m_MouseDown)
            {
                m_MouseDown = false;
                if (e.Button == MouseButtons.Left && m_MouseDownDataItem != null)
                {
                    ChangeSelectedItem(m_MouseDownDataItem);
                    toolStrip1.Invalidate();
                }
            }
            m_MouseDownDataItem = null;
        }

        private void toolStripButton_MouseLeave(object sender, System.EventArgs e)
        {
            // Leaving a button with the left button still held starts a drag of the pressed entry;
            // DoDragDrop does not return until the drop is finished.
            if (m_MouseDown && m_MouseDownDataItem != null)
            {
                m_MouseDown = false;

                DataObjectDelivery TheObjectDelivery = new DataObjectDelivery();

                // If the pressed entry is part of the selection, every selected holder is dragged,
                // in list order; otherwise only the pressed holder is, and the selection stays as
                // it was.
                if (m_MouseDownDataItem.SelectType == DataSelectType.Selected)
                {
                    foreach (ToolDisplayItem TheDataItem in m_DataItemList)
                    {
                        if (TheDataItem.SelectType == DataSelectType.Selected)
                        {
                            TheObjectDelivery.DataObjects.Add(TheDataItem.DataHolder);
                        }
                    }
                }
                else
                {
                    TheObjectDelivery.DataObjects.Add(m_MouseDownDataItem.DataHolder);
                }

                // Marking the delivery with this control lets the drag-enter handlers in this
                // class recognise a drag that started in this strip.
                TheObjectDelivery.SourceObject = this;

                DoDragDrop(TheObjectDelivery, DragDropEffects.Copy);

                m_MouseDownDataItem = null;
            }
            // Hover marks are cleared on every button rather than only on the sender, then the
            // control is redrawn.
            if (m_AllowHoverUse)
            {
                foreach (ToolStripItem TheItem in toolStrip1.Items)
                {
                    if (TheItem is ToolDisplayButton)
                    {
                        (TheItem as ToolDisplayButton).HoverOver = false;
                    }
                }
                Refresh();
            }
        }

        private void toolStripSeparator_DragEnter(object sender, DragEventArgs drgevent)
        {
            // The delivery is looked up by the full type name of DataObjectDelivery, and only its
            // first object is checked. For a drag from another source whose first object is an
            // IDataHolder, the effect becomes Copy, or None with no host call when that same
            // holder instance is already listed. Drags from this strip, other data, or a first
            // object that is not a holder keep their effect and go on to OnDragEnterHandler.
            bool DoDragEvent = true;
            IDataObject iData = drgevent.Data;
            if (iData != null)
            {
                DataObjectDelivery TheObjectDelivery = iData.GetData("DisplayBaseItems.DataObjectDelivery") as DataObjectDelivery;
                if(TheObjectDelivery != null)
                {
                    if (TheObjectDelivery.DataObjects.Count > 0)
                    {
                        if (TheObjectDelivery.SourceObject != this)
                        {
                            IDataHolder TheInDataHolder = TheObjectDelivery.DataObjects[0] as IDataHolder;
                            if (TheInDataHolder != null)
                            {
                                drgevent.Effect = DragDropEffects.Copy;

                                foreach (ToolDisplayItem TheDataItem in m_DataItemList)
                                {
                                    if (TheDataItem.DataHolder == TheInDataHolder)
                                    {
                                        drgevent.Effect = DragDropEffects.None;
                                        DoDragEvent = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (DoDragEvent)
            {
                if (OnDragEnterHandler != null)
                {
                    OnDragEnterHandler(this, drgevent);
                }
            }
        }

        private void toolStripSeparator_DragDrop(object sender, DragEventArgs drgevent)
        {
            // Here the first delivered object is tested as an IDataVector and compared with each
            // entry's Data, not with the holders; a match cancels the drop. Any other drop goes on
            // to OnDragDropHandler with index 0, whichever separator it hit.
            bool DoDragEvent = true;
            DataObjectDelivery TheObjectDelivery = null;
            IDataVector TheInDataVector = null;

            IDataObject iData = drgevent.Data;
            if (iData != null)
            {
                TheObjectDelivery = iData.GetData("DisplayBaseItems.DataObjectDelivery") as DataObjectDelivery;
            }

            if (TheObjectDelivery != null)
            {
                if (TheObjectDelivery.DataObjects.Count > 0)
                {
                    TheInDataVector = TheObjectDelivery.DataObjects[0] as IDataVector;
                    if (TheInDataVector != null)
                    {
                        foreach (ToolDisplayItem TheDataItem in m_DataItemList)
                        {
                            if (TheDataItem.DataHolder.Data == TheInDataVector)
                            {
                                DoDragEvent = false;
                            }
                        }
                    }
                }
            }

            if (DoDragEvent)
            {
                if (OnDragDropHandler != null)
                {
                    OnDragDropHandler(this, drgevent, 0);
                }
            }
        }


        private void toolStripButton_DragEnter(object sender, DragEventArgs drgevent)
        {
            // Same test as toolStripSeparator_DragEnter: Copy for a holder from elsewhere that is
            // not yet listed, None and no host call for one already present.
            bool DoDragEvent = true;
            IDataObject iData = drgevent.Data;
            if (iData != null)
            {
                DataObjectDelivery TheObjectDelivery = iData.GetData("DisplayBaseItems.DataObjectDelivery") as DataObjectDelivery;
                if(TheObjectDelivery != null)
                {
                    if (TheObjectDelivery.DataObjects.Count > 0)
                    {
                        if (TheObjectDelivery.SourceObject != this)
                        {
                            IDataHolder TheInDataHolder = TheObjectDelivery.DataObjects[0] as IDataHolder;
                            if (TheInDataHolder != null)
                            {
                                drgevent.Effect = DragDropEffects.Copy;

                                foreach (ToolDisplayItem TheDataItem in m_DataItemList)
                                {
                                    if (TheDataItem.DataHolder == TheInDataHolder)
                                    {
                                        drgevent.Effect = DragDropEffects.None;
                                        DoDragEvent = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (DoDragEvent)
            {
                if (OnDragEnterHandler != null)
                {
                    OnDragEnterHandler(this, drgevent);
                }
            }
        }

        private void toolStripButton_DragDrop(object sender, DragEventArgs drgevent)
        {
            bool DoDragEvent = true;
            DataObjectDelivery TheObjectDelivery = null;
            IDataVector TheInDataVector = null;

            IDataObject iData = drgevent.Data;
            if (iData != null)
            {
                TheObjectDelivery = iData.GetData("DisplayBaseItems.DataObjectDelivery") as DataObjectDelivery;
            }

            if (TheObjectDelivery != null)
            {
                if (TheObjectDelivery.DataObjects.Count > 0)
                {
                    TheInDataVector = TheObjectDelivery.DataObjects[0] as IDataVector;
                    if (TheInDataVector != null)
                    {
                        foreach (ToolDisplayItem TheDataItem in m_DataItemList)
                        {
                            if (TheDataItem.DataHolder.Data == TheInDataVector)
                            {
                                DoDragEvent = false;
                            }
                        }
                    }
                }
            }

            if (DoDragEvent)
            {
                // The index passed on is the list position of the entry shown on the target
                // button: with m_FirstDataVector = 10 and no skipped entries, a drop on the third
                // button gives 12. An empty list or an empty button gives 0. A sender that is not
                // a ToolDisplayButton, or a shown entry that is no longer in the list, gives -1,
                // and then the drop is not passed on.
                int ToolIndex = -1;
                ToolDisplayButton TheToolDisplayButton = sender as ToolDisplayButton;
                if (TheToolDisplayButton != null)
                {
                    if (m_DataItemList.Count > 0 && TheToolDisplayButton.DisplayedDataHolder != null)
                    {
                        ToolIndex = m_DataItemList.IndexOf(TheToolDisplayButton.DisplayedDataHolder);
                    }
                    else
                    {
                        ToolIndex = 0;
                    }
                }
                if (OnDragDropHandler != null && ToolIndex >= 0)
                {
                    OnDragDropHandler(this, drgevent, ToolIndex);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first Selected entry in list order and sets its holder, or
        /// returns -1 with a null holder when nothing is selected; further selected entries are not
        /// reported.
        /// </summary>
        private int GetSelectedHolder(out IDataHolder SelectedHolder)
        {
            int SelectedToolIndex = -1;
            SelectedHolder = null;

            foreach (ToolDisplayItem TheDataItem in m_DataItemList)
            {
                if (TheDataItem.SelectType == DataSelectType.Selected)
                {
                    SelectedHolder = TheDataItem.DataHolder;
                    SelectedToolIndex = m_DataItemList.IndexOf(TheDataItem);
                    break;
                }
            }
            return SelectedToolIndex;
        }

        /// <summary>
        /// Sets every entry to Deselected, then selects the entries whose holder is SelectedHolder
        /// and moves the tooltip and the scroll bar to them; with null, everything ends up
        /// deselected. No selection events are raised here, so callers that need them wrap the call
        /// in OnBeforeSelectionChange and OnAfterSelectionChange.
        /// </summary>
        private void DeselectAllHolders(IDataHolder SelectedHolder)
        {
            foreach (ToolDisplayItem TheDataItem in m_DataItemList)
            {
                TheDataItem.SelectType = DataSelectType.Deselected;

                if (TheDataItem.DataHolder == SelectedHolder)
                {
                    TheDataItem.SelectType = DataSelectType.Selected;
                    int SelectedToolIndex = m_DataItemList.IndexOf(TheDataItem);

                    UpdateToolTipText(SelectedToolIndex);
                    // The scroll position is a list index, the same convention hScrollBar_Scroll
                    // reads back.
                    hScrollBar.Value = SelectedToolIndex;
                }
            }
        }

        private void hScrollBar_MouseCaptureChanged(object sender, System.EventArgs e)
        {
            // Capture is lost when the thumb drag ends; the button highlighted during the drag
            // goes back to its normal colours.
            if (!this.hScrollBar.Capture && m_LastDisplayButton != null)
            {
                m_LastDisplayButton.UseBackColor = false;
                m_LastDisplayButton = null;
            }
        }

        private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // e.NewValue is a list index; values past the end of the list are ignored.
            if (m_DataItemList.Count > 0 && e.NewValue < m_DataItemList.Count)
            {
                ToolDisplayItem TheDataItem = m_DataItemList[e.NewValue];

                if (TheDataItem != null)
                {
                    int SelectedToolIndex = e.NewValue;
                    // An entry reached by scrolling may not be loaded yet, so the host is asked
                    // for its data before the tooltip, which needs Data, is built.
                    if (TheDataItem.DataHolder.Data == null)
                    {
                        if (OnNeedDataVectorHandler != null)
                        {
                            OnNeedDataVectorHandler(TheDataItem.DataHolder);
                        }
                    }
                    UpdateToolTipText(SelectedToolIndex);
                    hScrollBar.Value = SelectedToolIndex;

                    // Example with 5 buttons and 20 entries: when centred, index 10 gives first =
                    // 10 - 5 / 2 = 8. Otherwise, with first = 0, index 7 lies past the last
                    // visible index 4, so first = 7 - 5 + 1 = 3; going back to index 2 then sets
                    // first = 2. The clamps below keep first between 0 and 20 - 5 = 15.
                    if (m_Center)
                    {
                        m_FirstDataVector = SelectedToolIndex - NumberOfButtons / 2;
                    }
                    else
                    {
                        if (SelectedToolIndex > m_FirstDataVector + NumberOfButtons - 1)
                        {
                            m_FirstDataVector = SelectedToolIndex - NumberOfButtons + 1;
                        }
                        if (SelectedToolIndex < m_FirstDataVector)
                        {
                            m_FirstDataVector = SelectedToolIndex;
                        }
                    }

                    if (m_FirstDataVector < 0)
                    {
                        m_FirstDataVector = 0;
                    }
                    if (m_FirstDataVector > m_DataItemList.Count - NumberOfButtons)
                    {
                        m_FirstDataVector = m_DataItemList.Count - NumberOfButtons;
                    }
                    // The second lower clamp covers a list shorter than the button count, where
                    // Count - NumberOfButtons is negative: 3 entries and 5 buttons give -2, which
                    // is pulled back to 0.
                    if (m_FirstDataVector < 0)
                    {
                        m_FirstDataVector = 0;
                    }
                    PutDataVectorsInButtons();

                    if (m_LastDisplayButton != null)
                    {
                        m_LastDisplayButton.UseBackColor = false;
                        m_LastDisplayButton = null;
                    }

                    // Only while the thumb is held, the button for the scroll position gets a back
                    // colour. With separators the strip holds button, separator, button and so on,
                    // so button k is item 2k.
                    if (hScrollBar.Capture)
                    {
                        int SelectedButtonIndex = SelectedToolIndex - m_FirstDataVector;
                        ToolDisplayButton SelectedToolDisplayButton = null;
                        if (m_ShowSeparatorLines)
                        {
                            SelectedToolDisplayButton = toolStrip1.Items[SelectedButtonIndex * 2] as ToolDisplayButton;
                        }
                        else
                        {
                            SelectedToolDisplayButton = toolStrip1.Items[SelectedButtonIndex] as ToolDisplayButton;
                        }
                        if (SelectedToolDisplayButton != null)
                        {
                            SelectedToolDisplayButton.UseBackColor = true;
                            m_LastDisplayButton = SelectedToolDisplayButton;
                        }
                    }

                    toolStrip1.Invalidate();
                }
            }
        }

        private void ChangeSelectedItem(ToolDisplayItem DataItem)
        {
            // A null entry clears every selection and the Shift anchor without raising events.
            if (DataItem == null)
            {
                DeselectAllHolders(null);

                m_LastSelectedItem = DataItem;
            }
            else
            {
                // BeforeSelectionChange can veto any change to a real entry; nothing at all is
                // changed when it does.
                if (!OnBeforeSelectionChange(DataItem.DataHolder))
                    return;
                int SelectedToolIndex;
                // In LocalSelect mode, Ctrl toggles this entry alone and Shift selects the
                // inclusive range between the anchor and this entry; with the anchor at 2 and a
                // click at 6, entries 2 to 6 become Selected, and the swap below handles an anchor
                // after the click. Both return right after refreshing the buttons, so no events
                // fire, the window stays put and the anchor is kept.
                if (m_SelectionMode == SelectionModeTypes.LocalSelect)
                {
                    if ((ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        if (DataItem.SelectType == DataSelectType.Selected)
                        {
                            DataItem.SelectType = DataSelectType.Deselected;
                        }
                        else if (DataItem.SelectType == DataSelectType.Deselected)
                        {
                            DataItem.SelectType = DataSelectType.Selected;
                        }

                        PutDataVectorsInButtons();
                        return;
                    }
                    else if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        int BottomToolItemIndex = 0;
                        int TopToolItemIndex = 0;

                        BottomToolItemIndex = m_DataItemList.IndexOf(DataItem);
                        TopToolItemIndex = BottomToolItemIndex;

                        // With no anchor in the list, the range is only the clicked entry; entries
                        // outside the range keep their state.
                        if (m_DataItemList.Contains(m_LastSelectedItem))
                        {
                            TopToolItemIndex = m_DataItemList.IndexOf(m_LastSelectedItem);
                        }
                        if (TopToolItemIndex < BottomToolItemIndex)
                        {
                            int Store = TopToolItemIndex;
                            TopToolItemIndex = BottomToolItemIndex;
                            BottomToolItemIndex = Store;
                        }
                        for (int DataVectorIndex = BottomToolItemIndex; DataVectorIndex <= TopToolItemIndex; DataVectorIndex++)
                        {
                            m_DataItemList[DataVectorIndex].SelectType = DataSelectType.Selected;
                        }

                        PutDataVectorsInButtons();
                        return;
                    }
                }

                // Plain click: everything is cleared, and the entry is selected again only if it
                // was not selected before, so clicking a selected entry leaves nothing selected.
                // NoSelection skips this step and leaves every state as it was, but the window
                // still moves and events are still raised.
                if (m_SelectionMode != SelectionModeTypes.NoSelection)
                {
                    DataSelectType TempSelectType = DataItem.SelectType;

                    DeselectAllHolders(null);

                    if (TempSelectType == DataSelectType.Deselected)
                    {
                        DataItem.SelectType = DataSelectType.Selected;
                    }
                }

                SelectedToolIndex = m_DataItemList.IndexOf(DataItem);

                UpdateToolTipText(SelectedToolIndex);
                hScrollBar.Value = SelectedToolIndex;

                // Centering uses the same clamps as hScrollBar_Scroll. Without Center the window
                // does not move here; every caller in this class passes an entry that is already
                // shown on a button.
                if (m_Center)
                {
                    m_FirstDataVector = SelectedToolIndex - NumberOfButtons / 2;

                    if (m_FirstDataVector < 0)
                    {
                        m_FirstDataVector = 0;
                    }
                    if (m_FirstDataVector > m_DataItemList.Count - NumberOfButtons)
                    {
                        m_FirstDataVector = m_DataItemList.Count - NumberOfButtons;
                    }
                    if (m_FirstDataVector < 0)
                    {
                        m_FirstDataVector = 0;
                    }
                }
                PutDataVectorsInButtons();

                // OnSelectionChangedHandler, the repaint and AfterSelectionChange all follow the
                // button refresh, and the entry becomes the Shift anchor last.
                if (OnSelectionChangedHandler != null)
                {
                    OnSelectionChangedHandler(DataItem.DataHolder);
                }

                toolStrip1.Invalidate();

                OnAfterSelectionChange(DataItem.DataHolder);

                m_LastSelectedItem = DataItem;
            }
        }

        /// <summary>
        /// Takes object so it fits ParameterizedThreadStart and can re-run itself on the UI thread;
        /// the cast to int happens before that, so an argument that is not an int throws on the
        /// calling thread. Out-of-range indexes and entries without data leave the previous tooltip
        /// in place. The text is the holder's ToolTip and Filename, separated by a carriage return.
        /// </summary>
        public void UpdateToolTipText(object Index)
        {
            int SelectedToolIndex = (int)Index;

            if (this.InvokeRequired)
            {
                Invoke(new ParameterizedThreadStart(UpdateToolTipText), new object[] { Index });
                return;
            }

            if (m_DataItemList.Count > 0 && SelectedToolIndex < m_DataItemList.Count && SelectedToolIndex >= 0)
            {
                ToolDisplayItem TheDataItem = m_DataItemList[SelectedToolIndex];

                if (TheDataItem != null && TheDataItem.DataHolder.Data != null)
                {
                    string TheToolTipString = TheDataItem.DataHolder.ToolTip + "\r" + TheDataItem.DataHolder.Filename;
                    toolTip1.SetToolTip(this.hScrollBar, TheToolTipString);
                }
            }
        }

        private void ResizeControl()
        {
            // Sizes the control to fit its buttons, with a 2-pixel margin and a 10-pixel scroll
            // bar under the strip. Five 48-pixel buttons without separators give 48 * 5 + 2 = 242
            // pixels of width; with separators each gap between buttons adds one separator width,
            // which is why one is subtracted. The height is 48 + 2 + 10 = 60.
            int ButtonWidth = toolStrip1.ImageScalingSize.Width;
            int ButtonHeight = toolStrip1.ImageScalingSize.Height;

            if (NumberOfButtons > 0)
            {
                if (m_ShowSeparatorLines)
                {
                    this.Width = (ButtonWidth + m_SeparatorWidth) * NumberOfButtons - m_SeparatorWidth + 2;
                }
                else
                {
                    this.Width = ButtonWidth * NumberOfButtons + 2;
                }
            }
            else
            {
                // With no buttons, room for one button is kept.
                this.Width = ButtonWidth + 2;
            }

            this.Height = ButtonHeight + 2 + 10;

            this.toolStrip1.Height = ButtonHeight + 2;
            this.toolStrip1.Width = this.Width;
            this.toolStrip1.Left = 0;
            this.toolStrip1.Top = 0;

            foreach (ToolStripItem TheItem in toolStrip1.Items)
            {
                if (TheItem is ToolDisplayButton)
                {
                    (TheItem as ToolDisplayButton).Width = toolStrip1.ImageScalingSize.Width;
                    (TheItem as ToolDisplayButton).Height = toolStrip1.ImageScalingSize.Height;
                }
                if (TheItem is ToolStripSeparator)
                {
                    (TheItem as ToolStripSeparator).Height = toolStrip1.ImageScalingSize.Height + 50;
                }
            }
  
            this.hScrollBar.Left = this.toolStrip1.Left;
            this.hScrollBar.Width = this.toolStrip1.Width;
            this.hScrollBar.Height = 10;
            this.hScrollBar.Top = this.toolStrip1.Bottom;
        }

        [Category("ToolStrip")]
        public IDataHolder SelectedHolder
        {
            // The first selected holder in list order, or null when none is selected.
            get
            {
                int SelectedToolIndex;
                IDataHolder TheDataHolder = null;

                SelectedToolIndex = GetSelectedHolder(out TheDataHolder);

                if (TheDataHolder != null)
                {
                    return TheDataHolder;
                }

                return null;
            }
            // Selects value alone through DeselectAllHolders, which also moves the scroll bar and
            // the tooltip; a holder not in the list leaves everything deselected. Unlike
            // ChangeSelectedItem, this leaves the visible window where it is and does not raise
            // OnSelectionChangedHandler.
            set
            {
                if (OnBeforeSelectionChange(value))
                {
                    DeselectAllHolders(value);

                    toolStrip1.Invalidate();

                    OnAfterSelectionChange(value);
                }
            }
        }

        [Category("ToolStrip")]
        public IDataHolder RightClickHolder
        {
            get
            {
                IDataHolder TheDataHolder = null;
                if (m_RightClickItem != null)
                {
                    TheDataHolder = m_RightClickItem.DataHolder;
                }

                return TheDataHolder;
            }
        }

        [Category("ToolStrip")]
        public bool EnableUpdate
        {
            get
            {
                return m_EnableUpdate;
            }
            set
            {
                m_EnableUpdate = value;

                // Turning updates back on rebuilds the buttons and the scroll range at once.
                // Maximum is Count - 1 so that scroll values equal list indexes; because
                // LargeChange is 1, the thumb can reach the last index. An empty list gets a
                // Maximum of 1.
                if (m_EnableUpdate)
                {
                    PutDataVectorsInButtons();
                    if (m_DataItemList.Count > 0)
                    {
                        this.hScrollBar.Maximum = m_DataItemList.Count - 1;
                    }
                    else
                    {
                        this.hScrollBar.Maximum = 1;
                    }
                    toolStrip1.Invalidate();
                }
            }
        }

        [Category("ToolStrip")]
        public bool UseEmptyListText
        {
            get
            {
                return m_UseEmptyListText;
            }
            set
            {
                m_UseEmptyListText = value;
                toolStrip1.Refresh();
            }
        }

        [Category("ToolStrip")]
        public bool ShowSeparatorLines
        {
            get
            {
                return m_ShowSeparatorLines;
            }
            set
            {
                // Switching the layout rebuilds the buttons. Shrinking to one button removes
                // separators by the old rule, because one button needs none; the flag is then
                // switched, and growing back adds pairs by the new rule. Four buttons with
                // separators turned off: B S B S B S B becomes B, then B B B B.
                if (m_ShowSeparatorLines != value)
                {
                    int CurrentNumberOfButtons = NumberOfButtons;

                    NumberOfButtons = 1;
                    m_ShowSeparatorLines = value;
                    NumberOfButtons = CurrentNumberOfButtons;

                    toolStrip1.Refresh();
                }
            }
        }

        [Category("ToolStrip")]
        [Localizable(true)]
        public string EmptyListText
        {
            get
            {
                return m_EmptyListText;
            }
            set
            {
                m_EmptyListText = value;
                toolStrip1.Refresh();
            }
        }

        [Category("ToolStrip")]
        public Color EmptyListTextColor
        {
            get
            {
                return m_EmptyListTextColor;
            }
            set
            {
                m_EmptyListTextColor = value;
                // The old brush is disposed before the new one replaces it.
                m_EmptyListTextBrush.Dispose();
                m_EmptyListTextBrush = new SolidBrush(m_EmptyListTextColor);
                toolStrip1.Refresh();
            }
        }

        [Category("ToolStrip")]
        public Font EmptyListTextFont
        {
            get
            {
                return m_EmptyListTextFont;
            }
            set
            {
                m_EmptyListTextFont = value;
                toolStrip1.Refresh();
            }
        }

        [Category("ToolStrip")]
        public DataVectorToolStripTypes ToolStripType
        {
            get
            {
                return m_ToolStripType;
            }
            set
            {
                m_ToolStripType = value;

                // Only a switch to ShortcutData changes existing buttons, turning their tick marks
                // on; buttons added later get the mark in NumberOfButtons. The inner test repeats
                // the outer one, so UseTickMark is always true here.
                if (m_ToolStripType == DataVectorToolStripTypes.ShortcutData)
                {
                    if (NumberOfButtons > 0)
                    {
                        bool UseTickMark = false;
                        if (m_ToolStripType == DataVectorToolStripTypes.ShortcutData)
                        {
                            UseTickMark = true;
                        }

                        ToolDisplayButton TheToolDisplayButton = null;
                        foreach (ToolStripItem TheItem in toolStrip1.Items)
                        {
                            TheToolDisplayButton = TheItem as ToolDisplayButton;
                            if (TheToolDisplayButton != null)
                            {
                                TheToolDisplayButton.UseTickMark = UseTickMark;
                            }
                        }
                    }
                }
            }
        }

        private void PutDataVectorsInButtons()
        {
            ToolDisplayItem TheDataItem = null;
            ToolDisplayButton TheToolDisplayButton = null;

            // The scroll bar is shown only when there are more entries than buttons.
            if (m_DataItemList.Count > NumberOfButtons)
            {
                this.hScrollBar.Enabled = true;
                this.hScrollBar.Visible = true;
            }
            else
            {
                this.hScrollBar.Enabled = false;
                this.hScrollBar.Visible = false;
            }

            // The entries from m_FirstDataVector onward, capped at the button count: 12 entries,
            // first = 9 and 5 buttons give 3.
            int NumberOfDataVectorsToDisplay = 0;

            NumberOfDataVectorsToDisplay = m_DataItemList.Count - m_FirstDataVector;

            if (NumberOfDataVectorsToDisplay > NumberOfButtons)
            {
                NumberOfDataVectorsToDisplay = NumberOfButtons;
            }

            // Every button is emptied and unchecked first, so buttons past the end of the list end
            // up blank.
            for (int ButtonIndex = 0; ButtonIndex < toolStrip1.Items.Count; ButtonIndex++)
            {
                TheToolDisplayButton = toolStrip1.Items[ButtonIndex] as ToolDisplayButton;

                if (TheToolDisplayButton != null)
                {
                    TheToolDisplayButton.DisplayedDataHolder = null;
                    TheToolDisplayButton.Checked = false;
                }
            }

            int DataVectorIndex = m_FirstDataVector;
            int ButtonCounter = 0;
            bool ForWhile = true;

            // Walks the list from the first visible entry until the count to show is reached or
            // the list ends. Hidden and null entries are skipped without using a button, so later
            // entries move up; when skips run into the end of the list, trailing buttons stay
            // blank.
            while (ForWhile)
            {
                if (ButtonCounter >= NumberOfDataVectorsToDisplay)
                {
                    ForWhile = false;
                }
                if (DataVectorIndex >= m_DataItemList.Count)
                {
                    ForWhile = false;
                }
                if (ForWhile)
                {
                    TheDataItem = m_DataItemList[DataVectorIndex];

                    if (TheDataItem != null && TheDataItem.SelectType != DataSelectType.Hidden)
                    {
                        // File-folder entries take a button whether or not their data is loaded.
                        if (TheDataItem.DataHolder.FileFolder)
                        {
                            TheToolDisplayButton = toolStrip1.Items[m_ShowSeparatorLines ? ButtonCounter * 2 : ButtonCounter] as ToolDisplayButton;
                            if (TheToolDisplayButton != null)
                            {
                                TheToolDisplayButton.DisplayedDataHolder = TheDataItem;

                                // A Highlighted entry is shown as a checked button;
                                // SetDataHolderHighlight sets that flag.
                                if (TheDataItem.Highlighted)
                                {
                                    TheToolDisplayButton.Checked = true;
                                }
                            }
                            ButtonCounter++;
                        }
                        else
                        {
                            // Other entries need data: the host is asked to load it, and an entry
                            // whose Data is still null afterwards is skipped.
                            if (TheDataItem.DataHolder.Data == null)
                            {
                                if (OnNeedDataVectorHandler != null)
                                {
                                    OnNeedDataVectorHandler(TheDataItem.DataHolder);
                                }
                            }

                            if (TheDataItem.DataHolder.Data != null)
                            {
                                // With separators, button k sits at item 2k, the same mapping used
                                // in hScrollBar_Scroll.
                                if (m_ShowSeparatorLines)
                                {
                                    TheToolDisplayButton = toolStrip1.Items[ButtonCounter * 2] as ToolDisplayButton;
                                }
                                else
                                {
                                    TheToolDisplayButton = toolStrip1.Items[ButtonCounter] as ToolDisplayButton;
                                }

                                if (TheToolDisplayButton != null)
                                {
                                    TheToolDisplayButton.DisplayedDataHolder = TheDataItem;

                                    if (TheDataItem.Highlighted)
                                    {
                                        TheToolDisplayButton.Checked = true;
                                    }
                                }
                                ButtonCounter++;
                            }
                        }
                    }
                    DataVectorIndex++;
                }
            }
        }

        [Category("ToolStrip")]
        public bool LargeSize
        {
            get
            {
                return m_LargeSize;
            }
            set
            {
                // The image size is square, 48 pixels when large and 32 when small; ResizeControl
                // then resizes the control and every existing button to match.
                m_LargeSize = value;

                if (m_LargeSize)
                {
                    toolStrip1.ImageScalingSize = new Size(m_LargeButtonWidth, m_LargeButtonWidth);
                }
                else
                {
                    toolStrip1.ImageScalingSize = new Size(m_SmallButtonWidth, m_SmallButtonWidth);
                }

                ResizeControl();
            }
        }

        [Category("ToolStrip")]
        public bool Center
        {
            get
            {
                return m_Center;
            }
            set
            {
                m_Center = value;
            }
        }

        [Category("ToolStrip")]
        public bool UseFadingForSelect
        {
            get
            {
                return m_UseFadingForSelect;
            }
            set
            {
                m_UseFadingForSelect = value;

                // Applied to the buttons already in the strip here, and to new ones as
                // NumberOfButtons creates them.
                foreach (ToolStripItem TheItem in toolStrip1.Items)
                {
                    if (TheItem is ToolDisplayButton)
                    {
                        (TheItem as ToolDisplayButton).UseFadingForSelect = m_UseFadingForSelect;
                    }
                }
            }
        }

        [Category("ToolStrip")]
        public Color SelectedColor
        {
            get
            {
                return m_SelectedColor;
            }
            set
            {
                m_SelectedColor = value;

                // The selected colour is handed to each button as its CurveColor.
                foreach (ToolStripItem TheItem in toolStrip1.Items)
                {
                    if (TheItem is ToolDisplayButton)
                    {
                        (TheItem as ToolDisplayButton).CurveColor = m_SelectedColor;
                    }
                }
            }
        }

        [Category("ToolStrip")]
        public Color UnSelectedColor
        {
            get
            {
                return m_UnSelectedColor;
            }
            set
            {
                m_UnSelectedColor = value;
            }
        }

        [Category("ToolStrip")]
        public SelectionModeTypes SelectionMode
        {
            get
            {
                return m_SelectionMode;
            }
            set
            {
                m_SelectionMode = value;
            }
        }

        [Category("ToolStrip")]
        public bool ReverseDisplay
        {
            get
            {
                return m_ReverseDisplay;
            }
            set
            {
                m_ReverseDisplay = value;

                foreach (ToolStripItem TheItem in toolStrip1.Items)
                {
                    if (TheItem is ToolDisplayButton)
                    {
                        (TheItem as ToolDisplayButton).ReverseDisplay = m_ReverseDisplay;
                    }
                }
            }
        }

        [Category("ToolStrip")]
        public int ButtonWidth
        {
            get
            {
                // The horizontal space one button takes, computed from the size fields rather than
                // from ImageScalingSize: 48 when large, 32 when small, plus one separator width
                // when separators are shown.
                int TheButtonWidth = 0;

                if (LargeSize)
                {
                    if (m_ShowSeparatorLines)
                    {
                        TheButtonWidth = m_LargeButtonWidth + m_SeparatorWidth;
                    }
                    else
                    {
                        TheButtonWidth = m_LargeButtonWidth;
                    }
                }
                else
                {
                    if (m_ShowSeparatorLines)
                    {
                        TheButtonWidth = m_SmallButtonWidth + m_SeparatorWidth;
                    }
                    else
                    {
                        TheButtonWidth = m_SmallButtonWidth;
                    }
                }

                return TheButtonWidth;
            }
        }

        [Category("ToolStrip")]
        public bool AllowCheckUse
        {
            get
            {
                return m_AllowCheckUse;
            }
            set
            {
                if (m_AllowCheckUse != value)
                {

                    m_AllowCheckUse = value;

                    // Only a real change is pushed to the existing buttons; new buttons take the
                    // field value when created.
                    foreach (ToolStripItem TheItem in toolStrip1.Items)
                    {
                        if (TheItem is ToolDisplayButton)
                        {
                            (TheItem as ToolDisplayButton).AllowCheckUse = m_AllowCheckUse;
                        }
                    }
                }
            }
        }

        [Category("ToolStrip")]
        public Color HoverColor
        {
            get
            {
                return m_HoverColor;
            }
            set
            {
                if (m_HoverColor != value)
                {

                    m_HoverColor = value;

                    foreach (ToolStripItem TheItem in toolStrip1.Items)
                    {
                        if (TheItem is ToolDisplayButton)
                        {
                            (TheItem as ToolDisplayButton).HoverColor = m_HoverColor;
                        }
                    }
                }
            }
        }

        [Category("ToolStrip")]
        public bool AllowHoverUse
        {
            get
            {
                return m_AllowHoverUse;
            }
            set
            {
                m_AllowHoverUse = value;
            }
        }

        [Category("ToolStrip")]
        public int NumberOfButtons
        {
            get
            {
                // Counted from the strip's items, so separators are not included.
                int CurrentNumberOfButtons = 0;
                foreach (ToolStripItem TheItem in toolStrip1.Items)
                {
                    if (TheItem is ToolDisplayButton)
                    {
                        CurrentNumberOfButtons++;
                    }
                }
                return CurrentNumberOfButtons;
            }
            set
            {
                // Accepts 0 through 99 and ignores a value equal to the current count.
                if (value >= 0 && value < 100 && value != NumberOfButtons)
                {
                    bool UpdateButtons = true;
                    // When every entry fits both before and after, for example 3 entries going
                    // from 5 to 8 buttons, the shown entries cannot change, so the button refresh
                    // is skipped.
                    if (NumberOfButtons > m_DataItemList.Count && value > m_DataItemList.Count)
                    {
                        UpdateButtons = false;
                    }

                    if (NumberOfButtons < value)
                    {
                        int ButtonCounter = 0;
                        ToolDisplayButton TheToolDisplayButton = null;
                        ToolStripSeparator TheSep = null;

                        // When separators are on and buttons already exist, a separator goes in
                        // before the first new button, keeping the alternating pattern.
                        if (NumberOfButtons > 0)
                        {
                            if(m_ShowSeparatorLines)
                            {
                                TheSep = new ToolStripSeparator();
                                TheSep.DragEnter += new DragEventHandler(this.toolStripSeparator_DragEnter);
                                TheSep.DragDrop += new DragEventHandler(this.toolStripSeparator_DragDrop);
                                TheSep.AllowDrop = true;
                                toolStrip1.Items.Add(TheSep);
                            }
                        }

                        // Each pass adds exactly one button, so the loop ends when the count
                        // reaches value.
                        while (NumberOfButtons < value)
                        {

                            TheToolDisplayButton = new ToolDisplayButton();

                            TheToolDisplayButton.AutoToolTip = true;
                            TheToolDisplayButton.AutoSize = false;
                            TheToolDisplayButton.Dock = DockStyle.None;
                            TheToolDisplayButton.AllowDrop = true;
                            TheToolDisplayButton.ReverseDisplay = m_ReverseDisplay;
                            TheToolDisplayButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
                            TheToolDisplayButton.Size = new Size(toolStrip1.ImageScalingSize.Width, toolStrip1.ImageScalingSize.Height);
                            TheToolDisplayButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                            TheToolDisplayButton.Image = global::Display2DTools.Properties.Resources.filefolder;
                            TheToolDisplayButton.ImageTransparentColor = System.Drawing.Color.Fuchsia;
                            TheToolDisplayButton.TextAlign = ContentAlignment.TopCenter;
                            TheToolDisplayButton.CurveColor = m_SelectedColor;
                            TheToolDisplayButton.UseFadingForSelect = m_UseFadingForSelect;
                            TheToolDisplayButton.AllowCheckUse = m_AllowCheckUse;
                            TheToolDisplayButton.HoverColor = m_HoverColor;
                            toolStrip1.Items.Add(TheToolDisplayButton);

                            // A separator follows a button only if more buttons are still to come,
                            // so the strip always ends with a button.
                            if (NumberOfButtons < value)
                            {
                                if (m_ShowSeparatorLines)
                                {
                                    TheSep = new ToolStripSeparator();
                                    TheSep.DragEnter += new DragEventHandler(this.toolStripSeparator_DragEnter);
                                    TheSep.DragDrop += new DragEventHandler(this.toolStripSeparator_DragDrop);
                                    TheSep.AllowDrop = true;
                                    toolStrip1.Items.Add(TheSep);
                                }
                            }

                            TheToolDisplayButton.MouseEnter += new System.EventHandler(toolStripButton_MouseEnter);
                            TheToolDisplayButton.MouseDown += new System.Windows.Forms.MouseEventHandler(toolStripButton_MouseDown);
                            TheToolDisplayButton.MouseUp += new System.Windows.Forms.MouseEventHandler(toolStripButton_MouseUp);
                            TheToolDisplayButton.MouseLeave += new System.EventHandler(toolStripButton_MouseLeave);
                            TheToolDisplayButton.DragEnter += new DragEventHandler(this.toolStripButton_DragEnter);
                            TheToolDisplayButton.DragDrop += new DragEventHandler(this.toolStripButton_DragDrop);

                            TheToolDisplayButton.Tag = ButtonCounter;

                            if (m_ToolStripType == DataVectorToolStripTypes.ShortcutData)
                            {
                                TheToolDisplayButton.UseTickMark = true;
                            }
                            ButtonCounter++;
                        }
                    }
                    else
                    {
                        // Each pass removes the last item, which is a button, and then the
                        // separator before it when separators are on.
                        while (NumberOfButtons > value)
                        {
                            toolStrip1.Items.RemoveAt(toolStrip1.Items.Count - 1);
                            if (m_ShowSeparatorLines && toolStrip1.Items.Count > 0)
                            {
                                toolStrip1.Items.RemoveAt(toolStrip1.Items.Count - 1);
                            }
                        }
                    }

                    ResizeControl();
                    if (UpdateButtons)
                    {
                        // After the resize, m_FirstDataVector is pulled back to keep the last page
                        // full: 10 entries with first = 7, growing from 3 to 5 buttons, give 10 -
                        // 7 = 3 < 5, so first = 10 - 5 = 5.
                        if (m_FirstDataVector > 0)
                        {
                            if (m_DataItemList.Count - m_FirstDataVector < NumberOfButtons)
                            {
                                m_FirstDataVector = m_DataItemList.Count - NumberOfButtons;
                                if (m_FirstDataVector < 0)
                                {
                                    m_FirstDataVector = 0;
                                }
                            }
                        }
    
                        PutDataVectorsInButtons();
                    }
                }
            }
        }

        public void SortByName()
        {
            ToolDisplayItem TheToolItem1 = null;
            ToolDisplayItem TheToolItem2 = null;

            // Exchange sort by holder ToolTip, ascending by String.CompareTo, which is
            // culture-sensitive: each position is compared with every later one and the two are
            // swapped when the later one sorts first. Pairs where either entry has no Data are
            // never swapped. The list order changes but m_FirstDataVector does not, so the same
            // window is redrawn with the new order.
            for (int DataVectorIndex1 = 0; DataVectorIndex1 < m_DataItemList.Count - 1; DataVectorIndex1++)
            {
                for (int DataVectorIndex2 = DataVectorIndex1 + 1; DataVectorIndex2 < m_DataItemList.Count; DataVectorIndex2++)
                {
                    TheToolItem1 = m_DataItemList[DataVectorIndex1];
                    TheToolItem2 = m_DataItemList[DataVectorIndex2];
                    if (TheToolItem2 != null && TheToolItem1 != null)
                    {
                        if (TheToolItem2.DataHolder.Data != null && TheToolItem1.DataHolder.Data != null)
                        {
                            if (TheToolItem2.DataHolder.ToolTip.CompareTo(TheToolItem1.DataHolder.ToolTip) < 0)
                            {
                                m_DataItemList[DataVectorIndex1] = TheToolItem2;
                                m_DataItemList[DataVectorIndex2] = TheToolItem1;
                            }
                        }
                    }
                }
            }

            PutDataVectorsInButtons();
            toolStrip1.Invalidate();
        }

        public void SortByDate()
        {
            ToolDisplayItem TheToolItem1 = null;
            ToolDisplayItem TheToolItem2 = null;

            // Same exchange sort as SortByName, keyed on the holder's DateTime, earliest first.
            for (int DataVectorIndex1 = 0; DataVectorIndex1 < m_DataItemList.Count - 1; DataVectorIndex1++)
            {
                for (int DataVectorIndex2 = DataVectorIndex1 + 1; DataVectorIndex2 < m_DataItemList.Count; DataVectorIndex2++)
                {
                    TheToolItem1 = m_DataItemList[DataVectorIndex1];
                    TheToolItem2 = m_DataItemList[DataVectorIndex2];
                    if (TheToolItem2 != null && TheToolItem1 != null)
                    {
                        if (TheToolItem2.DataHolder.Data != null && TheToolItem1.DataHolder.Data != null)
                        {
                            if (TheToolItem2.DataHolder.DateTime.CompareTo(TheToolItem1.DataHolder.DateTime) < 0)
                            {
                                m_DataItemList[DataVectorIndex1] = TheToolItem2;
                                m_DataItemList[DataVectorIndex2] = TheToolItem1;
                            }
                        }
                    }
                }
            }

            PutDataVectorsInButtons();
            toolStrip1.Invalidate();
        }

        private void DataVector_OnEndDataVectorChangeHandler(IDataVector DataVector, object ChangeInfo)
        {
            // Vectors can report the end of a change from another thread; BeginInvoke queues the
            // refresh on the UI thread without waiting for it.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EndDataVectorChangeHandler(this.DataVector_OnEndDataVectorChangeHandler), new object[] { DataVector, ChangeInfo });
                return;
            }

            PutDataVectorsInButtons();
            toolStrip1.Invalidate();
        }

        /// <summary>
        /// Only holders whose Data is an IDataVector are listened to. StopListening removes a fresh
        /// delegate for the same method and target, which delegate equality treats as the one added
        /// here.
        /// </summary>
        private void StartListening(IDataHolder DataHolder)
        {
            if (DataHolder.Data is IDataVector)
            {
                (DataHolder.Data as IDataVector).OnEndDataVectorChangeHandler += new EndDataVectorChangeHandler(DataVector_OnEndDataVectorChangeHandler);
            }
        }

        private void StopListening(IDataHolder DataHolder)
        {
            if (DataHolder.Data is IDataVector)
            {
                (DataHolder.Data as IDataVector).OnEndDataVectorChangeHandler -= new EndDataVectorChangeHandler(DataVector_OnEndDataVectorChangeHandler);
            }
        }

        /// <summary>
        /// Sets the flag on the first entry that wraps this holder; a holder that is not listed is
        /// ignored. The flag turns into a checked button the next time PutDataVectorsInButtons
        /// runs.
        /// </summary>
        public void SetDataHolderHighlight(IDataHolder DataHolder, bool Highlighted)
        {
            ToolDisplayItem TheDataItem = null;

            foreach (ToolDisplayItem ToolDataItem in m_DataItemList)
            {
                if (ToolDataItem.DataHolder == DataHolder)
                {
                    TheDataItem = ToolDataItem;
                    break;
                }
            }

            if(TheDataItem != null)
            {
                TheDataItem.Highlighted = Highlighted;
            }

            Refresh();
        }

        /// <summary>
        /// Appends a Deselected entry, starts listening to its vector and returns its index, or 0
        /// when the holder is null. It raises no container events; Add and AddDataHolder(List)
        /// raise them around it.
        /// </summary>
        private int AddADataHolder(IDataHolder DataHolder)
        {
            int InsertedIndex = 0;
            if (DataHolder != null)
            {
                ToolDisplayItem TheDataItem = new ToolDisplayItem();
                TheDataItem.SelectType = DataSelectType.Deselected;
                TheDataItem.DataHolder = DataHolder;

                m_DataItemList.Add(TheDataItem);
                InsertedIndex = m_DataItemList.Count - 1;

                StartListening(DataHolder);

                if (m_EnableUpdate)
                {
                    PutDataVectorsInButtons();
                    if (m_DataItemList.Count > 0)
                    {
                        this.hScrollBar.Maximum = m_DataItemList.Count - 1;
                    }
                    else
                    {
                        this.hScrollBar.Maximum = 1;
                    }
                    toolStrip1.Invalidate();
                }
            }

            return InsertedIndex;
        }

        #region IList Members

        /// <summary>
        /// Values that are not holders are ignored, and they return 0, as does a veto from
        /// BeforeAddItem; that is the same value an add at index 0 returns.
        /// </summary>
        public int Add(object value)
        {
            int InsertedIndex = 0;
            IDataHolder TheDataHolder = value as IDataHolder;
            if (TheDataHolder != null)
            {
                if (OnBeforeAddItem(value))
                {
                    InsertedIndex = AddADataHolder(TheDataHolder);
                    OnAfterAddItem(value);
                }
            }

            return InsertedIndex;
        }

        public void Clear()
        {
            // A single vetoable BeforeRemoveItem with null stands for the whole list; listening
            // stops for each holder before the list is emptied.
            if (OnBeforeRemoveItem(null))
            {
                foreach (ToolDisplayItem TheDataItem in m_DataItemList)
                {
                    StopListening(TheDataItem.DataHolder);
                }
                m_DataItemList.Clear();

                PutDataVectorsInButtons();

                toolStrip1.Invalidate();

                OnAfterRemoveItem(null);
            }

            // The window goes back to the start of the list.
            m_FirstDataVector = 0;
        }

        /// <summary>
        /// Holders are matched by reference, as in IndexOf.
        /// </summary>
        public bool Contains(object value)
        {
            bool Contained = false;
            
            IDataHolder TheDataHolder = value as IDataHolder;

            foreach (ToolDisplayItem TheDataItem in m_DataItemList)
            {
                if (TheDataItem.DataHolder == TheDataHolder)
                {
                    Contained = true;
                    break;
                }
            }
            return Contained;
        }

        public int IndexOf(object value)
        {
            int Index = -1;

            IDataHolder TheDataHolder = value as IDataHolder;

            foreach (ToolDisplayItem TheDataItem in m_DataItemList)
            {
                if (TheDataItem.DataHolder == TheDataHolder)
                {
                    Index = m_DataItemList.IndexOf(TheDataItem);
                    break;
                }
            }
            return Index;
        }

        /// <summary>
        /// Unlike Add, the new entry starts Selected and the other selections stay as they are; the
        /// buttons and scroll range are refreshed whatever EnableUpdate says.
        /// </summary>
        public void Insert(int index, object value)
        {
            IDataHolder TheDataHolder = value as IDataHolder;

            if (TheDataHolder != null)
            {
                if (OnBeforeAddItem(value))
                {
                    ToolDisplayItem TheDataItem = new ToolDisplayItem();
                    TheDataItem.SelectType = DataSelectType.Selected;
                    TheDataItem.DataHolder = TheDataHolder;

                    m_DataItemList.Insert(index, TheDataItem);
                    StartListening(TheDataHolder);

                    PutDataVectorsInButtons();

                    if (m_DataItemList.Count > 0)
                    {
                        this.hScrollBar.Maximum = m_DataItemList.Count - 1;
                    }
                    else
                    {
                        this.hScrollBar.Maximum = 1;
                    }
                    toolStrip1.Invalidate();

                    OnAfterAddItem(value);
                }
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts either a List of holders or a single holder; holders that are not listed are
        /// skipped. One Before event and one After event cover the whole call, and both receive
        /// value as given.
        /// </summary>
        public void Remove(object value)
        {
            if (OnBeforeRemoveItem(value))
            {
                if (value is List<IDataHolder>)
                {
                    List<IDataHolder> TheDataHolderList = value as List<IDataHolder>;
                    foreach (IDataHolder TheDataHolder in TheDataHolderList)
                    {
                        if (IndexOf(TheDataHolder) >= 0)
                        {
                            StopListening(TheDataHolder);
                            m_DataItemList.RemoveAt(IndexOf(TheDataHolder));
                        }
                    }
                }
                else
                {
                    if (value is IDataHolder)
                    {
                        if (IndexOf(value) >= 0)
                        {
                            StopListening(value as IDataHolder);
                            m_DataItemList.RemoveAt(IndexOf(value));
                        }
                    }
                }

                PutDataVectorsInButtons();

                if (m_DataItemList.Count > 0)
                {
                    this.hScrollBar.Maximum = m_DataItemList.Count - 1;
                }
                else
                {
                    this.hScrollBar.Maximum = 1;
                }
                toolStrip1.Invalidate();

                OnAfterRemoveItem(value);
            }
        }

        /// <summary>
        /// Indexes at or past Count are ignored; the remove events receive the internal
        /// ToolDisplayItem, not its holder.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index < m_DataItemList.Count)
            {
                object TheItem = m_DataItemList[index];
                if (OnBeforeRemoveItem(TheItem))
                {
                    StopListening(m_DataItemList[index].DataHolder);
                    m_DataItemList.RemoveAt(index);

                    PutDataVectorsInButtons();

                    if (m_DataItemList.Count > 0)
                    {
                        this.hScrollBar.Maximum = m_DataItemList.Count - 1;
                    }
                    else
                    {
                        this.hScrollBar.Maximum = 1;
                    }

                    OnAfterRemoveItem(TheItem);
                }
            }
        }

        /// <summary>
        /// Reads and writes the holder inside an entry, keeping its selection state; the setter
        /// raises no events and starts no listening.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return m_DataItemList[index].DataHolder;
            }
            set
            {
                m_DataItemList[index].DataHolder = value as IDataHolder;
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies the holders into an IDataHolder array starting at index; an array of any other
        /// type is left untouched.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            IDataHolder[] TheHolderArray = array as IDataHolder[];
            if (TheHolderArray != null)
            {
                int ArrayIndex = index;
                for (int Counter = 0; Counter < m_DataItemList.Count; Counter++)
                {
                    TheHolderArray[ArrayIndex] = m_DataItemList[Counter].DataHolder;
                    ArrayIndex++;
                }
            }
        }

        public int Count
        {
            get
            {
                return m_DataItemList.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return new DataVectorEnumerator(this);
        }

        /// <summary>
        /// Walks the live list by position, so additions and removals made while enumerating are
        /// seen; Current throws before the first MoveNext and after the last one.
        /// </summary>
        private class DataVectorEnumerator : IEnumerator
        {
            DataVectorToolStrip m_DataVectorToolStrip;
            int m_Location;

            public DataVectorEnumerator(DataVectorToolStrip TheDataVectorToolStrip)
            {
                m_DataVectorToolStrip = TheDataVectorToolStrip;
                m_Location = -1;
            }

            #region IEnumerator Members

            public void Reset()
            {
                m_Location = -1;
            }

            public object Current
            {
                get
                {
                    if (m_Location < 0 || m_Location >= m_DataVectorToolStrip.m_DataItemList.Count)
                    {
                        throw new System.InvalidOperationException("Illegal enumerator");
                    }
                    return m_DataVectorToolStrip.m_DataItemList[m_Location].DataHolder;
                }
            }

            public bool MoveNext()
            {
                bool IsCurrent = false;
                m_Location++;
                if (m_Location < m_DataVectorToolStrip.m_DataItemList.Count)
                {
                    IsCurrent = true;
                }
                return IsCurrent;
            }

            #endregion
        }

        #endregion

        #region IDataContainer Members

        [Category("ToolStrip")]
        [Localizable(true)]
        public string ContainerName
        {
            get
            {
                return m_ContainerName;
            }
            set
            {
                m_ContainerName = value;
            }
        }

        /// <summary>
        /// Matches AddDataHolder(IDataHolder) so that the call can re-run on the UI thread through
        /// Invoke, which waits for it to finish.
        /// </summary>
        private delegate void AddDataHolderDelegate(IDataHolder DataHolder);

        public void AddDataHolder(IDataHolder DataHolder, bool Insert = false)
        {
            AddDataHolder(DataHolder);
        }

        public void AddDataHolder(IDataHolder DataHolder)
        {
            if (this.InvokeRequired)
            {
                Invoke(new AddDataHolderDelegate(AddDataHolder), new object[] { DataHolder });
                return;
            }

            Add(DataHolder);
        }

        /// <summary>
        /// Adds the batch under a single BeforeAddItems and AfterAddItems pair; per-item add events
        /// are not raised, AddADataHolder skips null holders, and unlike the single-holder overload
        /// the call is not moved to the UI thread.
        /// </summary>
        public void AddDataHolder(List<IDataHolder> DataHolders, bool Insert = false)
        {
            if (OnBeforeAddItems(DataHolders))
            {
                foreach (IDataHolder TheDataHolder in DataHolders)
                {
                    AddADataHolder(TheDataHolder);
                }
                OnAfterAddItems(DataHolders);
            }
        }

        public void RemoveDataHolder(IDataHolder DataHolder)
        {
            Remove(DataHolder);
        }

        /// <summary>
        /// The list goes through Remove, so the batch raises BeforeRemoveItems, then
        /// BeforeRemoveItem and AfterRemoveItem with the same list, then AfterRemoveItems; a veto
        /// at either level stops the removal.
        /// </summary>
        public void RemoveDataHolder(List<IDataHolder> DataHolders)
        {
            if (OnBeforeRemoveItems(DataHolders))
            {
                Remove(DataHolders);
                OnAfterRemoveItems(DataHolders);
            }
        }

        /// <summary>
        /// Swaps the holder in the first matching entry that BeforeReplaceItem allows, then stops;
        /// the entry keeps its position and selection state.
        /// </summary>
        public void ReplaceDataHolder(IDataHolder ItemToReplaceDataHolder, IDataHolder NewItemDataHolder)
        {
            foreach (ToolDisplayItem TheDataItem in m_DataItemList)
            {
                if (TheDataItem.DataHolder == ItemToReplaceDataHolder)
                {
                    if (OnBeforeReplaceItem(ItemToReplaceDataHolder, NewItemDataHolder))
                    {
                        TheDataItem.DataHolder = NewItemDataHolder;
                        OnAfterReplaceItem(ItemToReplaceDataHolder, NewItemDataHolder);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Marks every entry Selected, Hidden ones included, without events or a repaint.
        /// </summary>
        public void SelectAllDataHolders()
        {
            foreach (ToolDisplayItem TheDataItem in m_DataItemList)
            {
                TheDataItem.SelectType = DataSelectType.Selected;
            }
        }

        public void DeSelectAllDataHolders()
        {
            if (OnBeforeSelectionChange(null))
            {
                DeselectAllHolders(null);
                OnAfterSelectionChange(null);
            }
        }

        public void ClearAllDataHolders()
        {
            Clear();
        }

        /// <summary>
        /// A new collection is built on each read, so changing it does not change the strip.
        /// </summary>
        [Category("ToolStrip")]
        public DataHolderCollection DataHolders
        {
            get
            {
                List<IDataHolder> TheDataHolderList = new List<IDataHolder>();
                foreach (ToolDisplayItem TheDataItem in m_DataItemList)
                {
                    TheDataHolderList.Add(TheDataItem.DataHolder);
                }
                return new DataHolderCollection(TheDataHolderList);
            }
        }

        [Category("ToolStrip")]
        public IDataHolder SelectedDataHolder
        {
            get
            {
                int SelectedToolIndex;
                IDataHolder TheDataHolder;

                SelectedToolIndex = GetSelectedHolder(out TheDataHolder);
                return TheDataHolder;
            }
            // Unlike the SelectedHolder setter, a holder that is not listed changes nothing here,
            // and the scroll bar stays where it is because DeselectAllHolders receives null; the
            // control is refreshed in either case.
            set
            {
                ToolDisplayItem TheDataItem = null;
                foreach (ToolDisplayItem TempDataItem in m_DataItemList)
                {
                    if (TempDataItem.DataHolder == value)
                    {
                        TheDataItem = TempDataItem;
                        break;
                    }
                }

                if (TheDataItem != null)
                {
                    if (OnBeforeSelectionChange(TheDataItem.DataHolder))
                    {
                        DeselectAllHolders(null);
                        TheDataItem.SelectType = DataSelectType.Selected;

                        OnAfterSelectionChange(TheDataItem.DataHolder);
                    }
                }
                Refresh();
            }
        }

        [Category("ToolStrip")]
        public DataHolderCollection SelectedDataHolders
        {
            get
            {
                List<IDataHolder> TheDataHolderList = new List<IDataHolder>();
                foreach (ToolDisplayItem TheDataItem in m_DataItemList)
                {
                    if (TheDataItem.SelectType == DataSelectType.Selected)
                    {
                        TheDataHolderList.Add(TheDataItem.DataHolder);
                    }
                }
                return new DataHolderCollection(TheDataHolderList);
            }
        }

        [Category("ToolStrip")]
        public object VisibleContainer
        {
            get
            {
                return m_VisibleContainer;
            }
        }

        [Category("ToolStrip")]
        public object Properties
        {
            get
            {
                return m_Properties;
            }
        }

        /// <summary>
        /// The value is only stored and announced here, after a vetoable
        /// BeforeChangeViewDataFormat; setting an equal value raises nothing.
        /// </summary>
        [Category("ToolStrip")]
        public int ViewDataFormat
        {
            get
            {
                return m_ViewDataFormat;
            }
            set
            {
                if (m_ViewDataFormat != value)
                {
                    if (OnBeforeChangeViewDataFormat(value))
                    {
                        m_ViewDataFormat = value;
                        OnAfterChangeViewDataFormat(value);
                    }
                }
            }
        }

        /// <summary>
        /// The IDataContainer events; a Before handler cancels the action by setting AllowChange to
        /// false, and After events only report.
        /// </summary>
        public event ContainerEventHandler BeforeAddItem;
        public event ContainerEventHandler AfterAddItem;
        public event ContainerEventHandler BeforeAddItems;
        public event ContainerEventHandler AfterAddItems;
        public event ContainerEventHandler BeforeRemoveItem;
        public event ContainerEventHandler AfterRemoveItem;
        public event ContainerEventHandler BeforeRemoveItems;
        public event ContainerEventHandler AfterRemoveItems;
        public event ContainerEventHandler BeforeSelectionChange;
        public event ContainerEventHandler AfterSelectionChange;
        public event ContainerEventHandler BeforeChangeViewDataFormat;
        public event ContainerEventHandler AfterChangeViewDataFormat;
        public event ContainerEventHandler BeforeReplaceItem;
        public event ContainerEventHandler AfterReplaceItem;

        /// <summary>
        /// Every On* helper follows the same pattern: with no subscribers it returns true;
        /// otherwise it raises the event with a ChangeEventArgs for the item and returns
        /// AllowChange as the handlers left it, so any Before handler can cancel the action that
        /// called it.
        /// </summary>
        protected virtual bool OnBeforeAddItem(object DataItem)
        {
            bool OKToContinue = true;
            if (BeforeAddItem != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                BeforeAddItem(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnAfterAddItem(object DataItem)
        {
            bool OKToContinue = true;
            if (AfterAddItem != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                AfterAddItem(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnBeforeAddItems(object DataItem)
        {
            bool OKToContinue = true;
            if (BeforeAddItems != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                BeforeAddItems(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnAfterAddItems(object DataItem)
        {
            bool OKToContinue = true;
            if (AfterAddItems != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                AfterAddItems(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnBeforeRemoveItem(object DataItem)
        {
            bool OKToContinue = true;
            if (BeforeRemoveItem != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                BeforeRemoveItem(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnAfterRemoveItem(object DataItem)
        {
            bool OKToContinue = true;
            if (AfterRemoveItem != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                AfterRemoveItem(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        /// <summary>
        /// Replace events carry both the old holder and the new one.
        /// </summary>
        protected virtual bool OnBeforeReplaceItem(object OldDataItem, object NewDataItem)
        {
            bool OKToContinue = true;
            if (BeforeReplaceItem != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(OldDataItem, NewDataItem);
                BeforeReplaceItem(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnAfterReplaceItem(object OldDataItem, object NewDataItem)
        {
            bool OKToContinue = true;
            if (AfterReplaceItem != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(OldDataItem, NewDataItem);
                AfterReplaceItem(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnBeforeRemoveItems(object DataItem)
        {
            bool OKToContinue = true;
            if (BeforeRemoveItems != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                BeforeRemoveItems(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnAfterRemoveItems(object DataItem)
        {
            bool OKToContinue = true;
            if (AfterRemoveItems != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                AfterRemoveItems(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnBeforeSelectionChange(object DataItem)
        {
            bool OKToContinue = true;
            if (BeforeSelectionChange != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                BeforeSelectionChange(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnAfterSelectionChange(object DataItem)
        {
            bool OKToContinue = true;
            if (AfterSelectionChange != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                AfterSelectionChange(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnBeforeChangeViewDataFormat(object DataItem)
        {
            bool OKToContinue = true;
            if (BeforeChangeViewDataFormat != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                BeforeChangeViewDataFormat(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        protected virtual bool OnAfterChangeViewDataFormat(object DataItem)
        {
            bool OKToContinue = true;
            if (AfterChangeViewDataFormat != null)
            {
                ChangeEventArgs TheChangeArgs = new ChangeEventArgs(DataItem);
                AfterChangeViewDataFormat(this, TheChangeArgs);
                OKToContinue = TheChangeArgs.AllowChange;
            }
            return OKToContinue;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The empty-list brush is created in the constructor rather than by the designer, so
            // it is disposed here alongside the designer components.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                m_EmptyListTextBrush.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataVectorToolStrip));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            this.toolStrip1.AllowDrop = true;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Name = "toolStrip1";
            // 
            // imageListSmall
            // 
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, "CurveLeftSmall.bmp");
            this.imageListSmall.Images.SetKeyName(1, "CurveLeftDisabledSmall.bmp");
            this.imageListSmall.Images.SetKeyName(2, "CurveRightSmall.bmp");
            this.imageListSmall.Images.SetKeyName(3, "CurveRightDisabledSmall.bmp");
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "CurveLeft.bmp");
            this.imageListLarge.Images.SetKeyName(1, "CurveLeftDisabled.bmp");
            this.imageListLarge.Images.SetKeyName(2, "CurveRight.bmp");
            this.imageListLarge.Images.SetKeyName(3, "CurveRightDisabled.bmp");
            // 
            // hScrollBar
            // 
            this.hScrollBar.LargeChange = 1;
            resources.ApplyResources(this.hScrollBar, "hScrollBar");
            this.hScrollBar.Name = "hScrollBar";
            // 
            // DataVectorToolStrip
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.toolStrip1);
            this.Name = "DataVectorToolStrip";
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
	}
}
