/*
 * Draws a tool-strip button that previews one data item: a folder as the button image, vector data
 * as a small curve drawn by a curve object from a factory, or an image stretched to fit the
 * button. Assigning DisplayedDataHolder picks which of these applies and sets up the curve object
 * and tooltip. OnPaint then uses that state and the flag properties on every repaint to layer a
 * background gradient, an unsaved marker, a check mark, the curve or image, a tick square and a
 * hover bar. The flag properties only store values, so they take effect at the next paint, or for
 * ReverseDisplay at the next assignment of DisplayedDataHolder.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataVectorInterfaces;
using DisplayInterfaces;
using NorleriaDefines;
using Display2DControls;

namespace Display2DTools
{
    /// <summary>
    /// Pairs a data holder with its selection state for one button; OnPaint reads SelectType to
    /// decide on the check mark and on fading.
    /// </summary>
    public class ToolDisplayItem
    {
        public DataSelectType SelectType = DataSelectType.Deselected;

        public IDataHolder DataHolder;

        public bool Highlighted;
    }

    [System.ComponentModel.DesignerCategory("code")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability. ToolStrip)]
    public class ToolDisplayButton : ToolStripButton
    {
        /// <summary>
        /// Created in DisplayedDataHolder for vector data and null otherwise; OnPaint draws m_Image
        /// only while this is null.
        /// </summary>
        private ICurveDisplayInterface m_CurveDisplay;

        private ToolDisplayItem m_DataItem;

        private Image m_Image;

        private bool m_UseTickMark;

        private bool m_UseBackColor;

        private bool m_ReverseDisplay;

        private bool m_UseFadingForSelect;

        private bool m_HoverOver;

        private bool m_AllowCheckUse = true;

        private Color m_CurveColor = Color.Black;

        private Color m_HoverColor = Color.Orange;

        /// <summary>
        /// Two-pixel pen in the highlight colour, used for the check mark.
        /// </summary>
        private Pen m_DrawPen;

        /// <summary>
        /// Kept matching m_HoverColor by the HoverColor setter, which replaces it on each change.
        /// </summary>
        private Pen m_HoverPen;

        public ToolDisplayButton()
        {
            // The tooltip stays off until a data item with a holder is assigned.
            this.AutoToolTip = false;
            m_DrawPen = new Pen(SystemColors.Highlight, 2f);
            m_HoverPen = new Pen(m_HoverColor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both pens are created in the constructor and owned by this button.
                m_DrawPen.Dispose();
                m_HoverPen.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ToolDisplayItem di = m_DataItem;
            // With no item or holder the method returns before base.OnPaint, so the button draws
            // nothing at all.
            if (di == null)
                return;
            IDataHolder dh = di.DataHolder;
            if (dh == null)
                return;

            // DisplayStyle is set before base.OnPaint so the base class draws the image for
            // folders and the text for other items; the custom drawing below then goes on top.
            if (dh.FileFolder)
                DisplayStyle = ToolStripItemDisplayStyle.Image;
            else
                DisplayStyle = ToolStripItemDisplayStyle.Text;
            base.OnPaint(e);

            if (dh.FileFolder)
                DisplayStyle = ToolStripItemDisplayStyle.Image;
            else
            {
                if (m_UseBackColor)
                {
                    // Diagonal gradient across the whole button. Checked buttons get the same
                    // gradient below, so a checked button looks like one with UseBackColor set.
                    Brush brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), SystemColors.GradientActiveCaption, SystemColors.GradientInactiveCaption, LinearGradientMode.ForwardDiagonal);
                    e.Graphics.FillRectangle(brush, 0, 0, Width, Height);
                    brush.Dispose();
                }

                if (CheckState == CheckState.Checked)
                {
                    Brush brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), SystemColors.GradientActiveCaption, SystemColors.GradientInactiveCaption, LinearGradientMode.ForwardDiagonal);
                    e.Graphics.FillRectangle(brush, 0, 0, Width, Height);
                    brush.Dispose();
                }
                if (m_CurveDisplay != null)
                {
                    // A 24x24 unsaved marker goes in the top-left corner while the vector reports
                    // changes.
                    if (m_CurveDisplay.DataVector.HasChanged)
                        e.Graphics.DrawImage(Display2DTools.Properties.Resources.Floppy_not_saved_32x32, 1, 1, 24, 24);
                    if (di.SelectType == DataSelectType.Selected && m_AllowCheckUse)
                    {
                        // Two strokes form a check mark near the right edge; for Width 40 the
                        // points are (28,9), (32,13) and (36,3).
                        e.Graphics.DrawLine(m_DrawPen, this.Width - 12, 9, this.Width - 8, 13);
                        e.Graphics.DrawLine(m_DrawPen, this.Width - 8, 13, this.Width - 4, 3);
                    }
                    // Colour and fading are pushed on every paint, so changes to CurveColor or
                    // UseFadingForSelect show at the next repaint.
                    m_CurveDisplay.CurveColor = m_CurveColor;
                    if (m_UseFadingForSelect)
                    {
                        // A selected item is never faded; a checked but unselected item is faded;
                        // all others are drawn normally.
                        if (di.SelectType == DataSelectType.Selected)
                            m_CurveDisplay.DrawFaded = false;
                        else if (this.CheckState == CheckState.Checked)
                            m_CurveDisplay.DrawFaded = true;
                        else
                            m_CurveDisplay.DrawFaded = false;
                    }
                    // The curve fills the width minus a 1-pixel border and leaves 8-pixel bands
                    // above and below; a 40x48 button gives a 38x32 curve at (1,8).
                    m_CurveDisplay.Width = this.Width - 2;
                    m_CurveDisplay.Height = this.Height - 16;
                    m_CurveDisplay.Location = new Point(1, 8);
                    // The image is rebuilt before Draw so it reflects the size and settings just
                    // set.
                    m_CurveDisplay.MakeNewImage();
                    m_CurveDisplay.Draw(e.Graphics);
                }
                else if (m_Image != null)
                {
                    // The image is stretched to the button size inside a 1-pixel border.
                    e.Graphics.DrawImage(m_Image, 1, 1, this.Width - 2, this.Height - 2);
                    if (di.SelectType == DataSelectType.Selected && m_AllowCheckUse)
                    {
                        e.Graphics.DrawLine(m_DrawPen, this.Width - 12, 9, this.Width - 8, 13);
                        e.Graphics.DrawLine(m_DrawPen, this.Width - 8, 13, this.Width - 4, 3);
                    }
                }
                if (m_UseTickMark)
                {
                    // A blue 6x6 square at the top left, drawn after the curve or image so it
                    // stays visible over them.
                    Brush brush = new SolidBrush(Color.Blue);
                    e.Graphics.FillRectangle(brush, 1, 1, 6, 6);
                    brush.Dispose();
                }
            }

            if (m_HoverOver)
            {
                // Three 1-pixel lines on rows 1 to 3 make the hover bar; it is drawn for folders
                // as well.
                e.Graphics.DrawLine(m_HoverPen, 1, 1, this.Width - 1, 1);
                e.Graphics.DrawLine(m_HoverPen, 1, 2, this.Width - 1, 2);
                e.Graphics.DrawLine(m_HoverPen, 1, 3, this.Width - 1, 3);
            }
        }


        public ToolDisplayItem DisplayedDataHolder
        {
            get { return m_DataItem; }
            set
            {
                // Cleared first so any branch that fails leaves no curve from a previous item.
                m_CurveDisplay = null;
                if (value != null && value.DataHolder != null)
                {
                    // Folders keep the item but get no curve, and their tooltip omits the
                    // filename.
                    if (value.DataHolder.FileFolder)
                    {
                        m_DataItem = value;
                        this.ToolTipText = m_DataItem.DataHolder.ToolTip;
                        this.AutoToolTip = true;
                        return;
                    }
                    if (value.DataHolder.Data != null)
                    {
                        if (value.DataHolder.Data is IDataVector)
                        {
                            ICurveFactory cf = new CurveFactory();
                            // When the factory returns no curve object, control falls through to
                            // the clearing code at the end.
                            m_CurveDisplay = cf.GetCurveObject(value.DataHolder.Data as IDataVector, DisplayCurveStyles.DISPLAY_CURVE_VECTOR);
                            if (m_CurveDisplay != null)
                            {
                                m_DataItem = value;
                                m_CurveDisplay.DataVector = m_DataItem.DataHolder.Data as IDataVector;
                                // Passing the right limit as the left one mirrors the x axis. This
                                // happens only here, so changing ReverseDisplay later has no
                                // effect until the item is assigned again.
                                if (m_ReverseDisplay)
                                {
                                    double dLeft=0.0, dRight=0.0, dTop=0.0, dBottom=0.0;
                                    m_CurveDisplay.GetLimits(ref dLeft, ref dRight, ref dTop, ref dBottom);
                                    m_CurveDisplay.SetXLimits(dRight, dLeft);
                                }
                                // With ToolTip "Run 3" and Filename "a.dat" the tooltip becomes
                                // "Run 3\ra.dat".
                                if (m_DataItem.DataHolder.Filename.Length > 0)
                                    this.ToolTipText = m_DataItem.DataHolder.ToolTip + "\r" + m_DataItem.DataHolder.Filename;
                                else
                                    this.ToolTipText = m_DataItem.DataHolder.ToolTip;
                                this.AutoToolTip = true;
                                return;
                            }
                        }
                        else if (value.DataHolder.Data is Image)
                        {
                            m_DataItem = value;
                            m_Image = value.DataHolder.Data as Image;
                            if (m_DataItem.DataHolder.Filename.Length > 0)
                                this.ToolTipText = m_DataItem.DataHolder.ToolTip + "\r" + m_DataItem.DataHolder.Filename;
                            else
                                this.ToolTipText = m_DataItem.DataHolder.ToolTip;
                            this.AutoToolTip = true;
                            return;
                        }
                    }
                }
                // Reached when the value or its holder is null, the data is null, the data is
                // neither a vector nor an image, or no curve object was made.
                m_DataItem=null;
                this.AutoToolTip = false;
                this.ToolTipText = "";
            }
        }

        public bool UseTickMark
        {
            get { return m_UseTickMark; }
            set { m_UseTickMark = value; }
        }

        public bool UseBackColor
        {
            get { return m_UseBackColor; }
            set { m_UseBackColor = value; }
        }

        public Color CurveColor
        {
            get { return m_CurveColor; }
            set { m_CurveColor = value; }
        }

        public Color HoverColor
        {
            get { return m_HoverColor; }
            // The old pen is disposed before its replacement is created.
            set { m_HoverColor=value; m_HoverPen.Dispose(); m_HoverPen = new Pen(m_HoverColor); }
        }

        public bool ReverseDisplay
        {
            get { return m_ReverseDisplay; }
            set { m_ReverseDisplay = value; }
        }

        public bool UseFadingForSelect
        {
            get { return m_UseFadingForSelect; }
            set { m_UseFadingForSelect = value; }
        }

        public bool HoverOver
        {
            get { return m_HoverOver; }
            set { m_HoverOver = value; }
        }

        public bool AllowCheckUse
        {
            get { return m_AllowCheckUse; }
            set { m_AllowCheckUse = value; }
        }

    }


}
