/*
 * Draws a whole curve in a strip and lets the user select a sub-range of its X span with two
 * vertical handles, with optional pan, X-zoom and Y-zoom arrow labels and a dial. The handle
 * positions are kept as percentages (0 to 100) of the curve's X span. They are converted to pixels
 * in the picture box paint handler and back to curve units when the X-limits event is raised.
 * Mouse handlers on the picture box drag one handle or the whole region, while the arrow labels
 * start a timer whose ticks step the handles or the Y display top, speeding up as the press
 * continues. A borderless top-most status form shows the current from/to values during an
 * interaction. SetData must supply a data vector before a curve is drawn or either limits event
 * can be raised, and SetCurveLimits sets the X span that the percentages refer to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using DataVectorInterfaces;
using DisplayInterfaces;
using Display2DControls;
using NorleriaUtilities;

namespace Display2DTools
{
    /// <summary>
    /// Summary description for XViewControl.
    /// </summary>
    public class XViewControl	: UserControl
    {
        /// <summary>
        /// Raised with the selected window in curve X units, computed as handle percentage times
        /// (m_CurveRight - m_CurveLeft) / 100 plus m_CurveLeft. UpdateDisplayXLimits raises it, and
        /// only when a curve is set.
        /// </summary>
        public delegate void XViewXLimitsChangeHandler(double Left, double Right);
        public event XViewXLimitsChangeHandler OnXViewXLimitsChangeHandler;

        /// <summary>
        /// Raised with m_DisplayTop and m_DisplayBottom after the Y zoom timer or the dial changes
        /// them, and only when a curve is set.
        /// </summary>
        public delegate void XViewYLimitsChangeHandler(double Top, double Bottom);
        public event XViewYLimitsChangeHandler OnXViewYLimitsChangeHandler;
        
        /// <summary>
        /// Borderless, top-most form that floats just above the control to show the current from/to
        /// values. It is created once in the constructor, reused by ViewStatusForm and closed in
        /// Dispose.
        /// </summary>
        private  XViewStatus  m_StatusForm;

        /// <summary>
        /// Handle positions as percentages of the curve's X span, not pixels or curve units: 0 is
        /// m_CurveLeft and 100 is m_CurveRight. The interactive handlers clamp them to 0..100.
        /// </summary>
        private double m_LeftHandle;
        private double m_RightHandle = 100;
        /// <summary>
        /// Full Y limits reported by the curve and adjusted by ValidateRange. They are passed to
        /// the curve's SetLimits together with the X span.
        /// </summary>
        private double m_FullTop;
        private double m_FullBottom;
        /// <summary>
        /// Y range set by SetDisplayLimits or SetYDisplayLimits, changed by the Y zoom timer and
        /// the dial, and sent out through the Y-limits event. Painting here does not use it.
        /// </summary>
        private double m_DisplayTop;
        private double m_DisplayBottom;
        /// <summary>
        /// X span of the whole curve in curve units, set by SetCurveLimits. The handle percentages
        /// are relative to it.
        /// </summary>
        private double m_CurveLeft;
        private double m_CurveRight = 100.0F;
        
        /// <summary>
        /// Region width in percent, captured at mouse down so that a drag moves the window without
        /// changing its width.
        /// </summary>
        private double m_DragWidth;
        /// <summary>
        /// Handle pixel columns in picCurveArea. They are recomputed from the percentages on every
        /// paint and used for hit testing by the mouse handlers.
        /// </summary>
        private int m_LeftHandlePixel;
        private  int m_RightHandlePixel = 100;
        /// <summary>
        /// Pixel bounds of the filled background band. They follow the handles only while
        /// m_UpdateRegionHandles is true, so during a drag or button press the band stays where it
        /// was and catches up on release.
        /// </summary>
        private int m_LeftHandleRegion;
        private  int m_RightHandleRegion = 100;
        /// <summary>
        /// Distance in pixels from the left handle to the point where a region drag started.
        /// </summary>
        private int m_LeftOffset;

        /// <summary>
        /// Cleared by a press that starts a handle drag, a region drag or a timed button, and set
        /// again by the matching mouse-up.
        /// </summary>
        private  bool m_UpdateRegionHandles = true;
        private  bool m_ShowArrows;				// showing arrows
        /// <summary>
        /// Step in percent applied per timer tick. It is reset to 1 on each button press and
        /// multiplied by 4 each time about four seconds of ticks pass.
        /// </summary>
        private  double m_Change;					// Speed change for arrow use
        
        /// <summary>
        /// Pen for the border and the handle lines, replaced when PenColor changes.
        /// </summary>
        private Pen APen = new Pen(Color.Black);
        private  Color m_PenColor = Color.Black;
        private  Color m_DrawColor = Color.Blue;

        private Brush BkgBrush;

        private  Color m_BackgroundColor = Color.White;
        /// <summary>
        /// Scale ranges keyed by axis type. ValidateRange looks up the Y axis unit here to
        /// constrain the full Y limits.
        /// </summary>
        private  Dictionary<AxisTypes, IScaleRange> m_ScaleRanges = new Dictionary<AxisTypes,IScaleRange>();

        // the strings used as tooltips for xzoom text, yzoom text, and pan text
        // they can be set through the properties window by setting
        // XZoomToolTipText, YZoomToolTipText, and PanToolTipText
        private string m_XZoomToolTipText = "";
        private string m_YZoomToolTipText = "";
        private string m_PanToolTipText = "";
        private string m_CurveToolTip = "";

        /// <summary>
        /// Records which part of the control a mouse press grabbed. The picture box mouse-move
        /// handler and the timer tick switch on it.
        /// </summary>
        private enum ControlSelectionList
        {
            NoControl,
            LeftControl,
            RightControl,
            DragRegion,
            PanLeftButton,
            PanRightButton,
            YZoomInButton,
            YZoomOutButton,
            XZoomInButton,
            XZoomOutButton
        };

        /// <summary>
        /// Label mouse-ups leave this at the button value, which sends picCurveArea_MouseMove to
        /// its default hover branch. Only picCurveArea_MouseUp resets it to NoControl.
        /// </summary>
        private ControlSelectionList m_ActiveControl;
		/// <summary>
		/// Timer ticks since the last speed-up. It is reset on each press and after each speed-up.
		/// </summary>
		private	int			m_NumTicksSinceTimer;
		private	Cursor		m_OldCursor; 			
		private	ICurveDisplayInterface
							m_Curve;
        /// <summary>
        /// Creates the curve drawing object in SetData. The constructor makes a default
        /// CurveFactory, and the CurveFactory property can replace it.
        /// </summary>
        private ICurveFactory m_CurveFactory;
        /// <summary>
        /// 255 lies outside 0..10, so by default FormatTextValue picks the number of decimals from
        /// each value's size.
        /// </summary>
        private int m_NumXDigits = 255;
		private	ToolTip		m_toolTip;

        private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerButton;
		private System.Windows.Forms.PictureBox picCurveArea;
		private System.Windows.Forms.Label lblPanRest;
		private System.Windows.Forms.Label lblXZoomOut;
		private System.Windows.Forms.Label lblPanLeft;
		private System.Windows.Forms.Label lblPanRight;
		private System.Windows.Forms.Label lblXZoomRest;
		private System.Windows.Forms.Label lblXZoomIn;
		private System.Windows.Forms.Label lblYZoomRest;
		private System.Windows.Forms.Label lblYZoomIn;
		private System.Windows.Forms.Label lblYZoomOut;
        private System.Windows.Forms.ImageList imageListSilver;
        private DialControl dialControl1;

        /// <summary>
        /// Builds the child controls, wires the paint, mouse and dial handlers, and creates the
        /// status form hidden. m_ShowArrows starts false, so the final SetViewArrows call hides
        /// every arrow label and the dial and stretches picCurveArea across the control.
        /// </summary>
        public XViewControl()
		{
            //
            // This call is required by the Windows.Forms Designer.
            //
            InitializeComponent();
            // Replaces the pen made by the field initializer with one in m_PenColor.
            this.APen = new Pen(this.m_PenColor);
			// Because the tooltip is added to components, it is disposed with the timer and image
			// lists in Dispose.
			m_toolTip = new System.Windows.Forms.ToolTip( this.components);
            this.m_CurveFactory = new CurveFactory();

            // OnPaint fills the whole background and draws the border itself, so the control is
            // opaque, double buffered and repainted on resize.
            this.SetStyle(
                        ControlStyles.UserPaint |
                        ControlStyles.Opaque |
                        ControlStyles.ResizeRedraw |
                        ControlStyles.AllPaintingInWmPaint |
                        ControlStyles.DoubleBuffer,
                        true);

            this.SuspendLayout();

            this.BkgBrush = new SolidBrush(this.m_BackgroundColor);

            // Curve painting and mouse handling happen on picCurveArea, not on the user control
            // itself.
            this.picCurveArea.Paint += new PaintEventHandler(this.picCurveArea_Paint);

            this.picCurveArea.MouseDown += new MouseEventHandler(this.picCurveArea_MouseDown);
            this.picCurveArea.MouseMove += new MouseEventHandler(this.picCurveArea_MouseMove);
            this.picCurveArea.MouseUp += new MouseEventHandler(this.picCurveArea_MouseUp);
            this.picCurveArea.DoubleClick += new System.EventHandler(this.picCurveArea_DoubleClick);
            this.m_toolTip.SetToolTip( this.lblXZoomRest, this.m_XZoomToolTipText);
            this.m_toolTip.SetToolTip(this.lblYZoomRest, this.m_YZoomToolTipText);
            this.m_toolTip.SetToolTip(this.lblPanRest, this.m_PanToolTipText);
            this.m_toolTip.SetToolTip(this.picCurveArea, this.m_CurveToolTip);

            // Each group of three labels shares one down handler and one up handler, so whichever
            // of the rest, in or out labels is visible receives the press. The move handlers only
            // forward to OnMouseMove.
            this.lblXZoomRest.MouseDown += new MouseEventHandler(this.lblXZoom_MouseDown);
            this.lblXZoomIn.MouseDown += new MouseEventHandler(this.lblXZoom_MouseDown);
            this.lblXZoomOut.MouseDown += new MouseEventHandler(this.lblXZoom_MouseDown);
            this.lblXZoomRest.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblXZoomIn.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblXZoomOut.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblXZoomRest.MouseUp += new MouseEventHandler(this.lblXZoom_MouseUp);
            this.lblXZoomIn.MouseUp += new MouseEventHandler(this.lblXZoom_MouseUp);
            this.lblXZoomOut.MouseUp += new MouseEventHandler(this.lblXZoom_MouseUp);

            this.lblYZoomRest.MouseDown += new MouseEventHandler(this.lblYZoom_MouseDown);
            this.lblYZoomIn.MouseDown += new MouseEventHandler(this.lblYZoom_MouseDown);
            this.lblYZoomOut.MouseDown += new MouseEventHandler(this.lblYZoom_MouseDown);
            this.lblYZoomRest.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblYZoomIn.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblYZoomOut.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblYZoomRest.MouseUp += new MouseEventHandler(this.lblYZoom_MouseUp);
            this.lblYZoomIn.MouseUp += new MouseEventHandler(this.lblYZoom_MouseUp);
            this.lblYZoomOut.MouseUp += new MouseEventHandler(this.lblYZoom_MouseUp);

            this.lblPanRest.MouseDown += new MouseEventHandler(this.lblPan_MouseDown);
            this.lblPanLeft.MouseDown += new MouseEventHandler(this.lblPan_MouseDown);
            this.lblPanRight.MouseDown += new MouseEventHandler(this.lblPan_MouseDown);
            this.lblPanRest.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblPanLeft.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblPanRight.MouseMove += new MouseEventHandler(this.Common_MouseMove);
            this.lblPanRest.MouseUp += new MouseEventHandler(this.lblPan_MouseUp);
            this.lblPanLeft.MouseUp += new MouseEventHandler(this.lblPan_MouseUp);
            this.lblPanRight.MouseUp += new MouseEventHandler(this.lblPan_MouseUp);

            // The dial changes the Y display range directly. Its start and end events show and
            // hide the status form.
            this.dialControl1.OnDialChangeHandler += new DialControl.DialChangeHandler(this.dialControl1_OnDialChangeHandler);
            this.dialControl1.OnStartDialChangeHandler += new DialControl.StartDialChangeHandler(this.dialControl1_OnStartDialChangeHandler);
            this.dialControl1.OnEndDialChangeHandler += new DialControl.EndDialChangeHandler(this.dialControl1_OnEndDialChangeHandler);

            // Only the rest images show at first. The in and out images appear while a button is
            // held.
            this.lblXZoomRest.Show();
            this.lblXZoomIn.Hide();
            this.lblXZoomOut.Hide();

            this.lblYZoomRest.Show();
            this.lblYZoomIn.Hide();
            this.lblYZoomOut.Hide();

            this.lblPanRest.Show();
            this.lblPanLeft.Hide();
            this.lblPanRight.Hide();
            this.ResumeLayout();

            // Created once per control and reused. ViewStatusForm moves and shows it, and the
            // mouse-up and dial-end handlers hide it.
            this.m_StatusForm = new XViewStatus();
            this.m_StatusForm.ShowInTaskbar = false;
            this.m_StatusForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.m_StatusForm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8, System.Drawing.FontStyle.Regular);
            this.m_StatusForm.Show();   // for some reason if show is never called here, the owner.show call becomes invisible
            this.m_StatusForm.Hide();
            this.m_StatusForm.TopMost = true;

            this.SetViewArrows();
        }

        [Localizable(true)]
        public string XZoomToolTipText
        {
            get
            {
                return m_XZoomToolTipText;
            }
            set
            {
                this.m_XZoomToolTipText = value;
                this.m_toolTip.SetToolTip(this.lblXZoomRest, this.m_XZoomToolTipText);
            }
        }

        [Localizable(true)]
        public string YZoomToolTipText
        {
            get
            {
                return m_YZoomToolTipText;
            }
            set
            {
                this.m_YZoomToolTipText = value;
                this.m_toolTip.SetToolTip(this.lblYZoomRest, this.m_YZoomToolTipText);
            }
        }

        /// <summary>
        /// Decimal count for the status values. Any value from 0 to 10 forces fixed-point with that
        /// many digits; anything else selects automatic formatting in FormatTextValue.
        /// </summary>
        public int NumXDigits
        {
            get
            {
                return m_NumXDigits;
            }
            set
            {
                m_NumXDigits = value;
            }
        }

        [Localizable(true)]
        public string CurveToolTip
        {
            get
            {
                return m_CurveToolTip;
            }
            set
            {
                this.m_CurveToolTip = value;
                this.m_toolTip.SetToolTip(this.picCurveArea, this.m_CurveToolTip);
            }
        }

        [Localizable(true)]
        public string PanToolTipText
        {
            get
            {
                return m_PanToolTipText;
            }
            set
            {
                this.m_PanToolTipText = value;
                this.m_toolTip.SetToolTip(this.lblPanRest, this.m_PanToolTipText);
            }
        }

        /// <summary>
        /// Forwarded to the dial, which holds the text itself.
        /// </summary>
        [Localizable(true)]
        public string DialToolTipText
        {
            get
            {
                return this.dialControl1.ToolTipText;
            }
            set
            {
                this.dialControl1.ToolTipText = value;
            }
        }

        /// <summary>
        /// Lays out picCurveArea on resize. For example, with arrows, Width 300, three 20-pixel
        /// labels and a 30-pixel dial give a curve area 300 - 60 - 30 - 3 = 207 pixels wide. It
        /// starts one pixel right of the dial, with the pan labels one pixel to its right. Without
        /// arrows the area fills the control less one pixel at each side.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        
            if (m_ShowArrows)
            {
                this.picCurveArea.Width = this.Width - this.lblXZoomIn.Width - this.lblYZoomIn.Width - this.lblPanLeft.Width - this.dialControl1.Width - 3;
                this.picCurveArea.Left = this.dialControl1.Right + 1;

                this.lblPanLeft.Left = picCurveArea.Right + 1;
                this.lblPanRest.Left = picCurveArea.Right + 1;
                this.lblPanRight.Left = picCurveArea.Right + 1;
            }
            else
            {
                this.picCurveArea.Width = this.Width - 2;
                this.picCurveArea.Left = 1;
            }
            // Top and height are set only here, so they track the control height on every resize.
            // The one-pixel border rows drawn by OnPaint stay uncovered.
            this.picCurveArea.Top = 1;
            this.picCurveArea.Height = this.Height - 3;
        }

        /// <summary>
        /// Shows the rest-state labels and the dial when arrows are on, and hides all of them
        /// otherwise. It then repeats the width and position layout of OnSizeChanged, so a
        /// ShowArrows change takes effect without a resize.
        /// </summary>
        void SetViewArrows()
        {
            if (m_ShowArrows)
            {
                this.lblXZoomRest.Show();
                this.lblXZoomIn.Hide();
                this.lblXZoomOut.Hide();
                this.lblYZoomRest.Show();
                this.lblYZoomIn.Hide();
                this.lblYZoomOut.Hide();
                this.lblPanRest.Show();
                this.lblPanLeft.Hide();
                this.lblPanRight.Hide();
                this.dialControl1.Show();
            }
            else
            {
                this.lblXZoomRest.Hide();
                this.lblXZoomIn.Hide();
                this.lblXZoomOut.Hide();
                this.lblYZoomRest.Hide();
                this.lblYZoomIn.Hide();
                this.lblYZoomOut.Hide();
                this.lblPanRest.Hide();
                this.lblPanLeft.Hide();
                this.lblPanRight.Hide();
                this.dialControl1.Hide();
            }

            if (m_ShowArrows)
            {
                this.picCurveArea.Width = this.Width - this.lblXZoomIn.Width - this.lblYZoomIn.Width - this.lblPanLeft.Width - this.dialControl1.Width - 3;
                this.picCurveArea.Left = this.dialControl1.Right + 1;

                this.lblPanLeft.Left = picCurveArea.Right + 1;
                this.lblPanRest.Left = picCurveArea.Right + 1;
                this.lblPanRight.Left = picCurveArea.Right + 1;
            }
            else
            {
                this.picCurveArea.Width = this.Width - 2;
                this.picCurveArea.Left = 1;
            }
        }

		/// <summary>
		/// Converts the handle percentages to pixels, fills the background band, lets the curve
		/// redraw at the picture box size, then draws each handle as a two-pixel line. For example,
		/// a 201-pixel-wide area gives xFactor 2, so handles at 25 and 75 percent land on columns
		/// 50 and 150.
		/// </summary>
		private void picCurveArea_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			double	xFactor;
			
			xFactor = ( this.picCurveArea.Width - 1 ) / 100.0;
			this.m_LeftHandlePixel =  (int)( this.m_LeftHandle * xFactor );
			this.m_RightHandlePixel = (int)( this.m_RightHandle * xFactor );
			// While a drag or button press is active, the band keeps its pixel bounds from the
			// last paint before the press.
			if( this.m_UpdateRegionHandles == true )
			{
				this.m_LeftHandleRegion = this.m_LeftHandlePixel;
				this.m_RightHandleRegion = this.m_RightHandlePixel;
			}

            // Pixels outside the area, for instance from percentages that SetDisplayLimits put
            // outside 0..100, snap the left handle to 0 and the right handle to the full width,
            // band included.
            if (this.m_LeftHandlePixel < 0 || this.m_LeftHandlePixel > this.picCurveArea.Width)
            {
                this.m_LeftHandlePixel = 0;
                this.m_LeftHandleRegion = 0;
            }
            if (this.m_RightHandlePixel < 0 || this.m_RightHandlePixel > this.picCurveArea.Width)
            {
                this.m_RightHandlePixel = this.picCurveArea.Width;
                this.m_RightHandleRegion = this.picCurveArea.Width;
            }

            // The band is filled before the curve is drawn, so the curve appears over it.
            e.Graphics.FillRectangle(this.BkgBrush, this.m_LeftHandleRegion, 0, this.m_RightHandleRegion - this.m_LeftHandleRegion, this.Height);

            // On every paint the curve is resized to the picture box and asked to rebuild its
            // image, then drawn into the paint Graphics.
            if (this.m_Curve != null)
            {
                this.m_Curve.Location = new Point(0, 0);
                this.m_Curve.Width = this.picCurveArea.Width;
                this.m_Curve.Height = this.picCurveArea.Height;
                this.m_Curve.MakeNewImage();
                this.m_Curve.Draw(e.Graphics);
            }
                 
            // Each handle is two pixels wide. The left one spreads right of its column and the
            // right one spreads left, so both stay inside the band.
            e.Graphics.DrawLine(this.APen, this.m_LeftHandlePixel, 0, this.m_LeftHandlePixel, this.picCurveArea.Height);
            e.Graphics.DrawLine(this.APen, this.m_LeftHandlePixel + 1, 0, this.m_LeftHandlePixel + 1, this.picCurveArea.Height);
            e.Graphics.DrawLine(this.APen, this.m_RightHandlePixel, 0, this.m_RightHandlePixel, this.picCurveArea.Height);
            e.Graphics.DrawLine(this.APen, this.m_RightHandlePixel - 1, 0, this.m_RightHandlePixel - 1, this.picCurveArea.Height);
		}

        /// <summary>
        /// Fills the whole control and draws a one-pixel border, then invalidates picCurveArea so
        /// the curve repaints over the new background.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(this.BkgBrush, 0, 0, this.Width, this.Height);
            e.Graphics.DrawRectangle(this.APen, 0, 0, this.Width - 1, this.Height - 1);

            this.picCurveArea.Invalidate();
        }

        /// <summary>
        /// Sets up the control's data
        /// </summary>
        /// <param name="NewDataVector">The new data vector being assigned to this control</param>
        public bool SetData(IDataVector NewDataVector)
		{
            //Detach from old datavector if we have one so we can could events where earlier we missed them.
            if (this.m_Curve != null && this.m_Curve.DataVector != null)
            {
                // Unhooking from the previous vector means only the current vector's end-of-change
                // event refreshes the limits.
                this.m_Curve.DataVector.OnEndDataVectorChangeHandler -= new EndDataVectorChangeHandler(DataVector_OnEndDataVectorChangeHandler);
            }
            
            // Cleared first, so a null vector or a factory that returns no curve leaves the
            // control without a curve. Painting then shows only the band and handles, and neither
            // limits event is raised.
            this.m_Curve = null;
            if (NewDataVector != null)
            {
                // Asks the factory for an XVIEW-style curve for the vector.
                this.m_Curve = this.m_CurveFactory.GetCurveObject(NewDataVector, DisplayCurveStyles.XVIEW);
                if (this.m_Curve != null)
                {
                    // Only the Y part of the full limits is kept. The X span stays as
                    // SetCurveLimits set it.
                    double DummyLeft = 0;
                    double DummyRight = 0;

                    // Sized to the whole control here. picCurveArea_Paint resizes it to the
                    // picture box before every draw.
                    this.m_Curve.Width = this.Width;
                    this.m_Curve.Height = this.Height;
                    this.m_Curve.Location = new Point(0, 0);
                    this.m_Curve.CurveColor = this.m_DrawColor;
                    this.m_Curve.DataVector = NewDataVector;

                    //Update curve information now incase we're replacing an existing curve but might've missed an update message.
                    this.m_Curve.GetFullLimits(ref DummyLeft, ref DummyRight, ref this.m_FullTop, ref this.m_FullBottom);
                    this.ValidateRange(NewDataVector, ref this.m_FullTop, ref this.m_FullBottom);
                    this.m_Curve.SetLimits(m_CurveLeft, m_CurveRight, m_FullTop, m_FullBottom);

                    //Now attach current to DataVector property.
                    this.m_Curve.DataVector.OnEndDataVectorChangeHandler += new EndDataVectorChangeHandler(DataVector_OnEndDataVectorChangeHandler);

                }
            }

			this.Invalidate();
            picCurveArea.Invalidate();
            // Returns true in every case, including a null vector.
            return true;
		}

        /// <summary>
        /// Call when if something you suspect may have changed the range of the display curve.
        /// </summary>
        public void UpdateDisplayRange()
        {
            // Performs the same refresh as the data-change handler, but the owner can call it and
            // it does nothing when no curve is set.
            if (this.m_Curve != null)
            {
                double DummyLeft = 0;
                double DummyRight = 0;
                this.m_Curve.GetFullLimits(ref DummyLeft, ref DummyRight, ref this.m_FullTop, ref this.m_FullBottom);
                this.ValidateRange(this.m_Curve.DataVector, ref this.m_FullTop, ref this.m_FullBottom);
                this.m_Curve.SetLimits(m_CurveLeft, m_CurveRight, m_FullTop, m_FullBottom);
            }
        }

        /// <summary>
        /// Sets the X span that the handle percentages refer to, after DisplayUtils.SetMinimalWidth
        /// has had the chance to adjust both values through ref. The handles are not moved, so the
        /// same percentages now map to different curve values; call SetDisplayLimits afterwards to
        /// place them by value.
        /// </summary>
        public bool SetCurveLimits(double newLeft, double newRight)
        {
            DisplayUtils.SetMinimalWidth(ref newLeft, ref newRight);

            this.m_CurveLeft = newLeft;
            this.m_CurveRight = newRight;
            if (this.m_Curve != null)
            {
                this.m_Curve.SetLimits(this.m_CurveLeft, this.m_CurveRight, this.m_FullTop, this.m_FullBottom);
            }

            this.picCurveArea.Invalidate();
            return true;
        }

        /// <summary>
        /// Places the handles from a window given in curve units and stores the Y display range.
        /// For example, a curve span of 0..200 with newLeft 50 and newRight 150 gives handles at 25
        /// and 75. Values outside the span give percentages outside 0..100, which
        /// picCurveArea_Paint snaps to the edges. No limits event is raised.
        /// </summary>
        public bool SetDisplayLimits(double newLeft, double newRight, double newTop, double newBottom)
        {
            this.m_DisplayTop = newTop;
            this.m_DisplayBottom = newBottom;

            DisplayUtils.SetMinimalWidth(ref newLeft, ref newRight);

            this.m_LeftHandle = 100.0 / (m_CurveRight - m_CurveLeft) * (newLeft - m_CurveLeft);
            this.m_RightHandle = 100.0 / (m_CurveRight - m_CurveLeft) * (newRight - m_CurveLeft);

            // NaN arises when the curve span is zero and a new value equals m_CurveLeft (infinity
            // times zero). The handle then falls back to its full-range end.
            if (double.IsNaN(m_LeftHandle))
            {
                m_LeftHandle = 0;
            }
            if (double.IsNaN(m_RightHandle))
            {
                m_RightHandle = 100.0;
            }

            this.picCurveArea.Invalidate();
            return true;
        }

        /// <summary>
        /// Set the Y limits of curve being displayed.
        /// </summary>
        public void SetYDisplayLimits(double newTop, double newBottom)
        {
            // Stored only. The next Y zoom tick or dial change starts from these values.
            this.m_DisplayTop = newTop;
            this.m_DisplayBottom = newBottom;
        }

        /// <summary>
        /// Write-only. Null is accepted and makes ValidateRange skip the lookup.
        /// </summary>
        public Dictionary<AxisTypes, IScaleRange> ScaleRanges
        {
            set
            {
                this.m_ScaleRanges = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return this.m_BackgroundColor;
            }
            set
            {
                // The old brush is disposed before the new one is made. The colour shows on the
                // next paint.
                this.m_BackgroundColor = value;
                this.BkgBrush.Dispose();
                this.BkgBrush = new SolidBrush(this.m_BackgroundColor);
            }
        }

        /// <summary>
        /// Applies at once to the current curve and to curves made by later SetData calls.
        /// </summary>
        public Color DrawColor
        {
            get
            {
                return this.m_DrawColor;
            }
            set
            {
                this.m_DrawColor = value;
                if (this.m_Curve != null)
                {
                    this.m_Curve.CurveColor = this.m_DrawColor;
                }
            }
        }

        public Color PenColor
        {
            get
            {
                return this.m_PenColor;
            }
            set
            {
                // The old pen is disposed before the new one is made. The pen is used for the
                // border and the handle lines.
                this.m_PenColor = value;
                this.APen.Dispose();
                this.APen = new Pen(this.m_PenColor);
            }
        }

        /// <summary>
        /// Setting this shows or hides the arrow labels and the dial, and lays out picCurveArea
        /// again through SetViewArrows.
        /// </summary>
        public bool ShowArrows
        {
            get
            {
                return m_ShowArrows;
            }
            set
            {
                this.m_ShowArrows = value;
                this.SetViewArrows();
            }
        }

        /// <summary>
        /// A new factory affects only curves made by later SetData calls; the current curve is
        /// kept.
        /// </summary>
        public ICurveFactory CurveFactory
        {
            get
            {
                return this.m_CurveFactory;
            }
            set
            {
                this.m_CurveFactory = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Places the status form so its top sits Font.Height + 4 pixels above the control's top
        /// edge, aligned with picCurveArea's left edge, converted to screen coordinates. Its height
        /// is one font line plus 3, so it ends one pixel above the control. Does nothing without a
        /// curve.
        /// </summary>
        private void ViewStatusForm()
        {
            if (this.m_Curve == null)
            {
                return;
            }

            m_StatusForm.Height = m_StatusForm.Font.Height + 3;
            Point P = new Point(picCurveArea.Left, (0 - (m_StatusForm.Font.Height + 4)));
            P = this.PointToScreen(P);
            m_StatusForm.Location = P;
            m_StatusForm.Show();
        }

        /// <summary>
        /// Formats a from/to pair into the status form and sizes the form to the text. It shows the
        /// Y display bottom and top when OutputYInfo is true, and otherwise the handle positions in
        /// curve units. For example, a curve of 0..200 with handles at 25 and 75 shows 50 and 150.
        /// </summary>
        private void UpdateStatusForm(bool OutputYInfo)
        {
            if (this.m_Curve == null)
            {
                return;
            }

            double LeftInfo = 0;
            double RightInfo = 0;

            StringBuilder s = new StringBuilder();
            string LeftInfoString;
            string RightInfoString;

            if (OutputYInfo)
            {
                RightInfo = this.m_DisplayTop;
                LeftInfo = this.m_DisplayBottom;
            }
            else
            {
                // (left - right) / -100 is the curve span per percent, the same as (right - left)
                // / 100.
                double factor = (m_CurveLeft - m_CurveRight) / -100.0;
                LeftInfo = m_LeftHandle * factor + m_CurveLeft;
                RightInfo = m_RightHandle * factor + m_CurveLeft;
            }

            FormatTextValue(LeftInfo, out LeftInfoString);
            FormatTextValue(RightInfo, out RightInfoString);

            // The from/to layout comes from a localized resource string, with the two formatted
            // values as its arguments.
            s.AppendFormat(Properties.Resources.IDS_FromTo, LeftInfoString, RightInfoString);

            // The text is measured with this control's Font, not the status form's, and 20 pixels
            // of padding are added.
            Graphics g = this.CreateGraphics();
            SizeF size = g.MeasureString(s.ToString(), this.Font);
            g.Dispose();
            this.m_StatusForm.Width = (int)size.Width + 20;

            m_StatusForm.StatusText = s.ToString();
        }

        /// <summary>
        /// With NumXDigits from 0 to 10, values get that many fixed decimals; for example, 3 gives
        /// "F3" and 1.5 becomes 1.500. Otherwise the decimals depend on magnitude: one above 99999,
        /// two above 99, three above 9, and up to four significant digits below that. So 1234.567
        /// shows as 1234.57 and 0.5 stays 0.5, in the current culture.
        /// </summary>
        private void FormatTextValue(double Value, out string TextString)
        {
            string format = "F";
            if (m_NumXDigits < 0
                || m_NumXDigits > 10)
            {
                double TickValue = Math.Abs(Value);

                if (TickValue > 99999)
                {
                    format = "F1";
                }
                else if (TickValue > 999)
                {
                    format = "F2";
                }
                else if (TickValue > 99)
                {
                    format = "F2";
                }
                else if (TickValue > 9)
                {
                    format = "F3";
                }
                else
                {
                    format = "G4";
                }
            }
            else
            {
                format += m_NumXDigits.ToString();
            }

            TextString = Value.ToString(format);
        }

        /// <summary>
        /// The lower half of the X zoom label shows the out image and selects XZoomInButton, whose
        /// ticks widen the handles. The upper half shows the in image and selects XZoomOutButton,
        /// whose ticks narrow them. Either way the timer starts with a 1 percent step, the band is
        /// frozen and the status form shows the X window.
        /// </summary>
        private void lblXZoom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.lblXZoomRest.Hide();

            if (e.Y > this.lblXZoomRest.Height / 2)
            {
                this.lblXZoomIn.Hide();
                this.lblXZoomOut.Show();
                this.m_ActiveControl = ControlSelectionList.XZoomInButton;
            }
            else
            {
                this.lblXZoomIn.Show();
                this.lblXZoomOut.Hide();
                this.m_ActiveControl = ControlSelectionList.XZoomOutButton;
            }
            
            this.timerButton.Enabled = true;
            this.m_Change = 1;
            this.m_UpdateRegionHandles = false;
            this.m_NumTicksSinceTimer = 0;

            this.UpdateStatusForm(false);
            this.ViewStatusForm();

            // Forwarding raises this control's own MouseDown for the press on the child label,
            // with coordinates relative to the label.
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Re-raises moves over any arrow label as this control's MouseMove.
        /// </summary>
        private void Common_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Restores the rest image, stops the timer and hides the status form. The X-limits event
        /// was already raised on each tick. The repaint lets the band catch up with the handles.
        /// </summary>
        private void lblXZoom_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.lblXZoomRest.Show();
            this.lblXZoomIn.Hide();
            this.lblXZoomOut.Hide();
            this.timerButton.Enabled = false;

            this.m_UpdateRegionHandles = true;
			this.picCurveArea.Invalidate();
            this.m_StatusForm.Hide();

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Same pattern as the X zoom press, but split by horizontal position. The right half
        /// selects YZoomInButton, which raises the display top by 1 percent of the Y span per tick;
        /// the left half selects YZoomOutButton, which lowers it. The status form shows the Y
        /// range.
        /// </summary>
        private void lblYZoom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.lblYZoomRest.Hide();

            if (e.X > this.lblYZoomRest.Width / 2)
            {
                this.lblYZoomIn.Show();
                this.lblYZoomOut.Hide();
                this.m_ActiveControl = ControlSelectionList.YZoomInButton;
            }
            else
            {
                this.lblYZoomIn.Hide();
                this.lblYZoomOut.Show();
                this.m_ActiveControl = ControlSelectionList.YZoomOutButton;
            }

            this.timerButton.Enabled = true;
            this.m_Change = 1;
            this.m_UpdateRegionHandles = false;
            this.m_NumTicksSinceTimer = 0;

            this.UpdateStatusForm(true);
            this.ViewStatusForm();

            base.OnMouseDown(e);
        }

        /// <summary>
        /// No limits event is raised here, since the Y event was raised on each tick.
        /// </summary>
        private void lblYZoom_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.lblYZoomRest.Show();
            this.lblYZoomIn.Hide();
            this.lblYZoomOut.Hide();
            this.timerButton.Enabled = false;

            this.m_UpdateRegionHandles = true;
			this.picCurveArea.Invalidate();
            this.m_StatusForm.Hide();

            base.OnMouseUp(e);
        }

        /// <summary>
        /// The lower half selects PanLeftButton, whose ticks move both handles toward 100. The
        /// upper half selects PanRightButton, whose ticks move them toward 0.
        /// </summary>
        private void lblPan_MouseDown(object sender, MouseEventArgs e)
        {
            this.lblPanRest.Hide();

            if (e.Y > this.lblPanRest.Height / 2)
            {
                this.lblPanLeft.Show();
                this.lblPanRight.Hide();
                this.m_ActiveControl = ControlSelectionList.PanLeftButton;
            }
            else
            {
                this.lblPanLeft.Hide();
                this.lblPanRight.Show();
                this.m_ActiveControl = ControlSelectionList.PanRightButton;
            }

            this.timerButton.Enabled = true;
            m_Change = 1;
            m_UpdateRegionHandles = false;
            m_NumTicksSinceTimer = 0;

            this.UpdateStatusForm(false);
            this.ViewStatusForm();

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Moves one end of the Y display range by Accelerate percent of its current span while the
        /// other end stays put. For example, top 100, bottom 0 and Accelerate 3 give a change of 3,
        /// so TopDown_BottomLocked makes the top 97. The Y-limits event and the status form follow
        /// each step.
        /// </summary>
        private void dialControl1_OnDialChangeHandler(DialSettingTypes DialType, int Accelerate)
        {
            double YChange = (m_DisplayTop - m_DisplayBottom) / 100.0 * Accelerate;

            switch (DialType)
            {
                case DialSettingTypes.TopDown_BottomLocked:
                    m_DisplayTop -= YChange;
                    break;

                case DialSettingTypes.TopUp_BottomLocked:
                    m_DisplayTop += YChange;
                    break;

                case DialSettingTypes.TopLocked_BottomDown:
                    m_DisplayBottom -= YChange;
                    break;

                case DialSettingTypes.TopLocked_BottomUp:
                    m_DisplayBottom += YChange;
                    break;
            }

            UpdateDisplayYLimits();
            UpdateStatusForm(true);
        }

        /// <summary>
        /// The dial's start and end events bracket a turn, showing and hiding the status form
        /// around the updates.
        /// </summary>
        void dialControl1_OnStartDialChangeHandler()
        {
            this.ViewStatusForm();
        }

        void dialControl1_OnEndDialChangeHandler()
        {
            this.m_StatusForm.Hide();
        }

        /// <summary>
        /// Besides restoring the rest image, this raises the X-limits event once more with the
        /// final window.
        /// </summary>
        private void lblPan_MouseUp(object sender, MouseEventArgs e)
        {
            this.lblPanRest.Show();
            this.lblPanLeft.Hide();
            this.lblPanRight.Hide();
            this.timerButton.Enabled = false;

            this.m_UpdateRegionHandles = true;
			this.picCurveArea.Invalidate();
            this.UpdateDisplayXLimits();
            this.m_StatusForm.Hide();

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Hit test for a left-button press, in this order: within one pixel of the left handle
        /// grabs it, then within one pixel of the right handle, then a press between the handles
        /// grabs the whole region. The left handle wins where the two overlap. Other buttons only
        /// re-raise the event.
        /// </summary>
        private void picCurveArea_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (e.X == m_LeftHandlePixel 
                    || e.X == m_LeftHandlePixel - 1 
                    || e.X == m_LeftHandlePixel + 1)
                {
                    m_ActiveControl = ControlSelectionList.LeftControl;
                    m_UpdateRegionHandles = false;
                }
                else if (e.X == m_RightHandlePixel 
                    || e.X == m_RightHandlePixel + 1 
                    || e.X == m_RightHandlePixel - 1)
                {
                    m_ActiveControl = ControlSelectionList.RightControl;
                    m_UpdateRegionHandles = false;
                }
                else if (e.X > m_LeftHandlePixel && e.X < m_RightHandlePixel)
                {
                    // The grab offset and the width in percent are fixed now, so dragging only
                    // shifts the window.
                    m_ActiveControl = ControlSelectionList.DragRegion;
                    m_LeftOffset = e.X - m_LeftHandlePixel;
                    m_DragWidth = m_RightHandle - m_LeftHandle; // don't want to calc this during dragging
                    m_UpdateRegionHandles = false;
                }
                else
                {
                    // A click outside the region centres the window on the click, keeping its
                    // pixel width and clamping it to the area. For example, in a 201-pixel area
                    // with handles at columns 50 and 150, a click at 10 gives halfPan 50 and
                    // pushes panX up to 50, so the handles become 0 and 50 percent. The band is
                    // not frozen here, so it moves at once.
                    int halfPan = (this.m_RightHandlePixel - this.m_LeftHandlePixel) / 2;
                    int panX = e.X;
                    double xFactor = (picCurveArea.Width - 1) / 100.0;
                    if (panX - halfPan < 0)
                    {
                        panX = halfPan;
                    }
                    if (panX + halfPan > picCurveArea.Width - 1)
                    {
                        panX = picCurveArea.Width - 1 - halfPan;
                    }
                    m_LeftHandle = (panX - halfPan) / xFactor;
                    m_RightHandle = (panX + halfPan) / xFactor;
                    picCurveArea.Invalidate();
                }

                // Every left press shows the status form with the current X window, including
                // after a jump made above.
                this.UpdateStatusForm(false);
                this.ViewStatusForm();
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// While a handle or the region is held, converts the pointer column back to percent with
        /// the same (width - 1) / 100 factor the paint uses. Otherwise it only sets a hover cursor.
        /// </summary>
        private void picCurveArea_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool updateInfo = false;
            double ratio = (this.picCurveArea.Width - 1) / 100.0;
            int newX = e.X;

            switch (m_ActiveControl)
            {
                case ControlSelectionList.LeftControl:
                    // The left handle cannot reach the right handle's column. It stops one pixel
                    // short and is then clamped to 0..100.
                    if (newX >= this.m_RightHandlePixel)
                    {
                        newX = this.m_RightHandlePixel - 1;
                    }
                    this.m_LeftHandle = newX / ratio;
                    if (this.m_LeftHandle < 0)
                    {
                        this.m_LeftHandle = 0.0;
                    }
                    if (this.m_LeftHandle > 100.0)
                    {
                        this.m_LeftHandle = 100.0;
                    }
                    picCurveArea.Invalidate();
                    updateInfo = true;
                    break;

                case ControlSelectionList.RightControl:
                    // Mirror of the left case: the right handle stays at least one pixel right of
                    // the left handle.
                    if (newX <= this.m_LeftHandlePixel)
                    {
                        newX = this.m_LeftHandlePixel + 1;
                    }
                    this.m_RightHandle = newX / ratio;
                    if (this.m_RightHandle < 0)
                    {
                        this.m_RightHandle = 0.0;
                    }
                    if (this.m_RightHandle > 100.0)
                    {
                        this.m_RightHandle = 100.0;
                    }
                    picCurveArea.Invalidate();
                    updateInfo = true;
                    break;

                case ControlSelectionList.DragRegion:
                    // hOffset is the pixel distance from the grab point to the right handle.
                    // Clamping newX keeps the left handle at or after 0 and the right handle at or
                    // before the last column. For example, handles at 50 and 150 grabbed at 70
                    // give an offset of 20 and hOffset 80, so in a 201-pixel area newX ranges from
                    // 20 to 120.
                    int hOffset = m_RightHandlePixel - m_LeftHandlePixel - m_LeftOffset;
                    if (newX < m_LeftOffset)
                    {
                        newX = m_LeftOffset;
                    }
                    if ((newX + hOffset) > picCurveArea.Width - 1)
                    {
                        newX = picCurveArea.Width - 1 - hOffset;
                    }
                    m_LeftHandle = (newX - m_LeftOffset) / ratio;
                    m_RightHandle = m_DragWidth + m_LeftHandle; // original region width supplied during mouse down
                    picCurveArea.Invalidate();
                    updateInfo = true;
                    break;

                // With nothing held, the cursor shows VSplit over a handle, Hand inside the region
                // and Arrow outside, matching the hit test in picCurveArea_MouseDown.
                default:
                    if (e.X == m_LeftHandlePixel
                        || e.X == m_LeftHandlePixel - 1 
                        || e.X == m_LeftHandlePixel + 1)
                    {
                        m_OldCursor = picCurveArea.Cursor;
                        picCurveArea.Cursor = Cursors.VSplit;
                    }
                    else if (e.X == m_RightHandlePixel 
                        || e.X == m_RightHandlePixel + 1 
                        || e.X == m_RightHandlePixel - 1)
                    {
                        m_OldCursor = picCurveArea.Cursor;
                        picCurveArea.Cursor = Cursors.VSplit;
                    }
                    else if (e.X > m_LeftHandlePixel && e.X < m_RightHandlePixel)
                    {
                        picCurveArea.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        picCurveArea.Cursor = Cursors.Arrow;
                    }
                    break;
            } // switch
            
            // The status form is refreshed only when a handle or the region moved. The X-limits
            // event waits for mouse-up.
            if (updateInfo)
            {
               UpdateStatusForm(false);
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Ends any handle or region drag, lets the band follow the handles on the repaint, raises
        /// the X-limits event with the final window and hides the status form.
        /// </summary>
        private void picCurveArea_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.m_ActiveControl = ControlSelectionList.NoControl;
            this.m_UpdateRegionHandles = true;
			this.picCurveArea.Invalidate();
            this.UpdateDisplayXLimits();
            this.m_StatusForm.Hide();

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Converts the handle percentages to curve units and raises the X-limits event. For
        /// example, a curve of 100..300 has a factor of 2, so handles at 10 and 60 report 120 and
        /// 220. Nothing happens without a subscriber or a curve.
        /// </summary>
        private void UpdateDisplayXLimits()
        {
            if (this.OnXViewXLimitsChangeHandler != null && this.m_Curve != null)
            {
                double LeftVal = 0;
                double RightVal = 0;
                double factor = ( this.m_CurveLeft - this.m_CurveRight ) / -100.0;

                LeftVal  = this.m_LeftHandle  * factor + this.m_CurveLeft;
                RightVal = this.m_RightHandle * factor + this.m_CurveLeft;

                //	Call function that coordinates changes with trend
                this.OnXViewXLimitsChangeHandler(LeftVal, RightVal);
            }
        }

        /// <summary>
        /// Passes the stored Y display range straight to subscribers. Nothing happens without a
        /// subscriber or a curve.
        /// </summary>
        private void UpdateDisplayYLimits()
        {
            if (this.OnXViewYLimitsChangeHandler != null && this.m_Curve != null)
            {
                //	Call function that coordinates changes with trend
                this.OnXViewYLimitsChangeHandler(this.m_DisplayTop, this.m_DisplayBottom);
            }

        }

        /// <summary>
        /// Resets the handles to the full curve span. The X-limits event comes from the
        /// picCurveArea_MouseUp that follows the double-click.
        /// </summary>
        private void picCurveArea_DoubleClick(object sender, System.EventArgs e)
        {
            this.m_LeftHandle = 0;
            this.m_RightHandle = 100;
            picCurveArea.Invalidate();
        }

        /// <summary>
        /// Runs while an arrow label is held. Depending on the pressed button, each tick applies
        /// m_Change to the handles or 1 percent of the Y span to the display top, raises the
        /// matching limits event and refreshes the status form.
        /// </summary>
        private void timerButton_Tick(object sender, EventArgs e)
        {
            double	yChange = 0;
            bool	doY_Update = false;

            this.m_NumTicksSinceTimer++;

            // after 4 seconds, speed up the scroll speedx4
            if (timerButton.Interval * m_NumTicksSinceTimer > 4000)
            {
                // For example, with a 100 ms interval the 41st tick passes 4000 ms, so the step
                // goes from 1 to 4, and to 16 about four seconds later.
                m_Change *= 4;
                m_NumTicksSinceTimer = 0;
            }

            switch (m_ActiveControl)
            {
                case ControlSelectionList.PanLeftButton:
                    m_LeftHandle += this.m_Change;
                    m_RightHandle += this.m_Change;
                    // Reaching past 100 undoes the step and pins the right handle at 100 with the
                    // width kept. For example, handles at 70 and 98 with a step of 4 go to 74 and
                    // 102, are put back, and end at 72 and 100.
                    if (this.m_RightHandle > 100.0)
                    {
                        m_LeftHandle -= this.m_Change;
                        m_RightHandle -= this.m_Change;
                        double width = m_RightHandle - m_LeftHandle;
                        m_RightHandle = 100.0;
                        m_LeftHandle = m_RightHandle - width;
                    }
                    picCurveArea.Invalidate();
                    UpdateDisplayXLimits();
                    break;
        
                case ControlSelectionList.PanRightButton:
                    m_LeftHandle -= this.m_Change;
                    m_RightHandle -= this.m_Change;
                    // Mirror of the case above: the left handle is pinned at 0 with the width
                    // kept.
                    if (m_LeftHandle < 0.0)
                    {                       
                        m_LeftHandle += this.m_Change;
                        m_RightHandle += this.m_Change;
                        double width = m_RightHandle - m_LeftHandle;
                        m_LeftHandle = 0.0;
                        m_RightHandle = m_LeftHandle + width;
                    }
                    picCurveArea.Invalidate();
                    UpdateDisplayXLimits();
                    break;

                // Widens the window by the step on each side and clamps each end separately, so
                // one side keeps growing after the other end reaches its limit.
                case ControlSelectionList.XZoomInButton:
                    m_LeftHandle -= this.m_Change;
                    m_RightHandle += this.m_Change;
                    if (m_LeftHandle < 0.0)
                    {
                        m_LeftHandle = 0.0;
                    }
                    if (m_RightHandle > 100.0)
                    {
                        m_RightHandle = 100.0;
                    }
                    picCurveArea.Invalidate();
                    UpdateDisplayXLimits();
                    break;
        
                case ControlSelectionList.XZoomOutButton:
                    m_LeftHandle += this.m_Change;
                    m_RightHandle -= this.m_Change;
                    // If the handles would cross, the step is undone, so the window stops
                    // narrowing once the ends are closer than twice the step.
                    if (m_LeftHandle > m_RightHandle)
                    {
                        m_LeftHandle -= this.m_Change;
                        m_RightHandle += this.m_Change;
                    }
                    if (m_LeftHandle < 0.0)
                    {
                        m_LeftHandle = 0.0;
                    }
                    if (m_RightHandle > 100.0)
                    {
                        m_RightHandle = 100.0;
                    }
                    this.picCurveArea.Invalidate();
                    this.UpdateDisplayXLimits();
                    break;

                // Y zoom moves only the top; the bottom stays and m_Change is not used. For
                // example, top 100 and bottom 0 give 101, then 102.01, since each step is 1
                // percent of the current span.
                case ControlSelectionList.YZoomInButton:
                    yChange = (m_DisplayTop - m_DisplayBottom) * 0.01;
                    m_DisplayTop += yChange;
                    UpdateDisplayYLimits();
                    doY_Update = true;
                    break;

                case ControlSelectionList.YZoomOutButton:
                    yChange = (m_DisplayTop - m_DisplayBottom) * 0.01;
                    m_DisplayTop -= yChange;
                    UpdateDisplayYLimits();
                    doY_Update = true;
                    break;
            }// switch
            
            // Passes whether a Y button is active, so the status form shows the Y range for Y
            // zooms and the X window otherwise.
            this.UpdateStatusForm(doY_Update);
        }

        /// <summary>
        /// Runs at the end of each change to the attached data vector. It re-reads the full Y
        /// limits from the curve, validates them and reapplies them with the stored X span, without
        /// repainting.
        /// </summary>
        private void DataVector_OnEndDataVectorChangeHandler( IDataVector DataVector, object ChangeInfo )
        {
            double DummyLeft = 0;
            double DummyRight = 0;
            this.m_Curve.GetFullLimits(ref DummyLeft, ref DummyRight, ref m_FullTop, ref m_FullBottom);
            this.ValidateRange(DataVector, ref this.m_FullTop, ref this.m_FullBottom);
            this.m_Curve.SetLimits(this.m_CurveLeft, this.m_CurveRight, this.m_FullTop, this.m_FullBottom);
        }
        
        /// <summary>
        /// Looks up the vector's Y axis. When the map has an entry for that axis unit cast to
        /// AxisTypes, the scale range adjusts Top and Bottom in place. With no vector, no Y axis,
        /// no map or no matching entry, the values stay unchanged.
        /// </summary>
        private void ValidateRange(IDataVector DataVector, ref double Top, ref double Bottom)
        {
           IVectorAxis vectorAxis = null;
           if (DataVector!=null)
           {
              DataVector.GetAxisByType( DimensionTypes.Y, ref vectorAxis);
           }
           if ((vectorAxis != null) && (this.m_ScaleRanges != null))
           {
              IScaleRange scaleRange = null;
              if (this.m_ScaleRanges.TryGetValue((AxisTypes)vectorAxis.AxisUnit, out scaleRange))
              {
                 scaleRange.ValidateRange(ref Top,ref Bottom);
              }
           }
        }

        
        /// <summary>
        /// When disposing is true, closes the status form, then disposes the container (timer,
        /// image lists and tooltip), the brush and the pen.
        /// </summary>
        protected override void Dispose( bool disposing )
        {            
            if ( disposing && m_StatusForm != null )
            {
                m_StatusForm.Close(); // once button or Y scale used.
            }

            if( disposing && components != null)
            {
                components.Dispose();
            }
            if ( disposing )
            {
                this.BkgBrush.Dispose();
                this.APen.Dispose();
            }
            
            base.Dispose( disposing );
        }
        
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XViewControl));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.timerButton = new System.Windows.Forms.Timer(this.components);
			this.picCurveArea = new System.Windows.Forms.PictureBox();
			this.lblPanRest = new System.Windows.Forms.Label();
			this.imageListSilver = new System.Windows.Forms.ImageList(this.components);
			this.lblPanLeft = new System.Windows.Forms.Label();
			this.lblPanRight = new System.Windows.Forms.Label();
			this.lblXZoomRest = new System.Windows.Forms.Label();
			this.lblXZoomOut = new System.Windows.Forms.Label();
			this.lblXZoomIn = new System.Windows.Forms.Label();
			this.lblYZoomRest = new System.Windows.Forms.Label();
			this.lblYZoomIn = new System.Windows.Forms.Label();
			this.lblYZoomOut = new System.Windows.Forms.Label();
			this.dialControl1 = new Display2DTools.DialControl();
			((System.ComponentModel.ISupportInitialize)(this.picCurveArea)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			this.imageList.Images.SetKeyName(5, "");
			this.imageList.Images.SetKeyName(6, "");
			this.imageList.Images.SetKeyName(7, "");
			this.imageList.Images.SetKeyName(8, "");
			// 
			// timerButton
			// 
			this.timerButton.Tick += new System.EventHandler(this.timerButton_Tick);
			// 
			// picCurveArea
			// 
			resources.ApplyResources(this.picCurveArea, "picCurveArea");
			this.picCurveArea.Name = "picCurveArea";
			this.picCurveArea.TabStop = false;
			// 
			// lblPanRest
			// 
			resources.ApplyResources(this.lblPanRest, "lblPanRest");
			this.lblPanRest.ImageList = this.imageListSilver;
			this.lblPanRest.Name = "lblPanRest";
			// 
			// imageListSilver
			// 
			this.imageListSilver.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSilver.ImageStream")));
			this.imageListSilver.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListSilver.Images.SetKeyName(0, "Left right arrows.png");
			this.imageListSilver.Images.SetKeyName(1, "Left right arrows 3.png");
			this.imageListSilver.Images.SetKeyName(2, "Left right arrows 2.png");
			this.imageListSilver.Images.SetKeyName(3, "Horizontal arrows 1.png");
			this.imageListSilver.Images.SetKeyName(4, "Horizontall arrows 3.png");
			this.imageListSilver.Images.SetKeyName(5, "Horizontal arrows 2.png");
			this.imageListSilver.Images.SetKeyName(6, "Vertical arrows 1.png");
			this.imageListSilver.Images.SetKeyName(7, "Vertical arrows 3.png");
			this.imageListSilver.Images.SetKeyName(8, "Vertical arrows 2.png");
			// 
			// lblPanLeft
			// 
			resources.ApplyResources(this.lblPanLeft, "lblPanLeft");
			this.lblPanLeft.ImageList = this.imageListSilver;
			this.lblPanLeft.Name = "lblPanLeft";
			// 
			// lblPanRight
			// 
			resources.ApplyResources(this.lblPanRight, "lblPanRight");
			this.lblPanRight.ImageList = this.imageListSilver;
			this.lblPanRight.Name = "lblPanRight";
			// 
			// lblXZoomRest
			// 
			resources.ApplyResources(this.lblXZoomRest, "lblXZoomRest");
			this.lblXZoomRest.ImageList = this.imageListSilver;
			this.lblXZoomRest.Name = "lblXZoomRest";
			// 
			// lblXZoomOut
			// 
			resources.ApplyResources(this.lblXZoomOut, "lblXZoomOut");
			this.lblXZoomOut.ImageList = this.imageListSilver;
			this.lblXZoomOut.Name = "lblXZoomOut";
			// 
			// lblXZoomIn
			// 
			resources.ApplyResources(this.lblXZoomIn, "lblXZoomIn");
			this.lblXZoomIn.ImageList = this.imageListSilver;
			this.lblXZoomIn.Name = "lblXZoomIn";
			// 
			// lblYZoomRest
			// 
			resources.ApplyResources(this.lblYZoomRest, "lblYZoomRest");
			this.lblYZoomRest.ImageList = this.imageListSilver;
			this.lblYZoomRest.Name = "lblYZoomRest";
			// 
			// lblYZoomIn
			// 
			resources.ApplyResources(this.lblYZoomIn, "lblYZoomIn");
			this.lblYZoomIn.ImageList = this.imageListSilver;
			this.lblYZoomIn.Name = "lblYZoomIn";
			// 
			// lblYZoomOut
			// 
			resources.ApplyResources(this.lblYZoomOut, "lblYZoomOut");
			this.lblYZoomOut.ImageList = this.imageListSilver;
			this.lblYZoomOut.Name = "lblYZoomOut";
			// 
			// dialControl1
			// 
			resources.ApplyResources(this.dialControl1, "dialControl1");
			this.dialControl1.Name = "dialControl1";
			// 
			// XViewControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dialControl1);
			this.Controls.Add(this.lblYZoomOut);
			this.Controls.Add(this.lblYZoomIn);
			this.Controls.Add(this.lblYZoomRest);
			this.Controls.Add(this.lblXZoomIn);
			this.Controls.Add(this.lblXZoomOut);
			this.Controls.Add(this.lblXZoomRest);
			this.Controls.Add(this.lblPanRight);
			this.Controls.Add(this.lblPanLeft);
			this.Controls.Add(this.lblPanRest);
			this.Controls.Add(this.picCurveArea);
			this.Name = "XViewControl";
			((System.ComponentModel.ISupportInitialize)(this.picCurveArea)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
